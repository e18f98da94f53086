using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The main menu: play starts a classic round, daily starts the daily challenge unless it is still
/// locked. Hides itself once a round starts; quitting a round reloads the scene back to it.
/// </summary>
public class MainMenuLogic : MonoBehaviour {

	public TextMeshProUGUI achievementStatText;
	public Image dailyIcon;

	Sprite dailyUnlockedSprite;

	void Awake() {
		dailyUnlockedSprite = dailyIcon.sprite;
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.QuitGame>(OnQuitGame);
	}

	void Start() {
		updateAchievementStat();
	}

	public void updateAchievementStat() {
		achievementStatText.text = PlayerPrefs.GetInt("numUnlocked", 0).ToString();
	}

	public void OnPlayPressed() {
		GameManager.playingDaily = false;
		EventManager.Instance.TriggerEvent(new GameEventType.GameStartedEvent());
	}

	public void OnDailyPressed() {
		if (GameManager.dailyLocked) {
			return;
		}
		GameManager.playingDaily = true;
		EventManager.Instance.TriggerEvent(new GameEventType.GameStartedEvent());
	}

	void OnGameStarted(GameEventType.GameStartedEvent e) {
		gameObject.SetActive(false);
	}

	void OnQuitGame(GameEventType.QuitGame e) {
		// The pause menu stops time, so it is put back before the scene reloads.
		Time.timeScale = 1;
		GameManager.Load();
	}

	void Update() {
		// GameManager reads the lock in its Start, so the icon follows it here rather than once.
		if (GameManager.dailyLocked) {
			dailyIcon.sprite = GenericSingleton<SpriteManager>.Instance.LockedIcon;
		} else {
			dailyIcon.sprite = dailyUnlockedSprite;
		}
	}
}
