/*
 * Pauses the game by opening this menu and setting Time.timeScale to 0. The menu opens from the
 * pause button, from the back button during play, or when the app loses focus during play.
 * isEnabled makes each open and close run once. Continuing restores timeScale to 1, and quitting
 * raises QuitGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuLogic : MonoBehaviour {

	
	bool isEnabled;	


	public GameObject settingsButton;
	public Player player;
	// Use this for initialization
	void Start () {
		
	}

	void Awake()
	{
		EventManager.Instance.AddListener<GameEventType.BackButtonPressed >(OnBackButtonPressed );
		EventManager.Instance.AddListener<GameEventType.AppLostFocus >(OnAppLostFocus );
		gameObject.SetActive(false);
	}

	void OnAppLostFocus(GameEventType.AppLostFocus e)
	{
		if (!isEnabled)
		{
			if (player.isPlaying())
			{
				isEnabled = true;
				gameObject.EnableWithAnimation(false,1);	
				Time.timeScale = 0;
			}
		}
	}
	void OnBackButtonPressed(GameEventType.BackButtonPressed e)
	{
		if (isEnabled)
		{
			// Back is ignored here while a different dialog is the last one opened.
			if (DialogAnimation.lastDialogOpened == gameObject || DialogAnimation.lastDialogOpened == null)
			{
				OnContinue();
			}
		}
		else
		{
			if (player.isPlaying())
			{
				OnPausedButtonPressed();
			}
		}
	}

	public void OnPausedButtonPressed()
	{
		
		if (!isEnabled)
		{
			isEnabled = true;
			gameObject.EnableWithAnimation(true,1);	
			Time.timeScale = 0;
			settingsButton.gameObject.SetActive(true);
			// Only a manual pause also shows an interstitial, through a static call on an Android
			// Java class. A focus loss does not.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.crazy.craft.Ads"))
			{
				jc.CallStatic("showInterstitial", "interPause");
			}
		}
	}

	public void OnContinue()
	{
		if (isEnabled)
		{
			isEnabled = false;
			gameObject.DisableWithAnimation();	
			Time.timeScale = 1;
			settingsButton.gameObject.SetActive(false);
		}
			
	}

	public void OnQuit()
	{
		if (isEnabled)
		{
			isEnabled = false;
			gameObject.DisableWithAnimation();	
			EventManager.Instance.TriggerEvent(new GameEventType.QuitGame());
		}
	}
}
