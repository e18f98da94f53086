using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using TMPro;


public class SocialManager : MonoBehaviour
{

    public static GameObject AuthenticationDialog;
    static bool attemptSignIn = true;

    const int NOT_UNLOCKED = 0;
    const int UNLOCKED_ACHIEVEMENT_OFFLINE = 1;
    const int UNLOCKED_ACHIEVEMENT_ONLINE = 2;

    const string Scored50 = "YOUR_ACHIEVEMENT_ID_SCORED_50";
    const string Scored100 = "YOUR_ACHIEVEMENT_ID_SCORED_100";
    const string Scored250 = "YOUR_ACHIEVEMENT_ID_SCORED_250";
    const string Scored500 = "YOUR_ACHIEVEMENT_ID_SCORED_500";
    const string Scored750 = "YOUR_ACHIEVEMENT_ID_SCORED_750";
    const string Scored1000 = "YOUR_ACHIEVEMENT_ID_SCORED_1000";
    const string Scored1500 = "YOUR_ACHIEVEMENT_ID_SCORED_1500";
    const string Scored2000 = "YOUR_ACHIEVEMENT_ID_SCORED_2000";
    const string Scored2500 = "YOUR_ACHIEVEMENT_ID_SCORED_2500";
    const string Scored3000 = "YOUR_ACHIEVEMENT_ID_SCORED_3000";
    const string Scored4000 = "YOUR_ACHIEVEMENT_ID_SCORED_4000";
    const string Scored5000 = "YOUR_ACHIEVEMENT_ID_SCORED_5000";
    const string Scored10000 = "YOUR_ACHIEVEMENT_ID_SCORED_10000";
    const string Distance60 = "YOUR_ACHIEVEMENT_ID_DISTANCE_60";
    const string Distance70 = "YOUR_ACHIEVEMENT_ID_DISTANCE_70";
    const string Distance80 = "YOUR_ACHIEVEMENT_ID_DISTANCE_80";
    const string Distance90 = "YOUR_ACHIEVEMENT_ID_DISTANCE_90";
    const string Distance100 = "YOUR_ACHIEVEMENT_ID_DISTANCE_100";
    const string Mult10 = "YOUR_ACHIEVEMENT_ID_MULTIPLIER_10X";
    const string Mult20 = "YOUR_ACHIEVEMENT_ID_MULTIPLIER_20X";
    const string Mult30 = "YOUR_ACHIEVEMENT_ID_MULTIPLIER_30X";
    const string Mult40 = "YOUR_ACHIEVEMENT_ID_MULTIPLIER_40X";
    const string Mult50 = "YOUR_ACHIEVEMENT_ID_MULTIPLIER_50X";
    const string Phase5 = "YOUR_ACHIEVEMENT_ID_LEVEL_5";
    const string Phase10 = "YOUR_ACHIEVEMENT_ID_LEVEL_10";
    const string Phase15 = "YOUR_ACHIEVEMENT_ID_LEVEL_15";
    const string Phase20 = "YOUR_ACHIEVEMENT_ID_LEVEL_20";
    public const string SuperJump = "YOUR_ACHIEVEMENT_ID_SUPER_JUMP";
    const string EarnedBronzeStar = "YOUR_ACHIEVEMENT_ID_EARNED_BRONZE_STAR";
    const string EarnedSilverStar = "YOUR_ACHIEVEMENT_ID_EARNED_SILVER_STAR";
    const string EarnedGoldStar = "YOUR_ACHIEVEMENT_ID_EARNED_GOLD_STAR";
    const string Earned10Stars = "YOUR_ACHIEVEMENT_ID_EARNED_10_STARS";
    const string Earned25Stars = "YOUR_ACHIEVEMENT_ID_EARNED_25_STARS";
    const string Earned50Stars = "YOUR_ACHIEVEMENT_ID_EARNED_50_STARS";
    const string LEADERBOARD_HIGHSCORES = "YOUR_LEADERBOARD_ID_HIGH_SCORES";
    const string LEADERBORD_LEAP = "YOUR_LEADERBOARD_ID_TEAM_LEAPS";
    private int NeedAchievementSync = 1;
    public static bool newAchievement = false;
    int lastScore;
    static bool attemptedAuthentication = false;

