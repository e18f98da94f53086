/*
 * Offers a revival when the player dies and a revival is possible: the menu fades in, and the
 * player either watches a video or declines. Awake subscribes to the death, extra-life and
 * back-button events and then hides the menu. OnPlayerDied resets the buttons and scales and shows
 * the menu again. Update animates the menu with unscaled time, so Time.timeScale does not affect
 * the fades. Choosing the video raises OptedIn, fades the menu out and then starts the video
 * through the AdManager on the object named "Main". Declining raises OptedOut and raises a new
 * PlayerDiedEvent. The flags removeScreen and readyToPlayVideo choose which animation Update runs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using TMPro;
using UnityEngine.UI;

public class OptInMenu : MonoBehaviour 
{
	public GameObject playVideoButton;
	public GameObject noThanksButton;
	public Image playVideoIcon;
	/// <summary>
	/// Set once the video is chosen; Update then shrinks the video button and fades the menu out
	/// toward starting the video.
	/// </summary>
	bool readyToPlayVideo;
	/// <summary>
	/// Passed into the PlayerDiedEvent raised on decline, and reset to false whenever the menu is
	/// shown.
	/// </summary>
	bool showAdOnSkull;
	public TextMeshProUGUI optInText;
	bool removeScreen;
	CanvasGroup canvasGroup;
	float timeSinceHitPlayVideo;
	public Player player;
	public AdManager adManager;

	// Use this for initialization
	void Start () 
	{
		// Start runs only once OnPlayerDied first activates the menu, because Awake deactivates
		// it.
		removeScreen = false;
		readyToPlayVideo = false;
		timeSinceHitPlayVideo = 0;
		playVideoButton.GetComponent<AnimatedScaleButton>().enabled = true;
		if (!canvasGroup)
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}
		canvasGroup.alpha = 0.0f;
	}


	void Awake()
	{
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent >(OnPlayerDied );
		EventManager.Instance.AddListener<GameEventType.EarnedExtraLife >(OnEarnedExtraLife );
		EventManager.Instance.AddListener<GameEventType.BackButtonPressed >(OnBackButtonPressed );
		// The listeners are registered before deactivation so they stay attached and OnPlayerDied
		// can wake the inactive menu.
		gameObject.SetActive (false);
		if (!canvasGroup)
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}
		canvasGroup.alpha = 0.0f;
	}

	void OnBackButtonPressed(GameEventType.BackButtonPressed e)
	{
		// A back press counts as declining only once the fade-in has reached half opacity, so an
		// early press is ignored.
		if (gameObject.activeInHierarchy && canvasGroup.alpha >= 0.5)
		{
			KillMeButtonPressed();
		}
	}
	public void VideoPlayButtonPressed()
	{

		readyToPlayVideo = true;
		// Both buttons stop responding so a second tap cannot raise OptedIn or OptedOut again.
		playVideoButton.GetComponent<AnimatedScaleButton>().enabled = false;
		noThanksButton.GetComponent<AnimatedScaleButton>().enabled = false;
		playVideoButton.GetComponent<Button>().interactable = false;
		noThanksButton.GetComponent<Button>().interactable = false;
		// The activity indicator is shown only to players who have not bought the game.
		if (!Purchaser.hasBoughtGame())
		{
			SocialManager.StartActivityIndicator();
		}
		EventManager.Instance.TriggerEvent(new GameEventType.OptedIn());


	}
	public void KillMeButtonPressed()
	{
		readyToPlayVideo = false;
		playVideoButton.GetComponent<AnimatedScaleButton>().enabled = false;
		noThanksButton.GetComponent<AnimatedScaleButton>().enabled = false;
		playVideoButton.GetComponent<Button>().interactable = false;
		noThanksButton.GetComponent<Button>().interactable = false;
		// removeScreen makes Update fade the menu out and shrink the no-thanks button.
		removeScreen = true;
		EventManager.Instance.TriggerEvent(new GameEventType.OptedOut());
		// OnPlayerDied in this class also receives this event, and it acts only if the event's
		// possibleRevival flag is set.
		EventManager.Instance.TriggerEvent(new GameEventType.PlayerDiedEvent(false,true,showAdOnSkull));

	}
	void OnEarnedExtraLife(GameEventType.EarnedExtraLife e)
	{
		// Earning the extra life hides the menu at once, without the fade.
		gameObject.SetActive (false);
		canvasGroup.alpha = 0.0f;
	}
	void OnPlayerDied(GameEventType.PlayerDiedEvent e)
	{
		// Only revivable deaths show the menu. Every button state the previous fade-out changed is
		// restored here.
		if (e.possibleRevival)
		{
			readyToPlayVideo = false;
			playVideoButton.GetComponent<AnimatedScaleButton>().enabled = true;
			noThanksButton.GetComponent<AnimatedScaleButton>().enabled = true;
			playVideoButton.transform.localScale = new Vector3(1, 1, 1);
			noThanksButton.transform.localScale = new Vector3(1, 1, 1);
			playVideoButton.SetActive(true);
			noThanksButton.SetActive(true);
			playVideoButton.GetComponent<Button>().interactable = true;
			noThanksButton.GetComponent<Button>().interactable = true;
			timeSinceHitPlayVideo = 0;
			showAdOnSkull = false;
			gameObject.SetActive(true);
			// The y scale starts at zero, and Update grows it back toward 1 once alpha passes 0.5.
			transform.localScale = new Vector3(1, 0, 1);
			// get highest score
			int currentScore = player.getScore();
			int highScore = player.getHighestScore();
			int diffInScore = highScore - currentScore;
			// Buyers see the extra-life text and a heart icon instead of the video icon.
			if (Purchaser.hasBoughtGame())
			{
				optInText.text = LocalizationManager.EarnedExtraLife;
				playVideoIcon.rectTransform.sizeDelta = new Vector2(160, 160);
				playVideoIcon.sprite = GenericSingleton<SpriteManager>.Instance.heartIcon;

			}
		}
	}
	// Update is called once per frame
	void Update () 
	{
		// Shrinks by 3 scale units per real second, about 0.05 per frame at 60 fps. The video
		// branch halves this value.
		float shrinkStep = 3 * Time.unscaledDeltaTime;
		if (removeScreen)
		{
			// Loses 3 alpha per second, so a full fade from 1 takes about a third of a second.
			canvasGroup.alpha -= 0.05f * Time.unscaledDeltaTime * 60f;
			if (canvasGroup.alpha <= 0)
			{
				canvasGroup.alpha = 0;
				removeScreen = false;
				gameObject.SetActive(false);
			}
			if (!readyToPlayVideo)
			{
				// On decline only the no-thanks button shrinks. The return below skips the video
				// branch.
				noThanksButton.transform.localScale -= new Vector3(shrinkStep, shrinkStep, shrinkStep);

				if (noThanksButton.transform.localScale.x < 0)
				{
					noThanksButton.SetActive(false);

				}
			}
			return;
		}
		else if (!readyToPlayVideo)
		{
			if (canvasGroup.alpha < 1)
			{
				// Gains 0.6 alpha per second, so fading in from 0 takes about 1.7 seconds.
				canvasGroup.alpha += 0.010f * Time.unscaledDeltaTime * 60f;
				if (canvasGroup.alpha > 1)
				{
					canvasGroup.alpha = 1;
				}
			}
			if (canvasGroup.alpha > 0.5f)
			{
				float height = gameObject.transform.localScale.y;
				// Closes 10% of the remaining gap each frame: from 0 the scale goes to 0.1, then
				// 0.19, then 0.271.
				gameObject.transform.localScale += new Vector3(0, (1-height)*0.1f, 0);
			}

		}
		if (readyToPlayVideo)
		{
			shrinkStep*=0.5f;
			playVideoButton.transform.localScale -= new Vector3(shrinkStep, shrinkStep, shrinkStep);
			if (playVideoButton.transform.localScale.x < 0)
			{
				playVideoButton.SetActive(false);
			}
			if (canvasGroup.alpha > 0)
			{
				// The video starts only when the fade hits zero. Deactivating the object in the
				// same step stops Update, so the video starts once.
				canvasGroup.alpha -= 0.05f * Time.unscaledDeltaTime * 60f;
				if (canvasGroup.alpha <= 0)
				{
					canvasGroup.alpha = 0;
					gameObject.SetActive(false);
					GameObject.Find("Main").GetComponent<AdManager>().startVideo();
				}
			}

		}
	}
}
