/*
 * Runs the black-hole pickup: ApplyEffect sets the timer and switches the flag and gravity effect
 * on; Update counts down and switches both off at zero.
 */
using UnityEngine;

/// <summary>
/// Turns on Player.blackHole and the GravityEffect for BLACK_HOLE_DURATION seconds.
/// </summary>
public class BlackHole : PickupBehavior {

	private const float BLACK_HOLE_DURATION = 6f;

	private GravityEffect gravityEffect;
	private float timeLeft;

	public override void ApplyEffect() {
		// Looked up once and kept, so another pickup only restarts the timer.
		if (!gravityEffect) {
			gravityEffect = GameObject.Find("GravityBoundingCircle").GetComponent<GravityEffect>();
		}
		timeLeft = BLACK_HOLE_DURATION;
		Player.blackHole = true;
		gravityEffect.enabled = true;
	}

	void Update() {
		if (timeLeft > 0) {
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0) {
				timeLeft = 0;
				Player.blackHole = false;
				gravityEffect.enabled = false;
			}
		}
	}
}
