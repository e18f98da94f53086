// Stands in for the Java ad bridge (com.crazy.craft.Ads): answers a rewarded-video request as the video's result, sent as a message to the asking object.
using UnityEngine;

public static class AdsBridge
{
    // Set by the host: whether the next rewarded video is watched to the end.
    public static bool videoWatched = true;

    const string WATCHED = "watched";
    const string FAILED = "failed";

    /// <summary>
    /// Called by AndroidJavaClass.CallStatic for every call to the bridge. Only
    /// showRewardedVideo(objectName, methodName) answers: on the next frame, with the result
    /// sent to that object's method, as the engine's Java bridge does.
    /// </summary>
    public static void Call(string className, string method, object[] args)
    {
        if (method != "showRewardedVideo")
        {
            return;
        }
        string objectName = (string)args[0];
        string callback = (string)args[1];
        Engine.NextFrame(() =>
        {
            // A message to an object that is not found is dropped, as the Java bridge does.
            GameObject target = GameObject.Find(objectName);
            if (target != null)
            {
                target.SendMessage(callback, videoWatched ? WATCHED : FAILED);
            }
        });
    }
}
