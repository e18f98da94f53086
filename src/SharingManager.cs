/*
 * Drives sharing a screenshot. A tap raises ShareButtonTapped and asks VSSHARE for a screenshot.
 * The screenshot callback opens the screenshot button and raises ScreenshotTaken. Pressing share
 * then posts the screenshot with getShareText and closes the window.
 */
using UnityEngine;
using AppAdvisory.SharingSystem;

public class SharingManager : MonoBehaviour {
	void Start() {
		VSSHARE.OnScreenshotTaken += OnScreenshotTaken;
		VSSHARE.OnButtonShareIsShareWindow += OnShareWindow;
	}

	/// <summary>
	/// Removes the same handlers that Start added, so the static VSSHARE events stop calling into a
	/// destroyed component.
	/// </summary>
	void OnDestroy() {
		VSSHARE.OnScreenshotTaken -= OnScreenshotTaken;
		VSSHARE.OnButtonShareIsShareWindow -= OnShareWindow;
	}

	public void OnShareButtonTapped() {
		
		EventManager.Instance.TriggerEvent (new GameEventType.ShareButtonTapped ());
		VSSHARE.DOTakeScreenShot();
	}

	//the user just pressed the Share Button
	private void OnShareWindow(){

		VSSHARE.DOShareScreenshot(getShareText());
		VSSHARE.DOCloseShareWindow();
	}

	private void OnScreenshotTaken(Texture2D tex){

		VSSHARE.DOOpenScreenshotButton();


		//trigger event here, so social manager can record it happened
		EventManager.Instance.TriggerEvent(new GameEventType.ScreenshotTaken ());




	}

	public static string getShareText() {


		// This needs a scene object named Player that has a Player component. Daily play shares
		// the highest daily score with the tournament format; otherwise it shares the current
		// score with the classic format.
		Player person = GameObject.Find ("Player").GetComponent<Player> ();

		if (GameManager.playingDaily) {


			string str = string.Format(LocalizationManager.HighScoreShareTournament, person.getHighestScoreDaily().ToString());

			str += " #LeapOn game.example/leapon";
			return str;
		} else {

			string str = string.Format(LocalizationManager.HighScoreShareClassic, person.getScore().ToString());

			str += " #LeapOn game.example/leapon";
			return str;
		}
	
	}
}
