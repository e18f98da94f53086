/*
 * Decides after a death whether to ask the player for a review, then shows either the native
 * review request or a custom dialog. shouldAskForReview requires at least five runs, a score no
 * lower than the best, more than two minutes of play, and either a pending first ask or a deferred
 * ask at least 24 hours old. show_rate_dialog records the ask in PlayerPrefs before launching it.
 * The dialog buttons rewrite the same ask_review, ask_later and time_stamp keys, and Start seeds
 * those keys on first launch.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateGameManager : MonoBehaviour {

    public GameObject rateGameDialog;
    /// <summary>
    /// Chooses the native review request over the custom dialog, and a 0.2 second delay over 1.5;
    /// it starts false.
    /// </summary>
    static bool supportsNativeReviews = false;

    const bool TEST_RATE_DIALOG = false;

    void LaunchRateGameDialog() {

        Debug.Log("Launching Rate Game Dialog");

        if (supportsNativeReviews) {
            Debug.Log("Launching native dialog");
            NativeReviewRequest.RequestReview();
        }
       else {
            Debug.Log("Launching standard dialog");
            rateGameDialog.EnableWithAnimation();
        }
    }

    public void OnRateNowPressed() {
        EventManager.Instance.TriggerEvent(new GameEventType.RateGameChoiceMade("Rate Now"));
        rateGameDialog.DisableWithAnimation();
        SocialManager.StartActivityIndicator();

        // Clearing both flags makes shouldAskForReview return false from now on, since each of its
        // true branches needs one of them above zero.
        PlayerPrefs.SetInt("ask_review", 0);
        PlayerPrefs.SetInt("ask_later", 0);
        Application.OpenURL ("market://details?id=" + Application.identifier);

    }

    public void OnNoThanksPressed() {
        EventManager.Instance.TriggerEvent(new GameEventType.RateGameChoiceMade("No Thanks"));
        rateGameDialog.DisableWithAnimation();

      PlayerPrefs.SetInt("ask_review", 0);
      PlayerPrefs.SetInt("ask_later", 0);
    }

    /// <summary>
    /// Hours since the Unix epoch in UTC, returned as a float; the 24 hour rule compares two of
    /// these values.
    /// </summary>
    public static float DateTimeStamp() {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1);
        return (float)(System.DateTime.UtcNow - epochStart).TotalHours;
    }

    public void OnMaybeLaterPressed() {
        EventManager.Instance.TriggerEvent(new GameEventType.RateGameChoiceMade("Later"));
        rateGameDialog.DisableWithAnimation();

        PlayerPrefs.SetInt("ask_review", 0);
        PlayerPrefs.SetInt("ask_later", 1);
        // Recording the time of the Later choice starts the 24 hour wait that shouldAskForReview
        // checks.
        PlayerPrefs.SetFloat("time_stamp", DateTimeStamp());
    }

    bool shouldAskForReview() {
        int playtime = EncryptedPlayerPrefs.GetInt("playtime", 0);
        // Converted to whole minutes by truncation: a stored 150 gives 2, which fails the > 2
        // test, while 180 gives 3, which passes.
        int playtimeMins = (int)(playtime / 60f);

        int askReview = PlayerPrefs.GetInt("ask_review", 1);
        int askLater = PlayerPrefs.GetInt("ask_later", 0);

        if (AnalyticsManager.NumRunsAllTime < 5) {
            return false;
        }

        Player player = GameObject.Find("Player").GetComponent<Player>();
        
        // Only a run that ties or beats the best score can lead to an ask.
        if (player.getScore() < player.getHighestScore()) {
            return false;
        }

        if (playtimeMins > 2 && askReview > 0) {
            return true;
        }

        // A deferred ask reopens once time_stamp is at least 24 hours old; Start always seeds that
        // key before ask_later can be set.
        if (playtimeMins > 2 && askLater > 0 && (DateTimeStamp() - PlayerPrefs.GetFloat("time_stamp") >= 24)) {
            return true;
        }

        return false;
    }

    void show_rate_dialog() {

        bool firstTime = PlayerPrefs.GetInt("seenRateDialog", 0) == 0;

        // The ask is first recorded as deferred. If the player closes the dialog without choosing,
        // or the native prompt is used, the next ask therefore waits at least 24 hours.
        PlayerPrefs.SetInt("seenRateDialog", 1);
        PlayerPrefs.SetInt("ask_review", 0);
        PlayerPrefs.SetInt("ask_later", 1);
        PlayerPrefs.SetFloat("time_stamp", DateTimeStamp());

        LaunchRateGameDialog();

        bool usedOldDialog = !supportsNativeReviews;
        EventManager.Instance.TriggerEvent(new GameEventType.ReviewDialogTriggeredAttempt(firstTime, usedOldDialog));
    }

    void OnPlayerDied(GameEventType.PlayerDiedEvent e) {
        float delay = 1.5f;
        if (supportsNativeReviews) {
            delay = 0.2f;
        }
        // Skips the ask when the player may still be revived or a static ad is about to show.
        if (!e.possibleRevival && !e.willShowStaticAd) {
            if (shouldAskForReview()) {

                EventManager.Instance.TriggerEvent(new GameEventType.ReviewDialogWillBeAttempted());

                // Invoke looks the method up by its name string, so renaming show_rate_dialog
                // would stop the dialog without a compile error.
                Invoke("show_rate_dialog", delay);
            }
        }
    }

    // Use this for initialization
    void Start() {
        EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);

        // Seeds a first-time ask only when ask_review has never been written, so later launches
        // keep the saved choices.
        if (!PlayerPrefs.HasKey("ask_review")) {
            PlayerPrefs.SetInt("ask_later", 0);
            PlayerPrefs.SetInt("ask_review", 1);
            PlayerPrefs.SetFloat("time_stamp", DateTimeStamp());
      }
    }

    void Update() {
    }
}
