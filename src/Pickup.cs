/*
 * Places collectible power-ups on a circle around the origin, animates them, and applies their
 * effect to the player. setType picks a random angle and radius and moves the pickup away from the
 * player's angle. Outside daily mode it retries random angles until no other active pooled pickup
 * is too close, may swap the type, and then sets the sprite. Update pulses the sprite's scale,
 * spins some types and fades the pickup in. In daily mode it also swings MegaJump pickups along
 * the circle and hides pickups the player has passed. ApplyPickup deactivates the pickup, raises
 * PowerupCollectedEvent and calls ApplyEffect on a matching component on the player, adding the
 * component first if it is missing.
 */
using UnityEngine;

/// <summary>
/// Effects live as components on the player object and are reused when the same kind of pickup is
/// collected again.
/// </summary>
public abstract class PickupBehavior : MonoBehaviour
{
	public abstract void ApplyEffect();
}
public class Pickup : MonoBehaviour {
	
	private const float MIN_SCALE_JUMP = 0.25f;
	private const float MAX_SCALE_JUMP = 0.5f;
	private const float MIN_SCALE_POWERUP = 1.0f;
	private const float MAX_SCALE_POWERUP = 1.5f;
	public const int NUM_JUMP_SPAWNS = 8;

	public enum EffectType
	{
		Magnet = 0
		, Mushroom =1
		, MegaJump =2
		,Thunderbolt
		, Star
		,Explosion
		, BlackHole
		, None
	}

	/// <summary>
	/// Shared by every pickup. Each reference is looked up by object name while it is null.
	/// </summary>
	private static CirclePath circlePath;
	private static GameObject player = null;
	private static Player playerComp;
	private static TutorialManager tutorialManager;
	private SpriteRenderer sprite;
	/// <summary>
	/// A value of -1 means no expiry countdown is running.
	/// </summary>
	private float timeUntilExpires = -1;

	float spawnPlayerAngleDiff; // when an item spawns against the players path, it will be set to the angle difference

	/// <summary>
	/// Sin(-π/2) is -1, so the pulse starts at its smallest scale.
	/// </summary>
	private float pulsePhase = -Mathf.PI/2;

	private float alpha;
	private float tempAngle;
	private EffectType type;
	private Vector3 movementLength;
	private Vector3 movementSpeed;
	/// <summary>
	/// mAngle is the pickup's angle in degrees and mDist its radius. Daily-mode movement uses both.
	/// </summary>
	private float mAngle;
	private float mDist;
	void Awake()
	{
		if (!tutorialManager)
		{
			tutorialManager = GameObject.Find("Main").GetComponent<TutorialManager>();
		}
		if (!player)
		{
			player = GameObject.Find("Player");
			if (player)
				playerComp = player.GetComponent<Player>();
		}	
	}
		void OnEnable()
	{
		if (!player)
		{
			player = GameObject.Find("Player");
			if (player)
				playerComp = player.GetComponent<Player>();
		}
		if (!circlePath)
		{
			circlePath = GameObject.Find("CirclePath").GetComponent<CirclePath>();
		}

	}
	
