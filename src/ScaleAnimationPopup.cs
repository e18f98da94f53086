/*
 * Animates a popup by stretching its height. After timeUntilAppears seconds, it eases the y scale
 * up to normalScale and, if blendAlpha is set, fades a CanvasGroup in alongside it. Disappear
 * switches to shrinking the height and alpha until the scale goes negative, then deactivates the
 * object; ReAppear clears that mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleAnimationPopup : MonoBehaviour {

    bool goAway;
    public float scaleSpeed = 0.085f;

    public float timeUntilAppears = 0.5f;
    public bool blendAlpha = true;
    public bool autoAdjustForTablet = false;
    public float normalScale = 1f;

    CanvasGroup canvasGroup = null;

    // Use this for initialization
    void Start () {

        if (autoAdjustForTablet) {
            float aspect = (float)Screen.width / Screen.height;
            // Wider screens, such as a 3:4 screen at 0.75, get the smaller scale of 0.8.
            if (aspect > 0.7f) {
                normalScale = 0.8f;
            }
        }

        // Starts with zero height, so only the vertical axis animates in.
        transform.localScale = new Vector3(normalScale, 0f, 1f);
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        goAway = false;

    }

    public void ReAppear() {
        goAway = false;
    }

    private void OnEnable() {
    }



    public void Disappear() {
        goAway = true;
    }

    // Update is called once per frame
    void Update () {
        if(goAway) {
            transform.localScale -= new Vector3(0f, 0.13f * Time.deltaTime * 60f, 0f);
            if (canvasGroup)
                canvasGroup.alpha -= 0.13f;

            if(transform.localScale.x < 0 || transform.localScale.y < 0) {
                gameObject.SetActive(false);
            }

            return;
        }

        if(timeUntilAppears > 0f) {
            // Unscaled time lets the delay count down even while the game's time scale is zero.
            timeUntilAppears -= Time.unscaledDeltaTime;
        }

        if(timeUntilAppears <= 0f) {
            if (transform.localScale.y < normalScale) {

                float scaleVal = transform.localScale.y;

                // Each frame adds 10% of the remaining gap. With normalScale 1 and a start of 0,
                // the height goes 0.1, 0.19, 0.271 and so on, and snaps to full once the previous
                // height is within 0.01.
                transform.localScale += new Vector3(0f, (normalScale - scaleVal) * 0.1f, 0f);
                if(scaleVal > normalScale - 0.01f) {
                    scaleVal = normalScale;
                    transform.localScale = new Vector3(normalScale, normalScale, 1f);
                }

                if (canvasGroup && blendAlpha)
                    canvasGroup.alpha = ExtensionMethods.convertToRange(scaleVal, 0, normalScale, 0, 1);
            }
        }
    }
}
