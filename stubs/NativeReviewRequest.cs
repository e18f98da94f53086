// Stands in for the NativeReviewRequest plugin: the platform's review prompt.
using UnityEngine;

public static class NativeReviewRequest
{
    public static void RequestReview()
    {
        Engine.Print("Review prompt requested");
    }
}
