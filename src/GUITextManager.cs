/*
 * Shows an animated "x<multiplier>" popup each time a CompletedLoopEvent arrives. OnCompletedLoop
 * resets the shared position, scale, alpha and timer fields, and Update animates from them: the
 * text slides down, stretches in and fades up to 0.85, then after 1.75 seconds grows, fades out
 * and is deactivated. All timing uses unscaled time, so Time.timeScale does not affect it.
 */
using UnityEngine;
using TMPro;

public class GUITextManager : MonoBehaviour {

	public TextMeshProUGUI NewMultiplierText;
	public TextMeshProUGUI MultiplierText;

	private float yPos;
	private float timeLeft = 1.75f;
	private float yScale;
	private float xScale = 1.0f;
	/// <summary>
	/// Alpha also serves as the "animating" flag, because Update does nothing while it is 0.
	/// </summary>
	private float alpha;
	private Color color;

	void Start () {
		color = NewMultiplierText.color;
		NewMultiplierText.gameObject.SetActive(false);

		EventManager.Instance.AddListener<GameEventType.CompletedLoopEvent>(OnCompletedLoop);
		NewMultiplierText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, yPos, 0);
		NewMultiplierText.transform.localScale = new Vector3(1f, yScale, 1f);
		NewMultiplierText.color = new Color (color.r, color.g, color.b, alpha);
	}

	void Awake() {

	}

	private void OnCompletedLoop(GameEventType.CompletedLoopEvent e) {
		NewMultiplierText.gameObject.SetActive(true);
		yPos = -50;
		yScale = 0;
		xScale = 1;
		// Starting just above zero lets Update's alpha > 0 check begin the animation.
		alpha = 0.01f;
		timeLeft = 1.75f;

		// Tall screens (width/height below 0.5) start 50 units lower, and Update shifts its target
		// by the same amount.
		if(GameManager.getAspectRatio() < 0.5f) {
			yPos -= 50;
		}

		NewMultiplierText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, yPos, 0);
		NewMultiplierText.transform.localScale = new Vector3(1f, yScale, 1f);
		NewMultiplierText.color = new Color (color.r, color.g, color.b, alpha);
		NewMultiplierText.text = "x" + e.scoreMultiplier;
	}
	void Update () {
		if(GameManager.inMainMenu()) {
			return;
		}

		if(alpha > 0) {
			timeLeft -= Time.unscaledDeltaTime;
			float targetY = -175;
			if(GameManager.getAspectRatio() < 0.5f) {
				targetY -= 50;
			}

			if(yPos > targetY) {
				// This easing is frame-rate independent: at 60 fps each frame closes 2.5% of the
				// gap, so the first step from -50 toward -175 moves about 3.1 units.
				yPos += (targetY - yPos) * 0.025f * Time.unscaledDeltaTime * 60;
			}
			if(timeLeft > 0) {
				if(yScale < 1.0f) {
					yScale += (1.0f - yScale) * 0.09f * Time.unscaledDeltaTime * 60;
				}
				if(yScale > 1.0f) {
					yScale = 1.0f;
				}
				// At 0.033 per 60 fps frame, alpha climbs from 0.01 to the 0.85 cap in about 26
				// frames.
				alpha += 0.033f * Time.unscaledDeltaTime * 60;
				if(alpha > 0.85f) {
					alpha = 0.85f;
				}
			} else {
				if(alpha > 0) {
					// Once timeLeft runs out, the text grows uniformly because xScale follows
					// yScale, while alpha falls at the same rate it rose.
					yScale += 0.03f * Time.unscaledDeltaTime * 60;
					xScale = yScale;
					alpha -= 0.033f * Time.unscaledDeltaTime * 60;
					if(alpha <= 0) {
						alpha = 0;
						NewMultiplierText.gameObject.SetActive(false);
					}
				}
			}
			if(alpha > 0) {
				NewMultiplierText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, yPos, 0);
				NewMultiplierText.transform.localScale = new Vector3(xScale, yScale, 1f);
				NewMultiplierText.color = new Color (color.r, color.g, color.b, alpha);
				// MultiplierText takes the popup's color and alpha too, so its opacity follows the
				// popup.
				MultiplierText.color = new Color (color.r, color.g, color.b, alpha);
			}
		}
	}
}