    private Player player;

    public static void StartActivityIndicator()
    {
        Handheld.StartActivityIndicator();
    }

    public static void StopActivityIndicator()
    {
        Handheld.StopActivityIndicator();
    }

    private void DebugLogAchievements()
    {
        int unlockedAchievements = PlayerPrefs.GetInt("numUnlocked", 0);
        Debug.Log("Unlocked Achievements = " + unlockedAchievements);
        Debug.Log("Scored50 = " + PlayerPrefs.GetInt(Scored50, 0));
        Debug.Log("Scored100 = " + PlayerPrefs.GetInt(Scored100, 0));
        Debug.Log("Scored250 = " + PlayerPrefs.GetInt(Scored250, 0));
        Debug.Log("Scored500 = " + PlayerPrefs.GetInt(Scored500, 0));
        Debug.Log("Scored1000 = " + PlayerPrefs.GetInt(Scored1000, 0));
        Debug.Log("Scored1500 = " + PlayerPrefs.GetInt(Scored1500, 0));
        Debug.Log("Scored2000 = " + PlayerPrefs.GetInt(Scored2000, 0));
        Debug.Log("Scored2500 = " + PlayerPrefs.GetInt(Scored2500, 0));
        Debug.Log("Scored3000 = " + PlayerPrefs.GetInt(Scored3000, 0));
        Debug.Log("Scored4000 = " + PlayerPrefs.GetInt(Scored4000, 0));
        Debug.Log("Scored5000 = " + PlayerPrefs.GetInt(Scored5000, 0));
        Debug.Log("Distance60 = " + PlayerPrefs.GetInt(Distance60, 0));
        Debug.Log("Distance70 = " + PlayerPrefs.GetInt(Distance70, 0));
    }

	void OnApplicationFocus(bool hasFocus){
		#if !UNITY_IOS
		Debug.Log("On application focus, hasFocus = " + hasFocus);
		Debug.Log("tappedGPGS = " + tappedGPGS);
		#endif
	}

	void OnApplicationPause(bool pauseStatus){
	}

	void OnApplicationQuit(){
	}

    static void AuthenticatePlayer()
    {
		#if !UNITY_IOS
        if (initGPGS) {
            Social.localUser.Authenticate((bool success) =>
            {
                SocialManager socialManager = FindObjectOfType<SocialManager>();
                if (socialManager)
                {
                    socialManager.ProcessAuthentication(success);
                }
            });
        } else {
            Debug.LogError("NOT INITIALIZED GPGS. CANNOT AUTHENTICATE");
        }
		#endif

    }



    public static bool tappedGPGS = false;

