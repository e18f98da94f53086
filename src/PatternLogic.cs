/*
 * Shows a tinted background pattern while the player is invincible, fading it in to a low alpha
 * and out again afterward. Start subscribes to game events, shuffles the materials once, shows the
 * main-menu material and hides the renderer. A game start switches to the current shuffled
 * material, and each new period of invincibility advances to the next material, wrapping around.
 * Update changes alpha only while the renderer is on, and it switches the renderer off once alpha
 * reaches zero.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class PatternLogic : MonoBehaviour {

	/// <summary>
	/// The highest alpha the pattern reaches while the player is invincible.
	/// </summary>
	private const float normal_alpha = 0.15f;
	public Material[] patterns;
	int patternIndex = 0;
	public Material MainMenuPattern;
	MeshRenderer pattern;
	bool playerInvincible;

	private float alpha;
	bool inGameOverMenu;
	public Player player;
	MeshRenderer meshRenderer;
	// Use this for initialization
	void Start () 
	{
		inGameOverMenu = false;
		playerInvincible = false;
		meshRenderer = GetComponent<MeshRenderer>();
		EventManager.Instance.AddListener<GameEventType.NewLevelReached >( OnNewLevelReached );
		EventManager.Instance.AddListener<GameEventType.QuitGame  >( OnQuitGame );
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent  >( OnGameStarted );
		EventManager.Instance.AddListener<GameEventType.GameOverMenuBeginDispaly>(OnGameOverDisplay);
		EventManager.Instance.AddListener<GameEventType.InvincibilityChanged>(OnInvincibilityChanged);


		reshuffle(patterns);
		patternIndex =0;
		pattern  = GetComponent<MeshRenderer>();
		pattern.material = MainMenuPattern;


		meshRenderer.enabled = false;
		alpha = 0;

		pattern.material.color = new Color(1, 1, 1, alpha);
		playerInvincible = false;
	}

	void OnInvincibilityChanged(GameEventType.InvincibilityChanged e)
	{
		if (e.isInvincible)
		{
			meshRenderer.enabled = true;
			// The flag keeps repeated "invincible" events from advancing the pattern more than
			// once per period.
			if (!playerInvincible)
			{
				ChangePattern();
				playerInvincible = true;
			
			}
		}
		else
		{
			playerInvincible = false;
		}
	}
	void OnGameOverDisplay(GameEventType.GameOverMenuBeginDispaly e)
	{
		inGameOverMenu = true;
	}
	void OnGameStarted(GameEventType.GameStartedEvent e)
	{
		inGameOverMenu = false;
		pattern.material = patterns[patternIndex];
	}
	void OnQuitGame(GameEventType.QuitGame e)
	{
		inGameOverMenu = false;
	}
	void reshuffle(Material[] mat)
	{
		// Each slot swaps with a random index from t to the last index, because the int overload
		// of Random.Range excludes its maximum.
		for (int t = 0; t < mat.Length; t++ )
		{
			Material tmp = mat[t];
			int r = Random.Range(t, mat.Length);
			mat[t] = mat[r];
			mat[r] = tmp;
		}
	}
	void ChangePattern()
	{
		// Wraps around: with 3 materials, index 2 becomes 3 and resets to 0.
		if ((++patternIndex) >= patterns.Length)
		{
			patternIndex = 0;
		}
		pattern.material= patterns[patternIndex];
	}
	
	void OnNewLevelReached(GameEventType.NewLevelReached e)
	{
	}
	// Update is called once per frame
	void Update () 
	{
		if (meshRenderer.enabled)
		{
			if (!playerInvincible)
			{
				if (alpha > 0)
				{
					// Fades out at 0.1 per second of scaled time, so the drop from 0.15 takes 1.5
					// seconds.
					alpha -= 0.1f * Time.deltaTime;
					pattern.material.color = new Color(1, 1, 1, alpha);
					if (alpha <= 0)
					{
						alpha = 0;
						meshRenderer.enabled = false;
						Debug.Log("disabling mesh renderer");
					}
				}
			}
			else
			{
				if (alpha < normal_alpha)
				{
					// Fades in at 0.3 per second, so it reaches 0.15 from 0 in 0.5 seconds.
					alpha += 0.3f*Time.deltaTime;
					if (alpha >= normal_alpha)
					{
						alpha = normal_alpha;
					}
					pattern.material.color = new Color(1, 1, 1, alpha);
				}
			}
		}
	}
}
