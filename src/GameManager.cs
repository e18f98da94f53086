using selbevo.DeviceRating;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
#if UNITY_ANDROID
using GooglePlayGames;
#endif


public class GameManager : MonoBehaviour {

	public static bool tutorialMode = true;

	private static bool insideMainMenu = true;
	public const int SCORE_NEEDED_TO_UNLOCK_DAILY = 250;
	public static bool dailyLocked = true;
	private ObstacleManager obstacleManager;
	private PickupManager pickupManager;
	public GameObject loadingDialog;
	private CameraMotionBlur blur;
	private float timeInMainMenu;
	public static bool playingDaily = false;

	private static bool scheduledNotifications;

	private const float MIN_DEVICE_RATING_FOR_BG_PATTERN = 1.7f;
	private const float MIN_DEVICE_RATING_FOR_MOTION_BLUR = 2.2f;

	private static float deltaTime;
	private static float fps;

	public static float getFPS() {
		return fps;
	}

	public static void Load() {
		GameObject game = GameObject.Find("Main");
		GameManager gameManager = game.GetComponent<GameManager>();
		gameManager.loadScene();
	}

	private void loadScene() {
		loadingDialog.EnableWithAnimation();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public static float getAspectRatio() {
		return (float)(Screen.width)/Screen.height;
	}

	public static bool useMotionBlur() {
		return fps >= 58f && DeviceRating.AverageScore >= MIN_DEVICE_RATING_FOR_MOTION_BLUR;
	}

	public static bool inMainMenu() {
		return insideMainMenu;
	}

	void Awake() {
		insideMainMenu = true;
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
		Debug.logger.logEnabled = false;
	}

	void Start () {
		dailyLocked = (EncryptedPlayerPrefs.GetInt("dailyLocked", 1) > 0);
		Physics2D.alwaysShowColliders = true;
		timeInMainMenu = 0;

		if(!blur) {
			blur = GameObject.Find("Main Camera").GetComponent<CameraMotionBlur>();
		}

		if(DeviceRating.AverageScore < MIN_DEVICE_RATING_FOR_MOTION_BLUR) {
			blur.enabled = false;
		}
		Debug.Log("######### Device Rating (Average) = " + DeviceRating.AverageScore + " #############");
		Debug.Log("######### Device Rating (Total) = " + DeviceRating.TotalScore + " #############");

		if(DeviceRating.AverageScore < MIN_DEVICE_RATING_FOR_BG_PATTERN) {
			GameObject.Find("BackgroundQuadPattern").SetActive(false);
		}

		obstacleManager = GetComponent<ObstacleManager>();
		pickupManager = GetComponent<PickupManager>();
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);
		EventManager.Instance.AddListener<GameEventType.EarnedExtraLife>(OnEarnedExtraLife);

		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.DontShow);
		if(PlayerPrefs.GetInt("tutorial", 0) > 0) {
			tutorialMode = false;
		}
	}

	public static void tutorialFinished() {
		tutorialMode = false;
		PlayerPrefs.SetInt("tutorial", 1);
	}
	public static bool tutorialModeOn() {
		return tutorialMode;
	}

	void OnApplicationFocus(bool hasFocus) {
		// If we lost focus on the game, then the game should probably pause / do whatever is expected onfocus lost
		if(!hasFocus) {
			EventManager.Instance.TriggerEvent(new GameEventType.AppLostFocus());
		}
		if(hasFocus) {
			SocialManager.StopActivityIndicator();
		}
	}
	void OnApplicationPause(bool pauseStatus) {
		// In addition to app losing focus (listed above), OnApplicationPause is also triggered when app is minimized, so must check if paused as well.
		if(pauseStatus) {
			EventManager.Instance.TriggerEvent(new GameEventType.AppLostFocus());
		}
	}

	private void OnPlayerDied(GameEventType.PlayerDiedEvent e) {
		obstacleManager.enabled = false;
		pickupManager.enabled = false;

		if(!playingDaily && dailyLocked) {
			Player player = GameObject.Find("Player").GetComponent<Player>();
			if(player.getHighestScore() >= SCORE_NEEDED_TO_UNLOCK_DAILY) {
				dailyLocked = false;
				EncryptedPlayerPrefs.SetInt("dailyLocked", 0);
				player.dailyUnlockedThisRound = true;
			}
		}
	}

	private void OnEarnedExtraLife(GameEventType.EarnedExtraLife e) {
		obstacleManager.enabled = true;
		pickupManager.enabled = true;
	}

	private void OnGameStarted(GameEventType.GameStartedEvent e) {
		insideMainMenu = false;

		if(blur) {
			blur.enabled = false;
		} else {
			GameObject.Find("Main Camera").GetComponent<CameraMotionBlur>().enabled = false;
		}
	}

	void Update () {
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		fps = 1.0f / deltaTime;

		timeInMainMenu += Time.deltaTime;
		if(insideMainMenu) {
			if(blur) {
				if(blur.enabled && timeInMainMenu > 1) {// Originally started game in motion blur mode, turn this off after 1 second for mainmenu UI
					blur.enabled = false;
				}
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape)) {
			EventManager.Instance.TriggerEvent(new GameEventType.BackButtonPressed());
		}
	}
}
