using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScreenshotDate : MonoBehaviour {

    // Use this for initialization
    void Start() {
    }

    private void OnEnable() {
        // Written in UTC with no zero padding, so month 3, day 7 shows as "3.7." followed by the
        // year.
        int month = System.DateTime.UtcNow.Month;
        int day = System.DateTime.UtcNow.Day;
        int year = System.DateTime.UtcNow.Year;

        GetComponent<TextMeshProUGUI>().text = month + "." + day + "." + year;
    }
    // Update is called once per frame
    void Update() {

    }
}
