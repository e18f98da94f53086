using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brings a pickup of a random type every SPAWN_INTERVAL seconds in classic play. The pickup
/// places itself by its own rules. When every pickup of the pool is out, the oldest one the
/// player has left goes back for it.
/// </summary>
public class PickupManager : MonoBehaviour {

	// Not a whole loop (8 s at the player's speed), so pickups come at changing player angles.
	private const float SPAWN_INTERVAL = 7f;

	private Player player;
	private float timeSinceSpawn;
	// Pickups brought out, oldest first.
	private List<GameObject> spawned = new List<GameObject>();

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
		if (!PoolManager.pickupPool.TryGetNextObject(Vector3.zero, Quaternion.identity, out pickup)) {
			spawned.Find(p => p.activeSelf).SetActive(false);
			PoolManager.pickupPool.TryGetNextObject(Vector3.zero, Quaternion.identity, out pickup);
		}
		spawned.Remove(pickup);
		spawned.Add(pickup);
		pickup.GetComponent<Pickup>().setType((Pickup.EffectType)Random.Range(0, (int)Pickup.EffectType.None), false);
	}
}
