/*
 * On each enable, writes a score into the attached text: the best daily score during a daily game,
 * otherwise the current run's score.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScreenshotScore : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    private void OnEnable()
    {
        Player player = GameObject.Find("Player").GetComponent<Player>();

        if (GameManager.playingDaily)
        {
            GetComponent<TextMeshProUGUI>().text = player.getHighestScoreDaily().ToString();
        } else
        {
            GetComponent<TextMeshProUGUI>().text = player.getScore().ToString();
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
