using UnityEngine;

/// <summary>
/// Rewarded videos for the revive offer. A bought game gets the extra life at once; otherwise the
/// Java ad bridge shows a video and answers through OnRewardedVideoResult on this object.
/// </summary>
public class AdManager : MonoBehaviour {

	// Extra wait before the game-over menu fades in, for an ad shown at death.
	public static float GameOverMenuDelaySeconds = 0f;

	const string ADS_CLASS = "com.crazy.craft.Ads";
	const string VIDEO_WATCHED = "watched";

	public void startVideo() {
		if (Purchaser.hasBoughtGame()) {
			EventManager.Instance.TriggerEvent(new GameEventType.EarnedExtraLife());
			return;
		}
		AndroidJavaClass jc = new AndroidJavaClass(ADS_CLASS);
		jc.CallStatic("showRewardedVideo", gameObject.name, "OnRewardedVideoResult");
	}

	// Sent by the Java bridge with "watched" when the video played to the end.
	public void OnRewardedVideoResult(string result) {
		if (result == VIDEO_WATCHED) {
			SocialManager.StopActivityIndicator();
			EventManager.Instance.TriggerEvent(new GameEventType.EarnedExtraLife());
		} else {
			EventManager.Instance.TriggerEvent(new GameEventType.VideoFailure());
		}
	}
}
