// Stands in for the AppAdvisory sharing system (VSSHARE): screenshot, screenshot button and share call.
using System;
using UnityEngine;

namespace AppAdvisory.SharingSystem
{
    public static class VSSHARE
    {
        const string SCREENSHOT_BUTTON_NAME = "ScreenshotButton";

        public static event Action<Texture2D> OnScreenshotTaken;
        public static event Action OnButtonShareIsShareWindow;

        static GameObject screenshotButton;

        /// <summary>
        /// A blank texture of the screen's size, handed out on the next frame.
        /// </summary>
        public static void DOTakeScreenShot()
        {
            Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
            Engine.NextFrame(() =>
            {
                if (OnScreenshotTaken != null)
                {
                    OnScreenshotTaken(screenshot);
                }
            });
        }

        /// <summary>
        /// Shows the screenshot button, making it the first time (and again after a scene reload).
        /// </summary>
        public static void DOOpenScreenshotButton()
        {
            if (!screenshotButton)
            {
                screenshotButton = GameObject.Find(SCREENSHOT_BUTTON_NAME);
            }
            if (!screenshotButton)
            {
                screenshotButton = new GameObject(SCREENSHOT_BUTTON_NAME);
            }
            if (!screenshotButton.GetComponent<ScreenshotButton>())
            {
                screenshotButton.AddComponent<ScreenshotButton>();
            }
            screenshotButton.SetActive(true);
        }

        public static void DOShareScreenshot(string text)
        {
            Engine.Print("Share: " + text);
        }

        public static void DOCloseShareWindow()
        {
            if (screenshotButton)
            {
                screenshotButton.SetActive(false);
            }
        }

        internal static void ShareButtonTapped()
        {
            if (OnButtonShareIsShareWindow != null)
            {
                OnButtonShareIsShareWindow();
            }
        }
    }

    /// <summary>
    /// The screenshot button: tapping it opens the share window.
    /// </summary>
    public class ScreenshotButton : MonoBehaviour
    {
        public void Tap()
        {
            VSSHARE.ShareButtonTapped();
        }
    }
}
