/*
 * Drives the settings panel, which starts hidden and opens through OnSettingsButtonPressed. It
 * closes through the exit button or the back button, and both raise a settings-closed event that
 * also hides the sign-in notice. On opening, it refreshes the version text and the sound and music
 * icons from saved preferences, and asks a Java class to show an interstitial. Start sizes the
 * panel to the screen's aspect ratio. Sign-in progress events enable or grey out the leaderboard
 * and achievement buttons, and the other buttons hand off to Purchaser or open external pages.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsMenuLogic : MonoBehaviour {

    // Use this for initialization
    void Start() {
        // Uses the Android variants of the leaderboard and achievement icons.
        leaderboardImage.sprite = GenericSingleton<SpriteManager>.Instance.leaderboardIcon_android;
        achievementImage.sprite = GenericSingleton<SpriteManager>.Instance.achievementIcon_android;

        EventManager.Instance.AddListener<GameEventType.BackButtonPressed>(OnBackButtonPressed);

        float aspect = (float)Screen.width / Screen.height;
        
        // The aspect is clamped to the 0.55–0.75 band that is passed to convertToRange below, with
        // 230 and 150 as the target ends.
        if (aspect > 0.75f) {
            aspect = 0.75f;
        } else if (aspect < 0.55f) {
            aspect = 0.55f;
        }

        Debug.Log("aspect ratio = " + aspect);
        RectTransform rectTrans = panelDialog.GetComponent<RectTransform>();
        float val = ExtensionMethods.convertToRange(aspect, 0.55f, 0.75f, 230f, 150f);

        Debug.Log("offset height = " + val);
        // The same inset is applied to the bottom edge and, negated, to the top edge, shrinking
        // the panel evenly; anchoredPosition is then reset to keep it centred.
        rectTrans.offsetMin = new Vector2(rectTrans.offsetMin.x, val);
        rectTrans.offsetMax = new Vector2(rectTrans.offsetMax.x, -val);
        rectTrans.anchoredPosition = new Vector2(0f, 0f);
    }

    void OnBackButtonPressed(GameEventType.BackButtonPressed e) {
        // Start registers this handler and nothing here removes it, so this check stops a back
        // press from closing a menu that is not open.
        if (gameObject.activeInHierarchy) {
            EventManager.Instance.TriggerEvent(new GameEventType.SettingsMenuClosed());
            gameObject.DisableWithAnimation();
        }
    }

    /// <summary>
    /// Listeners are added before the panel deactivates itself, so close and sign-in events still
    /// reach it while hidden; Start, by contrast, runs only when the panel is first enabled.
    /// </summary>
    private void Awake() {
        EventManager.Instance.AddListener<GameEventType.SettingsMenuClosed>(OnSettingsMenuClosed);
        EventManager.Instance.AddListener<GameEventType.PlayerTriggeredSignInAttempt>(OnPlayerAttemptSignIn);

        

        gameObject.SetActive(false);
    }

    public void OnZalmevelPressed() {
        EventManager.Instance.TriggerEvent(new GameEventType.MoreGamesTapped());
        NoodleNewsClient.ShowMoreGames();
    }

    void OnSettingsMenuClosed(GameEventType.SettingsMenuClosed e) {
        // The sign-in notice closes together with the menu, but only if it is currently showing.
        if (NotAuthDialog.activeInHierarchy) {
            NotAuthDialog.DisableWithAnimation();
        }
    }

    public void OnSettingsButtonPressed() {

        gameObject.EnableWithAnimation();

        VersionText.text = LocalizationManager.Version + " " + Application.version;

        // Both settings count as on when they have never been saved.
        bool soundStatus = PlayerPrefsExt.GetBool("sound", true);
        bool musicStatus = PlayerPrefsExt.GetBool("music", true);

        // GameObject.Find returns only active objects, so these icons must be active when this
        // runs.
        if (soundStatus)
            GameObject.Find("SoundIcon").GetComponent<Image>().sprite = GenericSingleton<SpriteManager>.Instance.SoundIconOn;
        else
            GameObject.Find("SoundIcon").GetComponent<Image>().sprite = GenericSingleton<SpriteManager>.Instance.SoundIconOff;

        if (musicStatus)
            GameObject.Find("MusicIcon").GetComponent<Image>().sprite = GenericSingleton<SpriteManager>.Instance.MusicIconOn;
        else
            GameObject.Find("MusicIcon").GetComponent<Image>().sprite = GenericSingleton<SpriteManager>.Instance.MusicIconOff;

        // AndroidJavaClass needs the Android player; a new instance is created each time the menu
        // opens, and a placement name is passed to the static call.
        AndroidJavaClass javaClass = new AndroidJavaClass("com.crazy.craft.Ads");
        javaClass.CallStatic("showInterstitial", "interSettings");

    }

    public void OnRestorePurchasesPressed() {
        Purchaser.Restore();
    }

    public void OnNoAdsPressed() {
        Purchaser.RemoveAds();
    }

    public void OnRatePressed() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.leapon");
    }

    public void OnFacebookPressed() {
        // The social and website buttons start the activity indicator before leaving the app; the
        // rate button does not.
        SocialManager.StartActivityIndicator();
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

    public void OnTwitterPressed() {
        SocialManager.StartActivityIndicator();
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    public void OnWebsitePressed() {
        SocialManager.StartActivityIndicator();
        Application.OpenURL("http://www.studio.example");
    }

    public void OnExitPressed() {
        EventManager.Instance.TriggerEvent(new GameEventType.SettingsMenuClosed());
        gameObject.DisableWithAnimation();
    }

    public GameObject panelDialog;
    public TextMeshProUGUI VersionText;

    public GameObject NotAuthDialog;

    public Image leaderboardImage;
    public Image achievementImage;

    public Button leaderboardButton;
    public Button achievementButton;

    public GameObject loadingIcons;

    public void OnPlayerAttemptSignIn(GameEventType.PlayerTriggeredSignInAttempt e) {

        // While sign-in is still processing, both buttons are disabled, their icons are drawn at
        // half alpha and the loading icons are shown; once it finishes, all of these are reversed.
        if(e.signInFinishedProcessing) {
            leaderboardButton.interactable = true;
            achievementButton.interactable = true;

            leaderboardImage.color = new Color(1, 1, 1, 1);
            achievementImage.color = new Color(1, 1, 1, 1);
            loadingIcons.SetActive(false);
        }
        else {
            leaderboardButton.interactable = false;
            achievementButton.interactable = false;

            leaderboardImage.color = new Color(1, 1, 1, 0.5f);
            achievementImage.color = new Color(1, 1, 1, 0.5f);

            loadingIcons.SetActive(true);
        }
    }


    // Update is called once per frame
    void Update() {

    }
}
