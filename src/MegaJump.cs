using UnityEngine;

/// <summary>
/// Makes the player's next leap a long one.
/// </summary>
public class MegaJump : PickupBehavior {

	// 140 frames at 0.75 degrees per frame is 105 degrees in the air.
	public const float LEAP_FRAMES = 140f;
	public const float LEAP_HEIGHT = 14f;

	private bool ready;

	public override void ApplyEffect() {
		ready = true;
	}

	/// <summary>
	/// True once for the leap that uses it up.
	/// </summary>
	public bool useForLeap() {
		if (!ready) {
			return false;
		}
		ready = false;
		SocialManager.checkForAchievement(SocialManager.SuperJump);
		return true;
	}
}
