/*
 * A new pickup restarts the full ten seconds rather than adding to the time left, and the flag
 * clears once when the timer runs out.
 */
using UnityEngine;

/// <summary>
/// Sets Player.magnetEnabled for MAGNET_DURATION seconds.
/// </summary>
public class MagnetPowerup : PickupBehavior {

	private const float MAGNET_DURATION = 10f;

	private float timeLeft;

	public override void ApplyEffect() {
		timeLeft = MAGNET_DURATION;
		Player.magnetEnabled = true;
	}

	void Update() {
		if (timeLeft > 0) {
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0) {
				timeLeft = 0;
				Player.magnetEnabled = false;
			}
		}
	}
}
