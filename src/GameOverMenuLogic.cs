using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using TMPro;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.SceneManagement;

#if UNITY_ANDROID
using GooglePlayGames;
#endif

public class GameOverMenuLogic : MonoBehaviour {

	public GameObject loadingScreenshotIcon;
	public GameObject shareButton;

	public TextMeshProUGUI highDistanceText;
	public TextMeshProUGUI multiplierText;
	public TextMeshProUGUI nextChallengeText;

	public Image NoAdsImage;



	public GameObject newModeUnlocked;

	public GameObject PlayFabError;

	public GameObject NewAchievementButton;
	public GameObject panel;
	private float restartAlpha;
	private float rewardDialogTime = 2.5f;
	private float challengeDelay = 1;
	public Image nextChallengeMedalIcon;
	public Image highScoreStatMedalIcon;
	public GameObject UnlockedDaily;

	public Image star1;
	public Image star2;
	public Image star3;

	public TextMeshProUGUI GameOverScore;
	public TextMeshProUGUI GameOverHighestScore;
	public GameObject HighScoreStat;
	public GameObject HighLeapStat;
	public GameObject AchievementStat;
	public GameObject MultiplierStat;
	public GameObject NextChallengeStat;
	public RectTransform rewardMedalDialog;
	public CanvasGroup rewardCanvasGroup;
	public GameObject buttons;
	public GameObject restartButton;
	public GameObject buttonImage;
	private float GameOverPanelYScale = 1;
	public Image GameOverPanelBG;
	private bool shrinkNextChallenge = false;
	private static List<GameObject>list = new List<GameObject>(4);
	public GameObject NoAdsButton;
	public GameObject StatsPanel;
	private bool pauseInput = false;
	private int numStats = 0;
	private float timeBeforeFadeIn = 1;
	private float highScoreNormalScale = 1;
	private float highAlpha = 0;
	private GameEventType.PlayerDiedEvent deathEvent;
	public GameObject quitImage;
	public Player player;

	// Use this for initialization
	void Start () {
		if(Application.systemLanguage != SystemLanguage.ChineseSimplified) {
			NoAdsImage.sprite = SpriteManager.Instance.NoAdsUniversal;
		}	
	}

	public void OnQuit() {
		EventManager.Instance.TriggerEvent(new GameEventType.QuitGame());
	}

	void OnDestroy() {
	}

	void Awake () {
		EventManager.Instance.AddListener<GameEventType.BackButtonPressed>(OnBackButtonPressed);
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);

		//sharing
		EventManager.Instance.AddListener<GameEventType.ReviewDialogWillBeAttempted>(OnReviewDialogWillBeAttempted);
		EventManager.Instance.AddListener<GameEventType.ReviewDialogTriggeredAttempt>(OnReviewDialogTriggeredAttempt);
		EventManager.Instance.AddListener<GameEventType.RateGameChoiceMade>(OnRateGameChoiceMade);

		EventManager.Instance.AddListener<GameEventType.ShareButtonTapped>(OnShareButtonTapped);
		EventManager.Instance.AddListener<GameEventType.ScreenshotTaken>(OnScreenshotTaken);

