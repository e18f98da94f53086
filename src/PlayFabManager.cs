using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Logs in to the game server, by device id or by the signed-in Google account, for the daily
/// leaderboard. The login lasts the whole session, across scene reloads.
/// </summary>
public class PlayFabManager : GenericSingleton<PlayFabManager> {

	static bool loggedIn = false;

	public bool isLoggedIn() {
		return loggedIn;
	}

	public void LoginWithDeviceID() {
		LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest();
		request.AndroidDeviceId = SystemInfo.deviceUniqueIdentifier;
		request.CreateAccount = true;
		PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFailure);
	}

	public void LoginWithGooglePlay() {
		LoginWithGoogleAccountRequest request = new LoginWithGoogleAccountRequest();
		request.CreateAccount = true;
		PlayFabClientAPI.LoginWithGoogleAccount(request, OnLoginSuccess, OnLoginFailure);
	}

	void OnLoginSuccess(LoginResult result) {
		loggedIn = true;
		Debug.Log("PlayFab login as " + result.PlayFabId);
	}

	void OnLoginFailure(PlayFabError error) {
		Debug.Log("PlayFab login failed: " + error.ErrorMessage);
	}
}