	/// <summary>
	/// Maps the active count, clamped to 0–12, onto a threshold from 115 to 60. The threshold is
	/// compared with squared distance, so it means roughly 10.7 units down to 7.7 units. Only the
	/// first 12 pool entries are checked.
	/// </summary>
	Vector3 checkShortestDistance(float x, float y, float spawnDistance,int recursiveCount, int numComparisions)
	{
		Vector3 pos = new Vector3(x,y,0);
		bool distanceTooClose = false;
		float activeCount = PoolManager.pickupPool.ActiveObjectCount();
		
		if (activeCount < 0) activeCount = 0;
		else if (activeCount > 12) activeCount = 12;
		
		float dist = ExtensionMethods.convertToRange(activeCount, 0, 12,115,60);
		for (int i = 0; i < 12; i++)
		{
			GameObject pickup = PoolManager.pickupPool.ObjectList[i];
			if (pickup)
			{
				if (pickup.activeInHierarchy && pickup.GetInstanceID() != gameObject.GetInstanceID())
				{
					float diffPosition = (pos-pickup.transform.position).sqrMagnitude;
					// The count travels through the recursion as a parameter. Past 27 comparisons
					// the search stops and returns the last candidate even if it is too close.
					numComparisions++;
					if (diffPosition < dist)
					{
						distanceTooClose = true;
						break;
					}
				} 
			}
		}
		if (distanceTooClose)
		{

			// mAngle is updated so that setType reads the final angle after this call.
			mAngle = Random.Range(0, 360);
			x = FastMath.FastTrig.Sin(Mathf.Deg2Rad * mAngle) * spawnDistance;
			y = FastMath.FastTrig.Cos(Mathf.Deg2Rad * mAngle) * spawnDistance;
			recursiveCount++;
			
			if (numComparisions <= 27)
			{
				return checkShortestDistance(x, y, spawnDistance, recursiveCount, numComparisions);
			}
			else
			{
				Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ FAILED to find a good distance, numCompaisons > 27");
			}
		}
		return new Vector3(x, y, 0);
	}
	public void setType(EffectType et, bool spawnClose, bool spawnNextToPlayer = false, float useAngle = -1, float useDistance=-1)
	{
		tempAngle = 0;
		movementLength = Vector3.zero;
		timeUntilExpires = -1;
		spawnPlayerAngleDiff = useAngle - playerComp.playerAngle;
		mDist = useDistance;
		
		alpha = 0;
		if (!sprite)
		{
			sprite = gameObject.GetComponentInChildren<SpriteRenderer>();
		}
		sprite.color = new Color(1, 1, 1, alpha );
		sprite.transform.rotation = Quaternion.identity;
		type = et;
		float x, y;
		float angle = 0;
		angle = Random.Range(0, 360);
		float p_angle = player.GetComponent<Player>().playerAngle;
		// A random angle within 25° of the player moves to the far side, plus up to 149°. For
		// example, a player at 100 and a roll of 110 give 280 to 429.
		if (Mathf.Abs(angle - p_angle) < 25)
		{
			angle = p_angle+180+Random.Range(0, 150);
		}
		// Only an angle above zero overrides, so 0 counts as unset, like the default -1.
		if (useAngle > 0)
		{
			angle = useAngle;
		}
		float distance = (spawnClose) ? 7.5f : 7.5f;
		
		// The radius is 7 to 40, floored at 10. A BlackHole gets 45 to 54, and daily mode uses
		// useDistance exactly.
		distance = Random.Range(7f, 40f);
		if (distance < 10)
		{
			distance = 10;
		}
		if (type == EffectType.BlackHole)
		{
			distance = Random.Range(45, 55);
		}
		if (GameManager.playingDaily)
		{
			distance = useDistance;
		}
		x = Mathf.Sin(Mathf.Deg2Rad * angle) * distance;
		y = Mathf.Cos(Mathf.Deg2Rad * angle) * distance;
		mAngle = angle;
		Vector3 pos = new Vector3(x,y,0);
		if (!GameManager.playingDaily)
		{
			pos = checkShortestDistance(x, y, distance, 0, 0);
		}

		angle = mAngle;
		if (!spawnNextToPlayer && !GameManager.playingDaily)
		{
			// A pickup closer than 20 has a 14% chance of becoming a MegaJump (a roll of 86–99). A
			// MegaJump at 35 or more becomes a BlackHole 74% of the time (a roll of 26–99).
			if (distance < 20 && UnityEngine.Random.Range(0, 100) > 85)
			{
				type = EffectType.MegaJump;
			}else if (type == EffectType.MegaJump && distance >=35 && UnityEngine.Random.Range(0, 100) > 25)
			{
				type = EffectType.BlackHole;
			}
		}
		gameObject.name = "Powerup";
		if (spawnNextToPlayer)
		{
			// A tutorial spawn ignores the computed position and uses the tutorial's next spawn
			// point.
			tutorialManager.powerupPos = TutorialManager.getNextSpawnPoint();
			x = tutorialManager.powerupPos.x;
			y = tutorialManager.powerupPos.y;
			transform.position =  new Vector3(x,y,0);
		}else
		{
			transform.position = pos;
		}
		transform.localRotation = Quaternion.identity;
		if (type == EffectType.Star)
		{
			sprite.sprite = GenericSingleton<SpriteManager>.Instance.Star;
		}else if (type == EffectType.Mushroom)
		{
			sprite.sprite = GenericSingleton<SpriteManager>.Instance.Plus;
		}else if (type == EffectType.Explosion)
		{
			sprite.sprite = GenericSingleton<SpriteManager>.Instance.Explode;
		}else if (type == EffectType.Magnet)
		{
			sprite.sprite = GenericSingleton<SpriteManager>.Instance.Magnet;
		}
		else if (type == EffectType.Thunderbolt)
		{
			sprite.sprite = GenericSingleton<SpriteManager>.Instance.Thunderbolt;
		}
		else if (type == EffectType.MegaJump)
		{
			sprite.sprite = GenericSingleton<SpriteManager>.Instance.MegaJump;
			// A MegaJump is turned by its own angle around the z axis.
			transform.localRotation = Quaternion.Euler(new Vector3(0,0,-angle));
		}
		else if (type == EffectType.BlackHole)
		{
			sprite.sprite = GenericSingleton<SpriteManager>.Instance.BlackHole;
		}
}

	// Use this for initialization
	void Start () {
		// Starts tiny. Update keeps the pulse's floor at 0 until the sprite first reaches the
		// minimum scale.
		sprite.transform.localScale = new Vector3(0.001f, 0.001f);
	}