		this.gameObject.SetActive(false);
	}

	private void loadShareScreenshotOnHighScore() {
		shareButton.SetActive(false);
		loadingScreenshotIcon.SetActive(true);
		GameObject.Find("Main").GetComponent<SharingManager>().OnShareButtonTapped();
	}

	void OnScreenshotTaken(GameEventType.ScreenshotTaken e) {
		loadingScreenshotIcon.SetActive(false);
	}

	void OnShareButtonTapped(GameEventType.ShareButtonTapped e) {
		shareButton.SetActive(false);
		loadingScreenshotIcon.SetActive(true);
	}

	// Control screens

	void resume_input() {
		pauseInput = false;
	}

	public void OnReviewDialogWillBeAttempted (GameEventType.ReviewDialogWillBeAttempted e) {
		pauseInput = true;
	}

	public void OnReviewDialogTriggeredAttempt(GameEventType.ReviewDialogTriggeredAttempt e) {
		if(!e.viewGuaranteed) {
			if(!e.wasFirstTime) {
				pauseInput = false;	
			} else {
				Invoke("resume_input", 0.75f);	
			}
		}
	}

	public void OnRateGameChoiceMade(GameEventType.RateGameChoiceMade e) {
		pauseInput = false;
	}

	// Main buttons
	public void OnQuitPressed() {
		if(pauseInput == true) {
			return;
		}
		if(this.gameObject.activeInHierarchy) {
			if(this.gameObject.GetComponent<CanvasGroup>().alpha >= 0.5f) {
				EventManager.Instance.TriggerEvent(new GameEventType.QuitGame());
			}
		}
	}

	void OnBackButtonPressed(GameEventType.BackButtonPressed e) {
		OnQuitPressed();
	}

	private void calculateStatsForDaily() {
		numStats = 0;
		list.Clear();
		HighScoreStat.SetActive(false);
		HighLeapStat.SetActive(false);
		AchievementStat.SetActive(false);
		MultiplierStat.SetActive(false);
		NextChallengeStat.SetActive(false);

		if(player.achievedHighScoreDaily()) {
			HighScoreStat.SetActive(true);
			list.Add(HighScoreStat);
			highScoreStatMedalIcon.gameObject.SetActive(false);
		}
		if(SocialManager.newAchievement) {
			AchievementStat.SetActive(true);
			list.Add(AchievementStat);
		}
		numStats = list.Count;

		if(numStats == 0) {
			int pointsToNextMedal = Player.BRONZE_SCORE;
			Player.MedalType medal = player.medalAchievedThisTournament();
			if(medal != Player.MedalType.GOLD) {
				if(medal == Player.MedalType.BRONZE) {
					pointsToNextMedal = Player.SILVER_SCORE;
				} else if(medal == Player.MedalType.SILVER) {
					pointsToNextMedal = Player.GOLD_SCORE;
				}
				nextChallengeText.text = LocalizationManager.Score + " " + pointsToNextMedal + " " + LocalizationManager.ToEarnNextStar;
				NextChallengeStat.SetActive(true);
				list.Add(NextChallengeStat);
				numStats = 1;
			} else {
				// Do nothing
			}
		}
		if(numStats > 0) {
			StatsPanel.SetActive(true);
			RectTransform rect = StatsPanel.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(0, 100 + 75*(numStats-1));
			float y = -25f;
			foreach(GameObject stat in list) {
				stat.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
				y -= 75;
			}
		} else {
			StatsPanel.SetActive(false);
		}

		float aspectRatio = (float)(Screen.width)/Screen.height;
		GameOverPanelYScale = 1.0f;
		float restartLevel = 120;
		if(aspectRatio > 0.7f) {
			GameOverPanelYScale = 0.8f;
			panel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			RectTransform panelRect = panel.GetComponent<RectTransform>();
			panelRect.offsetMin = new Vector2(0, -100f);
			panelRect.offsetMax = new Vector2(0, 100f);
			StatsPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-125);
			restartLevel = 80;
		}

		float panelPositionOffset = -40;
		float restartMultiplierPerStat = 50;
		panel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, panelPositionOffset*(4-numStats), 0);
		restartButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, restartLevel + restartMultiplierPerStat*(4-numStats)*1.25f, 0);
		if(GameManager.getAspectRatio() < 0.5f) {
			panel.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 100);
			restartButton.GetComponentInParent<RectTransform>().anchoredPosition += new Vector2(0,175);
		}
	}

	private void calculateStats() {
		numStats = 0;
		list.Clear();
		NextChallengeStat.SetActive(false);
		HighScoreStat.SetActive(false);
		HighLeapStat.SetActive(false);
		AchievementStat.SetActive(false);
		MultiplierStat.SetActive(false);

		if(player.achievedHighScore()) {
			HighScoreStat.SetActive(true);
			list.Add(HighScoreStat);
		}
		if(player.achievedHighestLeap()) {
			HighLeapStat.SetActive(true);
			highDistanceText.text = player.getHighestDistanceAllTime().ToString();
			list.Add(HighLeapStat);
		}
		if(player.achievedHighestMultiplier()) {
			MultiplierStat.SetActive(true);
			multiplierText.text = "x" + player.getHighestMultiplierAllTime();
			list.Add(MultiplierStat);
		}
		if(SocialManager.newAchievement) {
			AchievementStat.SetActive(true);
			list.Add(AchievementStat);
		}

			numStats = list.Count;
		if(numStats > 0) {
			StatsPanel.SetActive(true);
			RectTransform rect = StatsPanel.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(0, 100 + 75*(numStats-1));
			float y = -25f;
			foreach(GameObject stat in list) {
				stat.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
				y -= 75;
			}
		} else {
			StatsPanel.SetActive(false);
		}

		float aspectRatio = (float)(Screen.width)/Screen.height;
		GameOverPanelYScale = 1.0f;
		float restartLevel = 120;
		if(aspectRatio > 0.7f) {
			GameOverPanelYScale = 0.8f;
			panel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			RectTransform panelRect = panel.GetComponent<RectTransform>();
			panelRect.offsetMin = new Vector2(0, -100f);
			panelRect.offsetMax = new Vector2(0, 100f);
			StatsPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-125);
			restartLevel = 80;
		}

		float panelPositionOffset = -40;
		float restartMultiplierPerStat = 50;
		panel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, panelPositionOffset*(4-numStats), 0);
		restartButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, restartLevel + restartMultiplierPerStat*(4-numStats)*1.25f, 0);
		if(GameManager.getAspectRatio() < 0.5f) {
			panel.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 100);
			restartButton.GetComponentInParent<RectTransform>().anchoredPosition += new Vector2(0,175);
		}

		if(player.dailyUnlockedThisRound) {
			UnlockedDaily.EnableWithAnimation();
			quitImage.AddComponent<AnimatedScaleButton>().scaleAmmount = 0.175f;
		}
	}

	private bool AutoLoadScreenshot() {
		return false;
	}

	private void InitializeGameOverMenu() {
		highScoreNormalScale = 1.0f;
		this.gameObject.SetActive(true);
		this.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
		panel.transform.localScale = new Vector3(1f, 0f, 1f);
		StatsPanel.transform.localScale = new Vector3(1f, 0f, 1f);

		timeBeforeFadeIn = 0.5f;
		if(deathEvent.choseSkull) {
			if(deathEvent.willShowStaticAd) {
				timeBeforeFadeIn = 1.5f;
			} else {
				timeBeforeFadeIn = 0;
			}
		}
		timeBeforeFadeIn += AdManager.GameOverMenuDelaySeconds;
		if(timeBeforeFadeIn <= 0) {
			EventManager.Instance.TriggerEvent(new GameEventType.GameOverMenuBeginDispaly());
		}

		Color backgroundColor = Camera.main.backgroundColor * 0.5f;
		backgroundColor = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, 0.75f);
		GameOverPanelBG.color = backgroundColor;

		GameOverScore.text = player.getScore().ToString();
		GameOverScore.gameObject.GetComponent<AnimatedScaleButton>().normalScale = 1.0f;
		GameOverHighestScore.text = player.getHighestScore().ToString();

		buttons.SetActive(true);
		buttonImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

		if(GameManager.playingDaily) {
			calculateStatsForDaily();
		}
		else {
			calculateStats();
		}

		if(AutoLoadScreenshot()) {
			shareButton.SetActive(false);
			loadingScreenshotIcon.SetActive(true);
		}
	}

	private void InitializeMedalReward() {
		rewardMedalDialog.gameObject.SetActive(true);
		this.gameObject.SetActive(true);

		rewardDialogTime = 4f;
		TextMeshProUGUI myText = rewardMedalDialog.gameObject.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

		Player.MedalType medal = player.medalAchievedThisTournament();
		if(medal == Player.MedalType.BRONZE) {
			star1.sprite = SpriteManager.Instance.filledStar;
			myText.text = LocalizationManager.ASingleStar;
		} else if(medal == Player.MedalType.SILVER) {
			star1.sprite = SpriteManager.Instance.filledStar;
			star2.sprite = SpriteManager.Instance.filledStar;
			myText.text = LocalizationManager.TwoStars;
		} else if(medal == Player.MedalType.GOLD) {
			star1.sprite = SpriteManager.Instance.filledStar;
			star2.sprite = SpriteManager.Instance.filledStar;
			star3.sprite = SpriteManager.Instance.filledStar;
			myText.text = LocalizationManager.AllThreeStars;
		} else {
			//Do nothing
		}
	}

	private void OnPlayerDied(GameEventType.PlayerDiedEvent e) {
		if(e.possibleRevival || GameManager.tutorialModeOn()) {
			// we will reset the game to give a second chance!
			return;
		}
		deathEvent = e;

		if(player.earnedStarThisRound() && player.medalAchievedThisTournament() != Player.MedalType.NONE) {
			Invoke("InitializeMedalReward", 0.5f);
		} else {
			Invoke("InitializeGameOverMenu", 0.5f);
		}
	}
		


	void Update () {
		if(rewardMedalDialog.gameObject.activeInHierarchy) {

			if(rewardMedalDialog.anchoredPosition.y < 0) {
				rewardMedalDialog.anchoredPosition -= new Vector2(0, rewardMedalDialog.anchoredPosition.y * (0.11f));
			}
			if(rewardDialogTime > 0) {
				rewardDialogTime -= Time.deltaTime;

				if(rewardDialogTime < 3) {
					if(Input.touchCount > 0) {
						if(Input.GetTouch(0).phase == TouchPhase.Began) {
							rewardDialogTime = 0;
						}
					}
				}
				if(rewardDialogTime <= 0) {// click to skip.
					InitializeGameOverMenu();
				}
				return;
			} else {
				float currentY = rewardMedalDialog.gameObject.transform.localScale.y;
				rewardMedalDialog.gameObject.transform.localScale -= new Vector3(0, (1.01f-currentY) * 0.2f, 0);
				if(rewardMedalDialog.gameObject.transform.localScale.y < 0.001f) {
					rewardMedalDialog.gameObject.transform.localScale = new Vector3(0, 0.001f, 1f);
					rewardMedalDialog.gameObject.SetActive(false);
				}

				rewardCanvasGroup.alpha = currentY;

			}
		}

		if(timeBeforeFadeIn > 0) {
			timeBeforeFadeIn -= Time.deltaTime;
			if(timeBeforeFadeIn <= 0) {
				timeBeforeFadeIn = 0;
				EventManager.Instance.TriggerEvent(new GameEventType.GameOverMenuBeginDispaly());
			}
		}

		if(Purchaser.hasBoughtGame() && NoAdsButton.activeInHierarchy) {
			NoAdsButton.SetActive(false);
		}
		if(timeBeforeFadeIn <= 0) {

			timeBeforeFadeIn = 0;
			CanvasGroup group = this.gameObject.GetComponent<CanvasGroup>();
			if(group.alpha < 1) {
				group.alpha += 0.02f;
				if(group.alpha >= 1) {
					group.alpha = 1;
					if(AutoLoadScreenshot()) {
						Invoke("loadShareScreenshotOnHighScore", 0.1f);
					}
				}
			}
			buttonImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, this.gameObject.GetComponent<CanvasGroup>().alpha);

			float valY = panel.transform.localScale.y;
			panel.transform.localScale += new Vector3(0, (GameOverPanelYScale-valY) * 0.085f, 0);

			valY = StatsPanel.transform.localScale.y;
			StatsPanel.transform.localScale += new Vector3(0, (1f-valY) * 0.075f, 0);

			restartAlpha += 0.015f;
			if(restartAlpha > 1) {
				restartAlpha = 1;
			}

			restartButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, restartAlpha);

			if(!restartButton.activeInHierarchy) {
				restartButton.SetActive(true);
			}
		}
	}

	void OnEnable() {
	}

	private void testFunction() {

	}

	public void AchievementClicked() {
		if(pauseInput == true) {
			return;
		}
		SocialManager.showAchievements();
	}

	public void PlayFabErrorDismiss() {
		PlayFabError.DisableWithAnimation();
	}

	public void LeaderboardClicked () {
		if(pauseInput == true) {
			return;
		}
		if(!GameManager.playingDaily) {
			SocialManager.showLeaderboards();
		} else {
			if(PlayFabManager.Instance.isLoggedIn()) {
				SceneManager.LoadScene("PlayFabLeaderboardView", LoadSceneMode.Additive);
			} else {
				PlayFabError.EnableWithAnimation();
			}
		}
	}

	public void RestartClicked() {
		if(pauseInput == true) {
			return;
		}
		if(this.gameObject.GetComponent<CanvasGroup>().alpha > 0.7f) {
			GameManager.Load();	
		}
	}

	public void MainMenuClicked() {
		this.gameObject.SetActive(false);
	}
}
