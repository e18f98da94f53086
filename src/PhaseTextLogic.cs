/*
 * Flashes a "Phase N" label on each new level. The label restarts at full alpha and half scale;
 * Update then grows it and fades it with unscaled time, and deactivates it once it is transparent.
 */
using TMPro;
using UnityEngine;

public class PhaseTextLogic : MonoBehaviour {

	TextMeshProUGUI text;
	bool newLevelReached;
	float alpha;
	float scale;

	float yScale;
	// Use this for initialization
	void Start ()
	{
		text = gameObject.GetComponent<TextMeshProUGUI>();
		newLevelReached = false;
		text.color = new Color(1.0f,1.0f,1.0f,0);
		transform.localScale = new Vector3(0,0,0);
		// The label must start active for Start to run. The listener is added before deactivation
		// so that it can reactivate the label.
		EventManager.Instance.AddListener<GameEventType.NewLevelReached>(OnNewLevelReached);
		gameObject.SetActive(false);
	}

	void OnNewLevelReached(GameEventType.NewLevelReached e)
	{
		gameObject.SetActive (true);
		newLevelReached = true;
		alpha = 1;
		scale = 0.5f;
		yScale = 0;
		text.text = LocalizationManager.Phase + " " + e.levelNumber;
	}
	
	// Update is called once per frame
	void Update () {
		if (newLevelReached && alpha > 0)
		{
			scale += 0.005f*Time.unscaledDeltaTime*60f;
			yScale += 0.005f*Time.unscaledDeltaTime*60f;
			// The height catches up with the width faster. In the first frame the width goes from
			// 0.5 to 0.505 and the height goes from 0 to 0.0275.
			if (yScale < scale)
			{
				yScale += 0.0225f*Time.unscaledDeltaTime*60f;
				if (yScale > scale)
				{
					yScale = scale;
				}
			}
			// Loses 0.007 alpha per 60 fps frame, about 143 frames or 2.4 seconds.
			alpha -= 0.007f*Time.unscaledDeltaTime*60f;
			if (alpha <= 0)
			{
				alpha = 0;
				newLevelReached = false;
				gameObject.SetActive(false);
			}
			transform.localScale = new Vector3(scale, yScale,scale);
			text.color = new Color(1,1,1,alpha);
		}
	}
}
