/*
 * Shows a dismissable bubble that hides the pause control while it is open. Closing it restores
 * normal time and brings the pause control back.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour {


    public GameObject pause;

    float bubbleTime;

	// Use this for initialization
	void Start () {

	}

	void Awake () {
        gameObject.SetActive(false);
    }

    void OnEnable() {
        pause.SetActive(false);
        bubbleTime = 0;
    }

    void OnDisable() {
        // This covers the bubble being switched off by some path other than onBubbleClose while
        // time is frozen, so the game still resumes.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            if (pause)
            {
                pause.SetActive(true);
            }
        }
    }

    public void onBubbleClose() {


        if (bubbleTime > 0.65f)
        {
            gameObject.DisableWithAnimation();
            Time.timeScale = 1;
            pause.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update () {

        // Unscaled time keeps this timer running even when Time.timeScale is 0.
        bubbleTime += Time.unscaledDeltaTime;

        // A touch closes the bubble only after 1.25 seconds, while a direct onBubbleClose call
        // needs just 0.65 seconds. For example, a tap at 0.5 seconds does nothing.
        if (bubbleTime > 1.25f && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                onBubbleClose();
            }
        }
	}
}