    static bool initGPGS = false;
    static bool hasBeenAuthenticatedThisSession = false;
    // Use this for initialization
    void Start()
    {

        player = GameObject.Find("Player").GetComponent<Player>();

		if (!AuthenticationDialog) {

			GameObject.Find ("NotAuthText").GetComponent<TextMeshProUGUI> ().text = LocalizationManager.ErrorGooglePlay;
			AuthenticationDialog = GameObject.Find ("NotAuthenticated");
			AuthenticationDialog.SetActive (false);
        }

        newAchievement = false;
        attemptSignIn = true;
        if (PlayerPrefs.GetInt("attempt-sign-in", 1) == 0)
        {
            attemptSignIn = false;
        }

		#if !UNITY_IOS
        if (!initGPGS) {
            var config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.InitializeInstance(config);

            PlayGamesPlatform.Activate();
            Debug.Log("@@@ initializing Google Play Gamse");
            initGPGS = true;
        }
		#endif
		#if !UNITY_IOS
        NeedAchievementSync = PlayerPrefs.GetInt("needs_achievement_sync", 1);

        if (!attemptedAuthentication && attemptSignIn) {
            attemptedAuthentication = true;
            AuthenticatePlayer();
        }

		#endif

        // singup for event listeners
        EventManager.Instance.AddListener<GameEventType.ScoreIncreasedEvent>(OnScoreIncreased);
        EventManager.Instance.AddListener<GameEventType.NewAchievementEarned>(OnNewAchievementEarned);
        EventManager.Instance.AddListener<GameEventType.CompletedLoopEvent>(OnCompletedLoop);
        EventManager.Instance.AddListener<GameEventType.NewLevelReached>(OnNewPhase);
        EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);
    }



    public void NotAuthenticatedDialogDismiss()
    {
        AuthenticationDialog.DisableWithAnimation();
    }

    private static void OnHighScoreReported(bool success)
    {
        if (success)
        {
            EncryptedPlayerPrefs.SetInt("leaderboard_score_needs_sync", 0);
        }
        Debug.Log(success ? "Reported score successfully" : "Failed to report score");
    }

    private static void OnHighestLeapReported(bool success)
    {
        if (success)
        {
            EncryptedPlayerPrefs.SetInt("leaderboard_dist_needs_sync", 0);
        }
        Debug.Log(success ? "Reported score successfully" : "Failed to report score");
    }

    private void syncAchievements()
    {


        checkForSync(Scored50);
        checkForSync(Scored100);
        checkForSync(Scored250);
        checkForSync(Scored500);
        checkForSync(Scored750);
        checkForSync(Scored1000);
        checkForSync(Scored1500);
        checkForSync(Scored2000);
        checkForSync(Scored2500);
        checkForSync(Scored3000);
        checkForSync(Scored4000);
        checkForSync(Scored5000);
        checkForSync(Scored10000);
        checkForSync(Distance60);
        checkForSync(Distance70);
        checkForSync(Distance80);
        checkForSync(Distance90);
        checkForSync(Distance100);
        checkForSync(Mult10);
        checkForSync(Mult20);
        checkForSync(Mult30);
        checkForSync(Mult40);
        checkForSync(Mult50);
        checkForSync(Phase5);
        checkForSync(Phase10);
        checkForSync(Phase15);
        checkForSync(Phase20);
        checkForSync(SuperJump);
        checkForSync(EarnedBronzeStar);
        checkForSync(EarnedSilverStar);
        checkForSync(EarnedGoldStar);
        checkForSync(Earned10Stars);
        checkForSync(Earned25Stars);
        checkForSync(Earned50Stars);
    }


    private void checkForSync(string name)
    {
    #if !UNITY_IOS
        if (PlayerPrefs.GetInt(name, 0)>0)
        {
            Social.ReportProgress(name, 100.0, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt(name, 2);
                }
            });
        }
    #endif
    }

    /// <summary>
    /// Enables or disables signing in.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public static void enableSignIn(bool enable)
    {
        attemptSignIn = enable;
        if (attemptSignIn)
        {
            PlayerPrefs.SetInt("attempt-sign-in", 1);
        }
        else
        {
            PlayerPrefs.SetInt("attempt-sign-in", 0);
        }
    }


    private void ProcessAuthentication(bool success)
    {
        if (!AuthenticationDialog) {
            AuthenticationDialog = GameObject.Find("NotAuthenticated");
        }
		
        EventManager.Instance.TriggerEvent(new GameEventType.PlayerTriggeredSignInAttempt(true));

		#if !UNITY_IOS

        if (!success) {
            PlayFabManager.Instance.LoginWithDeviceID();
        }

        if (success || Social.localUser.authenticated) {

            //time to login to playfab
            PlayFabManager.Instance.LoginWithGooglePlay();

            tappedGPGS = false;//the user has successfully singed in
            enableSignIn(true);
            hasBeenAuthenticatedThisSession = true;

            if (NeedAchievementSync > NOT_UNLOCKED) {
                Social.LoadAchievements(ProcessLoadedAchievements);
            }

            syncAchievements();
        } else {
            enableSignIn(false);

            if (tappedGPGS == true)
            {

                GameObject SettingsMenu = GameObject.Find("SettingsMenu");
                GameObject GameOverMenu = GameObject.Find("GameOverMenu");

                if ((SettingsMenu) && (SettingsMenu.activeInHierarchy) || ((GameOverMenu) && (GameOverMenu.activeInHierarchy)))
                {
                    if (AuthenticationDialog)
                    {
                        AuthenticationDialog.EnableWithAnimation(true);
                    }
                }
                tappedGPGS = false;
            }
        }

		
		#endif
    }

    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        int numUnlocked = 0;
        Debug.Log("@@@ ProcessLoadedAchievements");
        if (achievements.Length == 0)
        {
            Debug.Log("Error: no achievements found");
        }
        else if (achievements.Length > NOT_UNLOCKED) {
            NeedAchievementSync = NOT_UNLOCKED;
            PlayerPrefs.SetInt("needs_achievement_sync", NOT_UNLOCKED);
            Debug.Log("Got " + achievements.Length + " achievements");
            foreach (IAchievement achievement in achievements)
            {
                Debug.Log(achievement.id + " = " + achievement.percentCompleted);
                if (achievement.percentCompleted >= 100.0f)
                {
                    numUnlocked++;
                        PlayerPrefs.SetInt(achievement.id, UNLOCKED_ACHIEVEMENT_ONLINE);
                }
            }
            PlayerPrefs.SetInt("numUnlocked", numUnlocked);
            Debug.Log("num unlocked online = " + numUnlocked);

            GameObject MainMenuSceen = GameObject.Find("MainMenu");
            if (MainMenuSceen)
            {
                MainMenuSceen.GetComponent<MainMenuLogic>().updateAchievementStat();

            }
        }
    }

    public static void showLeaderboards()
    {
        EventManager.Instance.TriggerEvent(new GameEventType.LeaderboardsOrAchievementsTapped("Leaderboards"));
		#if !UNITY_IOS
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (AuthenticationDialog)
            {
                AuthenticationDialog.EnableWithAnimation(false);
            }
        }
        else
        {
            tappedGPGS = true;
            EventManager.Instance.TriggerEvent(new GameEventType.PlayerTriggeredSignInAttempt(false));
            // the user has tapped the GPGS button. If they haven't signed in successfully, process as an error and display an error message.
            AuthenticatePlayer();//if not signed in, play games will attempt to auto sign in
        }
		#endif

    }

    public static void showAchievements()
    {

        EventManager.Instance.TriggerEvent(new GameEventType.LeaderboardsOrAchievementsTapped("Achievements"));

		#if !UNITY_IOS

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (AuthenticationDialog)
            {
                AuthenticationDialog.EnableWithAnimation(false);
            }
        }
        else
        {
            tappedGPGS = true;
            EventManager.Instance.TriggerEvent(new GameEventType.PlayerTriggeredSignInAttempt(false));
            AuthenticatePlayer();
            
        }
		#endif
    }

    public static void CheckForDistanceAchievement(float distance)
    {
        if (distance >= 60.0f)
        {
            checkForAchievement(Distance60);
        }
        if (distance >= 70.0f)
        {
            checkForAchievement(Distance70);
        }
        if (distance >= 80.0f)
        {
            checkForAchievement(Distance80);
        }
        if (distance >= 90.0f)
        {
            checkForAchievement(Distance90);
        }
        if (distance >= 100.0f)
        {
            checkForAchievement(Distance100);
        }
    }

    public static void saveAchievement(string name)
    {


        int numUnlocked = PlayerPrefs.GetInt("numUnlocked", 0);
        PlayerPrefs.SetInt("numUnlocked", numUnlocked + 1);
        PlayerPrefs.SetInt(name, 1);
        EventManager.Instance.TriggerEvent(new GameEventType.NewAchievementEarned(name));

		#if !UNITY_IOS
        Social.ReportProgress(name, 100.0, (bool success) =>
        {
            if (success)
            {
                PlayerPrefs.SetInt(name, UNLOCKED_ACHIEVEMENT_ONLINE);
            }
            else
            {
            }
        });
		#endif
    }

    public static void OnNewAchievementEarned(GameEventType.NewAchievementEarned e)
    {
        newAchievement = true;
    }

    public static void reportScore(int score)
    {

        EncryptedPlayerPrefs.SetInt("leaderboard_score_needs_sync", 1);
		#if !UNITY_IOS
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, LEADERBOARD_HIGHSCORES, OnHighScoreReported);
        }
        else
        {
            return;
        }
		#endif
    }

    public static void reportHighestLeap(int distance)
    {
        EncryptedPlayerPrefs.SetInt("leaderboard_dist_needs_sync", 1);
		#if !UNITY_IOS
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(distance, LEADERBORD_LEAP, OnHighestLeapReported);
        }
        else
        {
            return;
        }
		#endif
    }

    public static void checkForAchievement(string name)
    {

        if (PlayerPrefs.GetInt(name, 0) > 0)
        {
            return;
        }
        saveAchievement(name);
    }



    private void OnPlayerDied(GameEventType.PlayerDiedEvent e)
    {
        int numStars = player.getNumStarsEarned();

        if (player.earnedStarThisRound() && player.getHighestScoreDaily() >= Player.BRONZE_SCORE)
        {
            checkForAchievement(EarnedBronzeStar);
        }
        if (player.earnedStarThisRound() && player.getHighestScoreDaily() >= Player.SILVER_SCORE)
        {
            checkForAchievement(EarnedSilverStar);
        }
        if (player.earnedStarThisRound() && player.getHighestScoreDaily() >= Player.GOLD_SCORE)
        {
            checkForAchievement(EarnedGoldStar);
        }
        if (numStars >= 10)
        {
            checkForAchievement(Earned10Stars);
        }
        if (numStars >= 25)
        {
            checkForAchievement(Earned25Stars);
        }
        if (numStars >= 50)
        {
            checkForAchievement(Earned50Stars);
        }

    }

    private void OnNewPhase(GameEventType.NewLevelReached e)
    {
        if (!GameManager.playingDaily)
        {

            if (e.levelNumber == 5)
            {
                checkForAchievement(Phase5);
            }
            else if (e.levelNumber == 10)
            {
                checkForAchievement(Phase10);
            }
            else if (e.levelNumber == 15)
            {
                checkForAchievement(Phase15);
            }
            else if (e.levelNumber == 20)
            {
                checkForAchievement(Phase20);
            }
        }
    }



    private void OnCompletedLoop(GameEventType.CompletedLoopEvent e)
    {
        if (!GameManager.playingDaily)
        {

            if (e.scoreMultiplier == 10)
            {
                checkForAchievement(Mult10);
            }
            else if (e.scoreMultiplier == 20)
            {
                checkForAchievement(Mult20);
            }
            else if (e.scoreMultiplier == 30)
            {
                checkForAchievement(Mult30);
            }
            else if (e.scoreMultiplier == 40)
            {
                checkForAchievement(Mult40);
            }
            else if (e.scoreMultiplier == 50)
            {
                checkForAchievement(Mult50);
            }
        }
    }

    private void OnScoreIncreased(GameEventType.ScoreIncreasedEvent e)
    {
        if (!GameManager.playingDaily)
        {

            if (lastScore < 50 && player.getScore() >= 50)
            {
                checkForAchievement(Scored50);
            }
            if (lastScore < 100 && player.getScore() >= 100)
            {
                checkForAchievement(Scored100);
            }
            if (lastScore < 250 && player.getScore() >= 250)
            {
                checkForAchievement(Scored250);
            }
            if (lastScore < 500 && player.getScore() >= 500)
            {
                checkForAchievement(Scored500);
            }
            if (lastScore < 750 && player.getScore() >= 750)
            {
                checkForAchievement(Scored750);
            }
            if (lastScore < 1000 && player.getScore() >= 1000)
            {
                checkForAchievement(Scored1000);
            }
            if (lastScore < 1500 && player.getScore() >= 1500)
            {
                checkForAchievement(Scored1500);
            }
            if (lastScore < 2000 && player.getScore() >= 2000)
            {
                checkForAchievement(Scored2000);
            }
            if (lastScore < 2500 && player.getScore() >= 2500)
            {
                checkForAchievement(Scored2500);
            }
            if (lastScore < 3000 && player.getScore() >= 3000)
            {
                checkForAchievement(Scored3000);
            }
            if (lastScore < 4000 && player.getScore() >= 4000)
            {
                checkForAchievement(Scored4000);
            }
            if (lastScore < 5000 && player.getScore() >= 5000)
            {
                checkForAchievement(Scored5000);
            }
            if (lastScore < 10000 && player.getScore() >= 10000)
            {
                checkForAchievement(Scored10000);
            }
            lastScore = player.getScore();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
