/*
 * Floating score label handed out by a pool. initWithPoints resets its text, colour, parent and
 * scale for each reuse, and Update then animates it every frame while turning it to face the
 * camera. Normal labels fade and drift upward until alpha reaches zero. Extra-points labels grow
 * along a sine curve, freeze, then fade. Both paths end by deactivating the object, which lets the
 * pool hand it out again.
 */
using UnityEngine;
using TMPro;

public class PointsText : MonoBehaviour
{
    TextMeshProUGUI text;
    /// <summary>
    /// Static, so the name lookup for the canvas runs once and every label shares the result.
    /// </summary>
    static GameObject worldCanvas = null;

    bool isLarger;

    bool paused;
    float dt;



    /// <summary>
    /// Drives the fade of normal labels only; the extra-points path reads the text colour's alpha
    /// instead.
    /// </summary>
    float alpha = 1;

    void Start() {

    }

    public void  initWithPoints(int points, Vector3 pos, bool extraPoints) {

        if (!worldCanvas) {
            worldCanvas = GameObject.Find("WorldSpaceCanvas");
        }

        text = GetComponent<TextMeshProUGUI>();
        text.text = "+" + points.ToString();
        text.color = new Color(1, 1, 1, 1);
        text.alignment = TextAlignmentOptions.Center;
        alpha = 1.0f;
        // Setting the position to the origin before SetParent with worldPositionStays true, and
        // assigning pos afterwards, places the label at pos in world space wherever the pooled
        // object last sat.
        transform.position = new Vector3(0, 0, 0);
        transform.SetParent(worldCanvas.transform, true);
        transform.position = pos;
        text.raycastTarget = false;

        isLarger = extraPoints;

        if (extraPoints) {
            transform.localScale = new Vector3(4.5f, 4.5f, 1);
        }
        else {
            transform.localScale = new Vector3(2.75f, 2.75f, 1);
        }

        if (extraPoints) {
            // Extra-points labels start almost invisible and grow from dt = 0; clearing paused
            // here lets a reused label replay the pop.
            transform.localScale = new Vector2(0.01f, 0.01f); 
            dt = 0f;
            paused = false;
        }

        transform.rotation = Camera.main.transform.rotation;
    }



    float NORMAL_SCALE = 4.75f;
    float SCALE_SPEED = 0.05f;

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Camera.main.transform.rotation;

        if (alpha > 0) {
            if (isLarger) {

                float scale = 0f;
                float sineValue = 0f;
                if (!paused) {
                    // Scale is sin(dt) times NORMAL_SCALE. It peaks at 4.75 near dt = 1.57 and has
                    // eased back to about 4.32 by dt = 2, where growth freezes.
                    sineValue = Mathf.Sin(dt);

                    scale = sineValue * NORMAL_SCALE;
                    transform.localScale = new Vector3(scale, scale, 1);


                    // At 60 fps dt gains 0.05 per frame, so reaching 2 takes about 40 frames;
                    // multiplying by Time.deltaTime * 60 keeps that pace at other frame rates.
                    dt += SCALE_SPEED * Time.deltaTime * 60f;
                    
                }
                else {
                    // Once paused, alpha drops by 0.02 on each Update call, so a fully opaque
                    // label is deactivated after about 50 calls.
                    if (GetComponent<TextMeshProUGUI>().color.a > 0) {
                        GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, GetComponent<TextMeshProUGUI>().color.a - 0.02f);
                        if (GetComponent<TextMeshProUGUI>().color.a <= 0f)
                            gameObject.SetActive(false);
                    }
                }

                if (dt > 2f) {
                    paused = true;
                }
            }
            else {
                // Normal labels lose 0.015 alpha per sixtieth of a second, going from 1 to 0 in
                // roughly 1.1 seconds, while rising 0.02 units over the same step.
                alpha -= 0.015f * Time.deltaTime * 60f;

                if (alpha < 0) {
                    alpha = 0f;
                    gameObject.SetActive(false);
                }

                GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, alpha);
                transform.position += new Vector3(0, 0.02f * Time.deltaTime * 60f, 0);
            }
        }
    }
}
