// Stands in for the PlayFab client SDK: the game server's plain stand-in, logging in by device id when online and by Google only when signed in.
using System;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string AndroidDeviceId;
        public bool CreateAccount;
    }

    public class LoginWithGoogleAccountRequest
    {
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }
}

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        const string DEVICE_ID_PREFIX = "device-";
        const string GOOGLE_ID_PREFIX = "google-";

        /// <summary>
        /// Succeeds unless the network is unreachable; answers on the next frame.
        /// </summary>
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request,
            Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Engine.NextFrame(() =>
            {
                bool online = Application.internetReachability != NetworkReachability.NotReachable;
                Engine.Print("PlayFab login by device id: " + (online ? "logged in" : "failed"));
                if (!online)
                {
                    errorCallback(new PlayFabError { ErrorMessage = "Cannot reach the server" });
                }
                else
                {
                    resultCallback(new LoginResult { PlayFabId = DEVICE_ID_PREFIX + request.AndroidDeviceId });
                }
            });
        }

        /// <summary>
        /// Succeeds only while the Google account is signed in; answers on the next frame.
        /// </summary>
        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request,
            Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Engine.NextFrame(() =>
            {
                Engine.Print("PlayFab login by Google: " + (Social.localUser.authenticated ? "logged in" : "failed"));
                if (Social.localUser.authenticated)
                {
                    resultCallback(new LoginResult { PlayFabId = GOOGLE_ID_PREFIX + Social.localUser.id });
                }
                else
                {
                    errorCallback(new PlayFabError { ErrorMessage = "The Google account is not signed in" });
                }
            });
        }
    }
}
