using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the daily challenge: a level drawn at the round's start from a generator seeded with
/// the UTC date, so everyone plays the same level that day. Items sit at angles round the path
/// counted from where the player starts, and each is placed once the player comes within
/// LOOKAHEAD_ANGLE of it. After LEVEL_LOOPS loops the level starts over.
/// </summary>
public class DailyChallengeLevel : MonoBehaviour {

	private const float LOOKAHEAD_ANGLE = 75f;
	private const int LEVEL_LOOPS = 30;
	// Nothing is placed in the first degrees after the start.
	private const float START_GAP = 40f;
	private const float MIN_ITEM_GAP = 18f;
	private const float MAX_ITEM_GAP = 40f;
	private const float PICKUP_CHANCE = 0.1f;
	// The black chance grows each loop, up to its max.
	private const float BLACK_CHANCE_FIRST_LOOP = 0.1f;
	private const float BLACK_CHANCE_PER_LOOP = 0.02f;
	private const float MAX_BLACK_CHANCE = 0.4f;
	private const float MOVING_CHANCE = 0.25f;
	private const float SPINNING_CHANCE = 0.3f;
	private const float FORCE_EXTRA_CHANCE = 0.1f;
	private const float EXTRA_POINTS_CHANCE = 0.1f;
	// Distance outside the path's radius, within a normal leap's height (8). Obstacle.spawn clamps
	// a daily white obstacle's distance outside the path to 40..60, so all of them are drawn at
	// scale 1.5.
	private const float MIN_DISTANCE_OUTSIDE_PATH = 3f;
	private const float MAX_DISTANCE_OUTSIDE_PATH = 8f;
	// A moving obstacle swings in and out by up to this much, at a phase speed in radians per frame.
	private const float MIN_MOVEMENT_LENGTH = 0.5f;
	private const float MAX_MOVEMENT_LENGTH = 2f;
	private const float MIN_MOVEMENT_SPEED = 0.03f;
	private const float MAX_MOVEMENT_SPEED = 0.08f;
	// Spin in degrees per frame.
	private const float MIN_SPIN = 1f;
	private const float MAX_SPIN = 3f;

	class LevelItem {
		public float trackAngle;
		public float distance;
		public bool isPickup;
		public Pickup.EffectType pickupType;
		public SpawnParam.ObstacleType type;
		public float obstacleAngle;
		public float movementLength;
		public float movementSpeed;
		public float spin;
		public bool forceWorthExtra;
		public bool black;
	}

	private System.Random random;
	private List<LevelItem> items = new List<LevelItem>();
	private bool dailyRound;
	private bool starting;
	private int nextItem;
	private float cycleOffset;
	private float startAngle;
	private float lastPlayerAngle;
	private float travelled;

	private Player player;
	private CirclePath circlePath;
	private ObstacleManager obstacleManager;

	void Awake() {
		obstacleManager = GetComponent<ObstacleManager>();
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.ObstacleExploded>(OnObstacleExploded);
	}

	void Start() {
		player = GameObject.Find("Player").GetComponent<Player>();
		circlePath = GameObject.Find("CirclePath").GetComponent<CirclePath>();
	}

	void OnGameStarted(GameEventType.GameStartedEvent e) {
		dailyRound = GameManager.playingDaily;
		if (!dailyRound) {
			return;
		}
		System.DateTime today = System.DateTime.UtcNow;
		random = new System.Random(today.Year * 10000 + today.Month * 100 + today.Day);
		buildLevel();
		nextItem = 0;
		cycleOffset = 0f;
		travelled = 0f;
		// The player's start angle is read on the first frame of the round.
		starting = true;
	}

	void OnObstacleExploded(GameEventType.ObstacleExploded e) {
		obstacleManager.SetObstacleInactive(e.obstacle);
	}

	public bool decideExtraPoints() {
		return random.NextDouble() < EXTRA_POINTS_CHANCE;
	}

	float range(float min, float max) {
		return min + (float)random.NextDouble() * (max - min);
	}

	bool chance(float c) {
		return random.NextDouble() < c;
	}

