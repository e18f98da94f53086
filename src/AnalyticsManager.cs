using UnityEngine;

/// <summary>
/// Counts the rounds started on this device, kept in PlayerPrefs.
/// </summary>
public class AnalyticsManager : MonoBehaviour {

	const string NUM_RUNS_KEY = "num_runs_all_time";

	public static int NumRunsAllTime {
		get { return PlayerPrefs.GetInt(NUM_RUNS_KEY, 0); }
	}

	void Awake() {
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
	}

	void OnGameStarted(GameEventType.GameStartedEvent e) {
		PlayerPrefs.SetInt(NUM_RUNS_KEY, NumRunsAllTime + 1);
	}
}
