using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The black hole's pull. Off until the black hole turns it on; while on, it draws the active white
/// obstacles near the player toward the player and marks them, so Obstacle knows they were moved
/// by gravity (and lets them fade once the black hole ends).
/// </summary>
public class GravityEffect : MonoBehaviour {

	// Obstacles closer to the player than this are pulled in.
	const float GRAVITY_RANGE = 12f;
	// Speed of a pulled obstacle toward the player, in units per second: about twice the player's
	// own speed round the path, so it catches up.
	const float PULL_SPEED = 40f;

	Player player;

	void Start() {
		player = GameObject.Find("Player").GetComponent<Player>();
	}

	void Update() {
		// Obstacles keep still while the player is dead, so nothing is pulled then.
		if (!player.isPlaying()) {
			return;
		}

		Vector3 playerPos = player.transform.position;
		List<GameObject> obstacles = PoolManager.obstaclePool.ObjectList;
		for (int i = 0; i < obstacles.Count; i++) {
			GameObject go = obstacles[i];
			if (!go.activeInHierarchy) {
				continue;
			}
			Obstacle obstacle = go.GetComponent<Obstacle>();
			if (obstacle.isSuperBlack) {
				continue;
			}

			Vector2 toPlayer = playerPos - go.transform.position;
			if (toPlayer.magnitude < GRAVITY_RANGE) {
				go.GetComponent<Rigidbody2D>().velocity = toPlayer.normalized * PULL_SPEED;
				obstacle.suckedIn = true;
				obstacle.gravityEffected = true;
				obstacle.velocityEffectedByGravity = true;
			} else if (obstacle.gravityEffected) {
				obstacle.leftGravityField = true;
			}
		}
	}
}
