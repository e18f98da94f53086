/*
 * Arranges the star graphics for a share screenshot according to the medal earned in the current
 * tournament, and recalculates them on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotStar : MonoBehaviour {

    public GameObject oneStar, twoStars, threeStars;
    public GameObject aboveStar, belowStar;

    // Use this for initialization
    void Start() {

    }

    /// <summary>
    /// Refreshed on every enable: only the star set of this tournament's medal stays active.
    /// </summary>
    private void OnEnable() {
        Player player = GameObject.Find("Player").GetComponent<Player>();

        Player.MedalType medal = player.medalAchievedThisTournament();
        // All three sets are switched off first, so a set left on by an earlier enable does not
        // linger beside the new one.
        oneStar.SetActive(false);
        twoStars.SetActive(false);
        threeStars.SetActive(false);

        // The two extra stars are parked at y = 100 first; only the no-medal branch moves them, to
        // y = 0 and y = 175.
        if(aboveStar && belowStar) {
            aboveStar.transform.position = new Vector3(0, 100, 0);
            belowStar.transform.position = new Vector3(0, 100, 0);
        }

        if (medal == Player.MedalType.BRONZE) {
            oneStar.SetActive(true);
            oneStar.transform.position = new Vector3(0, 100, 0);
        }
        else if (medal == Player.MedalType.SILVER) {
            twoStars.SetActive(true);
            twoStars.transform.position = new Vector3(0, 100, 0);
        }
        else if (medal == Player.MedalType.GOLD) {
            threeStars.SetActive(true);
            threeStars.transform.position = new Vector3(0, 100, 0);
        } else {
            aboveStar.transform.position = new Vector3(0, 0, 0);
            belowStar.transform.position = new Vector3(0, 175, 0);
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
