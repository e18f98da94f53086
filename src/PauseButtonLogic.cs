/*
 * Shows the pause button only during play: it is hidden at load and on death, and shown when a
 * game starts or an extra life is earned. Awake registers the listeners before deactivating the
 * object, so the listeners can reactivate it.
 */
using UnityEngine;

public class PauseButtonLogic : MonoBehaviour {
	
	void Start () {
		
	}

	void OnGameStarted(GameEventType.GameStartedEvent e)
	{
		gameObject.SetActive(true);
	}
	void OnPlayerDied(GameEventType.PlayerDiedEvent e)
	{
		gameObject.SetActive(false);
	}
	void OnEarnedExtraLife(GameEventType.EarnedExtraLife e)
	{
		gameObject.SetActive(true);
	}


	void Awake()
	{
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.EarnedExtraLife>(OnEarnedExtraLife);
		gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
