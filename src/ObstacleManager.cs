using UnityEngine;

/// <summary>
/// Keeps obstacles coming round the path in classic play, counts the explosions that earn points
/// and raises NewLevelReached every EXPLOSIONS_PER_LEVEL of them. Every obstacle leaves the scene
/// through SetObstacleInactive, also in the daily challenge.
/// </summary>
public class ObstacleManager : MonoBehaviour {

	// White obstacles kept on screen; black ones come on top of them, up to their own cap.
	private const int WHITE_OBSTACLES_ON_SCREEN = 12;
	private const int MAX_BLACK_OBSTACLES_ON_SCREEN = 5;
	private const float SPAWN_INTERVAL = 0.5f;
	private const float BLACK_CHANCE = 0.2f;
	// Spawn angles run from this far ahead of the player to this far behind them.
	private const float MIN_ANGLE_FROM_PLAYER = 45f;
	// Distance outside the path's radius, no farther than a leap reaches.
	private const float MIN_DISTANCE_OUTSIDE_PATH = 2f;
	private const float MAX_DISTANCE_OUTSIDE_PATH = Player.LEAP_HEIGHT;
	private const int EXPLOSIONS_PER_LEVEL = 20;

	private Player player;
	private CirclePath circlePath;
	private float timeSinceSpawn;
	private int whiteOnScreen;
	private int blackOnScreen;
	private int explosions;
	private int level = 1;

	void Awake() {
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
	}

	void Start() {
		player = GameObject.Find("Player").GetComponent<Player>();
		circlePath = GameObject.Find("CirclePath").GetComponent<CirclePath>();
	}

	void OnGameStarted(GameEventType.GameStartedEvent e) {
		explosions = 0;
		level = 1;
		whiteOnScreen = 0;
		blackOnScreen = 0;
		// The first obstacle comes on the first frame of the round.
		timeSinceSpawn = SPAWN_INTERVAL;
	}

	public void ObstacleExploded(GameObject obstacle, bool earnPoints) {
		SetObstacleInactive(obstacle);
		if (earnPoints) {
			explosions++;
			if (explosions % EXPLOSIONS_PER_LEVEL == 0) {
				level++;
				EventManager.Instance.TriggerEvent(new GameEventType.NewLevelReached(level));
			}
		}
	}

	public void SetObstacleInactive(GameObject obstacle) {
		// An obstacle already back in the pool is not counted twice.
		if (!obstacle.activeSelf) {
			return;
		}
		Obstacle o = obstacle.GetComponent<Obstacle>();
		if (!GameManager.playingDaily) {
			if (o.isSuperBlack) {
				blackOnScreen--;
			} else {
				whiteOnScreen--;
			}
		}
		o.init();
	}

	void Update() {
		if (GameManager.playingDaily || !player.isPlaying()) {
			return;
		}
		timeSinceSpawn += Time.deltaTime;
		if (timeSinceSpawn < SPAWN_INTERVAL) {
			return;
		}
		timeSinceSpawn = 0f;
		if (whiteOnScreen < WHITE_OBSTACLES_ON_SCREEN) {
			spawnObstacle();
		}
	}

	void spawnObstacle() {
		bool black = blackOnScreen < MAX_BLACK_OBSTACLES_ON_SCREEN && Random.value < BLACK_CHANCE;

		SpawnParam p = new SpawnParam();
		p.spawnAngle = Mathf.Repeat(player.playerAngle + Random.Range(MIN_ANGLE_FROM_PLAYER, 360f - MIN_ANGLE_FROM_PLAYER), 360f);
		p.distance = circlePath.getRadius() + Random.Range(MIN_DISTANCE_OUTSIDE_PATH, MAX_DISTANCE_OUTSIDE_PATH);
		// As Obstacle.setPos: angle from +y, clockwise.
		p.pos = new Vector3(Mathf.Sin(Mathf.Deg2Rad * p.spawnAngle) * p.distance, Mathf.Cos(Mathf.Deg2Rad * p.spawnAngle) * p.distance, 0f);
		p.rot = Quaternion.identity;
		p.type = (SpawnParam.ObstacleType)Random.Range(0, (int)SpawnParam.ObstacleType.NONE);
		p.superBlack = black;
		p.allBlack = black;
		p.scale = Vector3.one;
		p.color = Color.white;

		GameObject obstacle;
		if (PoolManager.obstaclePool.TryGetNextObject(p.pos, p.rot, out obstacle)) {
			obstacle.GetComponent<Obstacle>().spawn(p, false);
			if (black) {
				blackOnScreen++;
			} else {
				whiteOnScreen++;
			}
		}
	}
}
