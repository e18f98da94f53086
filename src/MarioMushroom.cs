using UnityEngine;

/// <summary>
/// A shield that takes one black hit, or runs out after SHIELD_DURATION seconds.
/// </summary>
public class MarioMushroom : PickupBehavior {

	private const float SHIELD_DURATION = 20f;

	private bool shieldOn;
	private float timeLeft;

	public override void ApplyEffect() {
		timeLeft = SHIELD_DURATION;
		if (!shieldOn) {
			shieldOn = true;
			EventManager.Instance.TriggerEvent(new GameEventType.ShieldStatusChanged());
		}
	}

	public bool hasShield() {
		return shieldOn;
	}

	public void LoseShield() {
		if (shieldOn) {
			shieldOn = false;
			EventManager.Instance.TriggerEvent(new GameEventType.ShieldStatusChanged());
		}
	}

	void Update() {
		if (shieldOn) {
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0) {
				LoseShield();
			}
		}
	}
}
