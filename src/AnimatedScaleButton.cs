using UnityEngine;

/// <summary>
/// Pulses its object's scale round normalScale by scaleAmmount while enabled. Unscaled time keeps
/// it pulsing while the game is paused.
/// </summary>
public class AnimatedScaleButton : MonoBehaviour {

	public float normalScale = 1f;
	public float scaleAmmount = 0.1f;

	// Radians per second: one pulse takes about 1.6 seconds.
	const float PULSE_SPEED = 4f;

	float phase;

	void OnEnable() {
		// Each pulse starts at normalScale.
		phase = 0f;
	}

	void Update() {
		phase = Mathf.Repeat(phase + PULSE_SPEED * Time.unscaledDeltaTime, 2f * Mathf.PI);
		float s = normalScale + Mathf.Sin(phase) * scaleAmmount;
		transform.localScale = new Vector3(s, s, 1);
	}
}
