using UnityEngine;

/// <summary>
/// Runs the first round as a tutorial: a speech bubble with time stopped, a pickup on the path
/// just ahead of the player, another go after each death, and the end after the first loop.
/// </summary>
public class TutorialManager : MonoBehaviour {

	private const Pickup.EffectType TUTORIAL_PICKUP = Pickup.EffectType.Star;
	// How far ahead of the player, in degrees along the path, the pickup is placed.
	private const float SPAWN_AHEAD_DEGREES = 30f;
	private const float RETRY_DELAY = 1f;

	public GameObject speechBubble;
	public Vector3 powerupPos;

	private bool placePickup;

	/// <summary>
	/// A point on the path SPAWN_AHEAD_DEGREES ahead of the player.
	/// </summary>
	public static Vector3 getNextSpawnPoint() {
		Player player = GameObject.Find("Player").GetComponent<Player>();
		float radius = GameObject.Find("CirclePath").GetComponent<CirclePath>().getRadius();
		float angle = player.playerAngle + SPAWN_AHEAD_DEGREES;
		return new Vector3(Mathf.Sin(Mathf.Deg2Rad * angle) * radius, Mathf.Cos(Mathf.Deg2Rad * angle) * radius, 0);
	}

	// Listeners are added in Start so they run after PauseButtonLogic's, whose GameStartedEvent
	// shows the pause button the bubble hides.
	void Start() {
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);
		EventManager.Instance.AddListener<GameEventType.CompletedLoopEvent>(OnCompletedLoop);
	}

	void OnGameStarted(GameEventType.GameStartedEvent e) {
		if (!GameManager.tutorialModeOn()) {
			return;
		}
		speechBubble.SetActive(true);
		Time.timeScale = 0;
		placePickup = true;
	}

	void OnPlayerDied(GameEventType.PlayerDiedEvent e) {
		if (GameManager.tutorialModeOn()) {
			Invoke("giveAnotherGo", RETRY_DELAY);
		}
	}

	void giveAnotherGo() {
		EventManager.Instance.TriggerEvent(new GameEventType.EarnedExtraLife());
	}

	void OnCompletedLoop(GameEventType.CompletedLoopEvent e) {
		if (GameManager.tutorialModeOn()) {
			GameManager.tutorialFinished();
		}
	}

	void Update() {
		// Pools are built when the round starts, so the pickup is placed here afterwards.
		if (placePickup) {
			placePickup = false;
			GameObject go;
			if (PoolManager.pickupPool.TryGetNextObject(getNextSpawnPoint(), Quaternion.identity, out go)) {
				if (go) {
					go.GetComponent<Pickup>().setType(TUTORIAL_PICKUP, false, true);
				}
			}
		}
	}
}
