using UnityEngine;

/// <summary>
/// Brings a pickup of a random type every SPAWN_INTERVAL seconds in classic play. The pickup
/// places itself by its own rules.
/// </summary>
public class PickupManager : MonoBehaviour {

	private const float SPAWN_INTERVAL = 8f;

	private Player player;
	private float timeSinceSpawn;

	void Awake() {
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
	}

	void Start() {
		player = GameObject.Find("Player").GetComponent<Player>();
	}

	void OnGameStarted(GameEventType.GameStartedEvent e) {
		timeSinceSpawn = 0f;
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

		GameObject pickup;
		if (PoolManager.pickupPool.TryGetNextObject(Vector3.zero, Quaternion.identity, out pickup)) {
			pickup.GetComponent<Pickup>().setType((Pickup.EffectType)Random.Range(0, (int)Pickup.EffectType.None), false);
		}
	}
}
