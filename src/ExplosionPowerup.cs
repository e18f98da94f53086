using UnityEngine;

/// <summary>
/// Sends a ring of spikes out from the player and counts Player.framesSinceExplosion while the
/// explosion lasts, so black obstacles near the player can be hit by them.
/// </summary>
public class ExplosionPowerup : PickupBehavior {

	private const int NUM_SPIKES = 16;
	// Frames framesSinceExplosion counts before going back to -1.
	private const float EXPLOSION_FRAMES = 120f;

	private bool active;
	private float frames;

	public override void ApplyEffect() {
		active = true;
		frames = 0;
		Player.framesSinceExplosion = 0;

		Vector3 pos = transform.position;
		for (int i = 0; i < NUM_SPIKES; i++) {
			float degrees = i * 360f / NUM_SPIKES;
			Vector2 dir = new Vector2(Mathf.Sin(Mathf.Deg2Rad * degrees), Mathf.Cos(Mathf.Deg2Rad * degrees));
			GameObject spike;
			if (PoolManager.spikePool.TryGetNextObject(pos, Quaternion.identity, out spike)) {
				if (spike) {
					spike.GetComponent<Spike>().init(pos, dir, degrees);
				}
			}
		}
	}

	void Update() {
		if (active) {
			frames += Time.deltaTime * 60f;
			if (frames >= EXPLOSION_FRAMES) {
				active = false;
				Player.framesSinceExplosion = -1;
			} else {
				Player.framesSinceExplosion = (int)frames;
			}
		}
	}
}
