using UnityEngine;

/// <summary>
/// The star: black obstacles explode on contact while it lasts.
/// </summary>
public class Blast : PickupBehavior {

	private const float BLAST_DURATION = 8f;
	private const float TINY_BLAST_DURATION = 1.5f;

	private bool invincible;
	private float timeLeft;

	public override void ApplyEffect() {
		startBlast(BLAST_DURATION);
	}

	public void ApplyTinyBlast() {
		startBlast(TINY_BLAST_DURATION);
	}

	public bool isInvincible() {
		return invincible;
	}

	// A short blast never cuts a longer one short.
	private void startBlast(float duration) {
		if (duration > timeLeft) {
			timeLeft = duration;
		}
		if (!invincible) {
			invincible = true;
			EventManager.Instance.TriggerEvent(new GameEventType.InvincibilityChanged(true));
		}
	}

	void Update() {
		if (invincible) {
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0) {
				timeLeft = 0;
				invincible = false;
				EventManager.Instance.TriggerEvent(new GameEventType.InvincibilityChanged(false));
			}
		}
	}
}