	void buildLevel() {
		items.Clear();
		float radius = circlePath.getRadius();
		float track = START_GAP;
		while (track < LEVEL_LOOPS * 360f) {
			int loop = (int)(track / 360f);
			LevelItem item = new LevelItem();
			item.trackAngle = track;
			item.isPickup = chance(PICKUP_CHANCE);
			if (item.isPickup) {
				item.pickupType = (Pickup.EffectType)random.Next(0, (int)Pickup.EffectType.None);
				item.distance = radius + range(MIN_DISTANCE_OUTSIDE_PATH, MAX_DISTANCE_OUTSIDE_PATH);
			} else {
				item.type = (SpawnParam.ObstacleType)random.Next(0, (int)SpawnParam.ObstacleType.NONE);
				item.obstacleAngle = range(0f, 360f);
				item.black = chance(Mathf.Min(BLACK_CHANCE_FIRST_LOOP + loop * BLACK_CHANCE_PER_LOOP, MAX_BLACK_CHANCE));
				item.forceWorthExtra = !item.black && chance(FORCE_EXTRA_CHANCE);
				if (chance(MOVING_CHANCE)) {
					item.movementLength = range(MIN_MOVEMENT_LENGTH, MAX_MOVEMENT_LENGTH);
					item.movementSpeed = range(MIN_MOVEMENT_SPEED, MAX_MOVEMENT_SPEED);
				}
				if (chance(SPINNING_CHANCE)) {
					item.spin = range(MIN_SPIN, MAX_SPIN) * (chance(0.5f) ? 1f : -1f);
				}
				// The swing stays inside the band outside the path.
				item.distance = radius + range(MIN_DISTANCE_OUTSIDE_PATH + item.movementLength, MAX_DISTANCE_OUTSIDE_PATH - item.movementLength);
			}
			items.Add(item);
			track += range(MIN_ITEM_GAP, MAX_ITEM_GAP);
		}
	}

	void Update() {
		if (!dailyRound || !player.isPlaying()) {
			return;
		}
		if (starting) {
			starting = false;
			startAngle = player.playerAngle;
			lastPlayerAngle = startAngle;
		}
		float delta = Mathf.DeltaAngle(lastPlayerAngle, player.playerAngle);
		lastPlayerAngle = player.playerAngle;
		if (delta > 0f) {
			travelled += delta;
		}

		while (items[nextItem].trackAngle + cycleOffset <= travelled + LOOKAHEAD_ANGLE) {
			layOut(items[nextItem], items[nextItem].trackAngle + cycleOffset);
			nextItem++;
			if (nextItem >= items.Count) {
				nextItem = 0;
				cycleOffset += LEVEL_LOOPS * 360f;
			}
		}
	}

	void layOut(LevelItem item, float trackAngle) {
		float angle = Mathf.Repeat(startAngle + trackAngle, 360f);
		// Angles below 1 read as "no angle" to Pickup, and Obstacle moves them to 1.
		if (angle < 1f) {
			angle = 1f;
		}
		Vector3 pos = new Vector3(Mathf.Sin(Mathf.Deg2Rad * angle) * item.distance, Mathf.Cos(Mathf.Deg2Rad * angle) * item.distance, 0f);

		if (item.isPickup) {
			GameObject pickup;
			if (PoolManager.pickupPool.TryGetNextObject(pos, Quaternion.identity, out pickup)) {
				pickup.GetComponent<Pickup>().setType(item.pickupType, false, false, angle, item.distance);
			}
			return;
		}

		SpawnParam p = new SpawnParam();
		p.spawnAngle = angle;
		p.distance = item.distance;
		p.pos = pos;
		p.rot = Quaternion.identity;
		p.type = item.type;
		p.obstacleAngle = item.obstacleAngle;
		p.movementLength = new Vector2(0f, item.movementLength);
		p.movementSpeed = new Vector2(0f, item.movementSpeed);
		p.angularVelocity = new Vector3(0f, 0f, item.spin);
		p.forceWorthExtra = item.forceWorthExtra;
		p.superBlack = item.black;
		p.allBlack = item.black;
		p.scale = Vector3.one;
		p.color = Color.white;

		GameObject obstacle;
		if (PoolManager.obstaclePool.TryGetNextObject(pos, Quaternion.identity, out obstacle)) {
			obstacle.GetComponent<Obstacle>().spawn(p, false);
		}
	}
}
