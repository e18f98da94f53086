/*
 * Subscribes to video failures before deactivating itself, so the listener stays registered while
 * the object is inactive and can bring the dialog back when a video fails. Continue hides it again
 * and raises a player-died event.
 */
using UnityEngine;

public class RewardFailedDialog : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    private void Awake() {
        EventManager.Instance.AddListener<GameEventType.VideoFailure>(OnVideoFailure);
        gameObject.SetActive(false);
    }

    void OnVideoFailure(GameEventType.VideoFailure e) {
        gameObject.EnableWithAnimation(false);
        SocialManager.StopActivityIndicator();
    }

    public void ContinuePressed() {
        gameObject.DisableWithAnimation();
        EventManager.Instance.TriggerEvent(
            new GameEventType.PlayerDiedEvent(false, true, false)
            );
    }


    // Update is called once per frame
    void Update() {

    }
}