	public void ApplyPickup() 
	{
		// The pickup deactivates before the event, and the event carries the type as swapped by
		// setType.
		gameObject.SetActive(false);
		EventManager.Instance.TriggerEvent(new GameEventType.PowerupCollectedEvent(type));
		if (type == EffectType.Mushroom)
		{
			this._apply<MarioMushroom>();
		}
		else if (type == EffectType.Star)
		{
			this._apply<Blast>();
			// In daily mode a Star also applies the mushroom effect.
			if (GameManager.playingDaily)
			{
				this._apply<MarioMushroom>();
			}
		}
		else if (type == EffectType.Explosion)
		{
			this._apply<ExplosionPowerup>();
		}
		else if (type == EffectType.Magnet)
		{
			this._apply<MagnetPowerup>();
		}
		else if (type == EffectType.Thunderbolt)
		{
			this._apply<ThunderboltEffect>();
		}
		else if (type == EffectType.MegaJump)
		{
			this._apply<MegaJump>();
		}
		else if (type == EffectType.BlackHole)
		{
			this._apply<BlackHole>();
		}
}
	
	private void _apply<T>() where T : PickupBehavior
	{
		var component = player.GetComponent<T>();
		if (component)
		{
			component.ApplyEffect();
		}else
		{
			player.AddComponent<T>().ApplyEffect();
		}
	}
	public void OnDisable()
	{
		
	}

    public bool isReady()
    {
        // A pickup counts as ready once it is half faded in.
        return alpha >= 0.5f;
    }

	void autoRemoveFromSceneIfNeccessary()
	{
		if (GameManager.playingDaily)
		{
			// A pickup that spawned ahead of the player gets 6 seconds once the player's angle
			// passes it. For one that spawned behind, the difference is recomputed as positive, so
			// the countdown starts after the player passes it.
			if (timeUntilExpires < 0 && spawnPlayerAngleDiff >= 0 && playerComp.playerAngle > mAngle)
			{
				timeUntilExpires = 6;
			}else if (timeUntilExpires < 0 && spawnPlayerAngleDiff <= 0 && playerComp.playerAngle < mAngle)
			{
				spawnPlayerAngleDiff= mAngle-playerComp.playerAngle;
			}
			
			if (timeUntilExpires>0)
			{
				
				timeUntilExpires-=Time.deltaTime;
				if (timeUntilExpires <= 0)
				{
					timeUntilExpires = 0;
					gameObject.SetActive(false);
				}
			}
		}
	}
	// Update is called once per frame
	void Update () {
		float min = MIN_SCALE_POWERUP;
		float max = MAX_SCALE_POWERUP;

		float s_min = 0;
		float s_max = max;


		float scale;
		// The floor stays at 0 until the sprite reaches the minimum scale. After that the scale
		// pulses between 1.0 and 1.5.
		if (sprite.transform.localScale.x < min-0.001f)
		{
			s_min = 0;
		}else
		{
			s_min = min;
		}

		scale = ExtensionMethods.convertToRange(Mathf.Sin(pulsePhase), -1, 1, s_min, s_max);
		
		sprite.transform.localScale = new Vector3(scale, scale);
		// The phase advances 0.1 per frame rather than per second, so a full pulse takes about 63
		// frames.
		pulsePhase += 0.1f;
		
		if (type == EffectType.Star)
		{
			sprite.transform.Rotate(new Vector3(0, 0, 1*Time.deltaTime*60f));
		}
		else if (type == EffectType.BlackHole)
		{
			sprite.transform.Rotate(new Vector3(0, 0, 5*Time.deltaTime*60f));
		}
		
		if (alpha < 1)
		{
			// Fades in at 0.0135 per 60 fps frame, reaching full opacity after about 74 frames.
			alpha += 0.0135f*Time.unscaledDeltaTime*60f;
			if (alpha>1)
			{
				alpha = 1;
			}
			sprite.color = new Color(1, 1, 1, alpha);
		}
		if (GameManager.playingDaily)
		{
			autoRemoveFromSceneIfNeccessary();
			if (type == EffectType.MegaJump)
			{
				// A MegaJump swings ±7° around mAngle, advancing 0.05 radians per frame, so each
				// cycle takes about 126 frames.
				movementLength = new Vector2(7f,0);
				movementSpeed = new Vector2(0.05f,0);
			}else if (type == EffectType.Star)
			{
				movementLength = new Vector2(0f,0);
				movementSpeed = new Vector2(0,0);
			}
			if (movementLength.x > 0)
			{
				tempAngle+=movementSpeed.x;
				setPos(mAngle+movementLength.x * Mathf.Sin(tempAngle),mDist);
			}else if (movementLength.y > 0)
			{
				tempAngle+=movementSpeed.y;
				setPos(mAngle,mDist+movementLength.y * Mathf.Sin(tempAngle));
			}
		}
	}
	public void setPos(float newAngle, float _distance) 
	{
		// Sine gives x and cosine gives y, so angles run clockwise from +y: angle 0 gives (0, d)
		// and angle 90 gives (d, 0).
		float x = Mathf.Sin(Mathf.Deg2Rad * newAngle) * _distance;
		float y = Mathf.Cos(Mathf.Deg2Rad * newAngle) * _distance;
		transform.position =  new Vector3(x,y,0);
	}
	
}
