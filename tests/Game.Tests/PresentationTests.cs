/*
 * Checks what the player sees: the tutorial flow and its speech bubbles, texts from the language
 * file, the locale readout, popup and button animations, and effects chosen by the device rating.
 * Each test drives the game through host commands passed to Run and reads the scene through
 * GameTest's Get, Find and Shown. Lang reads the language file from disk, so label texts are
 * compared with the file itself.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using selbevo.DeviceRating;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PresentationTests : GameTest
{
    /// <summary>The language file's value for key, read here on its own.</summary>
    static string Lang(string key) =>
        File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/Language.txt"))
            .Single(l => l.StartsWith(key + "=")).Substring(key.Length + 1);

    static string Text(string name) => Get<TMPro.TextMeshProUGUI>(name).text;

    [Fact]
    public void TutorialPlacesAPickupGivesAnotherGoAndEndsAfterTheFirstLoop()
    {
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 30", "call SpeechBubble SpeechBubble.onBubbleClose");
        Assert.True(Shown("SpeechBubble"));
        Assert.False(Shown("PauseButton"));
        Pickup pickup = Assert.Single(Active<Pickup>());
        Assert.True((TutorialManager.getNextSpawnPoint() - pickup.transform.position).magnitude < 0.01f);

        Run("frames 12", "tap", "frames 1");
        Assert.True(Shown("SpeechBubble"));
        Run("call SpeechBubble SpeechBubble.onBubbleClose");
        Assert.False(Shown("SpeechBubble"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("PauseButton"));

        Run("frames 60");
        // Dying in the tutorial gives another go: 70 frames later the round runs again with no
        // opt-in or game-over menu.
        Die();
        Assert.False(Player.isPlaying());
        Run("frames 70");
        Assert.True(Player.isPlaying());
        Assert.False(Shown("OptInMenu") || Shown("GameOverMenu"));
        Assert.True(GameManager.tutorialModeOn());

        // 480 more frames end the first loop. The multiplier reaches 2, tutorial mode ends and the
        // "tutorial" preference is stored as 1.
        Run("frames 480");
        Assert.Equal(2, Player.getScoreMultiplier());
        Assert.False(GameManager.tutorialModeOn());
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial", 0));

        Run("call PauseMenu PauseMenuLogic.OnPausedButtonPressed", "call PauseMenu PauseMenuLogic.OnQuit", "frames 2",
            "call MainMenu MainMenuLogic.OnPlayPressed", "frames 60");
        Assert.False(Shown("SpeechBubble"));
        Assert.Equal(1f, Time.timeScale);
        Die();
        Run("frames 60");
        Assert.True(Shown("OptInMenu"));
    }

    [Fact]
    public void BubbleTouchClosesOnlyAfterOneAndAQuarterSeconds()
    {
        // A tap 71 frames after play leaves the bubble open, while a tap 5 frames later closes it.
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 71", "tap", "frames 1");
        Assert.True(Shown("SpeechBubble"));
        Run("frames 5", "tap", "frames 1");
        Assert.False(Shown("SpeechBubble"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TextsComeFromTheLanguageFile()
    {
        // Every active localized label must show the file's value for its key. The "Play" check
        // below makes sure the loop saw at least one label.
        foreach (LocalizedText label in Active<LocalizedText>())
            Assert.Equal(Lang(label.localizedKey), label.GetComponent<Text>().text);
        Assert.Contains(Active<LocalizedText>(), l => l.localizedKey == "Play");
        Assert.Equal(Lang("ErrorGooglePlay"), Text("NotAuthText"));

        Run("call SettingsMenu SettingsMenuLogic.OnSettingsButtonPressed", "call Purchaser Purchaser.RemoveAds");
        Assert.Equal(Lang("Version") + " " + Application.version, Text("VersionText"));
        Assert.StartsWith(Lang("RemoveAllAdsFor") + " ", Text("RemoveAdsText"));
        Assert.StartsWith(string.Format(Lang("HighScoreShareClassic"), 0), SharingManager.getShareText());

        EventManager.Instance.TriggerEvent(new GameEventType.NewLevelReached(2));
        Assert.Equal(Lang("Phase") + " 2", Text("PhaseText"));

        GameManager.tutorialFinished();
        GameManager.dailyLocked = false;
        Run("call MainMenu MainMenuLogic.OnDailyPressed", "frames 60");
        Player.increaseScore(Player.BRONZE_SCORE);
        Die();
        Run("call OptInMenu OptInMenu.KillMeButtonPressed", "frames 60");
        Assert.Equal(Lang("ASingleStar"), Text("RewardText"));

        // A label with an unknown key must, after one frame, show whatever LanguageManager returns
        // for that key in place of "before".
        var missing = new GameObject("MissingKeyLabel");
        missing.AddComponent<Text>().text = "before";
        missing.AddComponent<LocalizedText>().localizedKey = "NoSuchKey";
        Run("frames 1");
        Assert.Equal(LanguageManager.Instance.GetTextValue("NoSuchKey"), missing.GetComponent<Text>().text);
    }

    [Fact]
    public void LocaleReadoutShowsTheDevicesLocale()
    {
        // The machine's culture is saved so finally can restore it for later tests.
        // ClearCachedData drops values cached under the previous culture before Host.Start runs
        // under de-DE.
        CultureInfo machine = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            CultureInfo.CurrentCulture.ClearCachedData();
            Host.Start();
            Assert.Equal("LANGUAGE ID: de_DE \nLANGUAGE: de \n REGION: DE \n CURRENCY CODE: EUR \n CURRENCY SYMBOL: €", Get<Text>("LocaleText").text);
        }
        finally
        {
            CultureInfo.CurrentCulture = machine;
            CultureInfo.CurrentCulture.ClearCachedData();
        }
    }

    [Fact]
    public void PopupsGrowAfterTheirDelayShrinkAwayAndButtonsPulseWhileEnabled()
    {
        // On a 1536x2048 screen the settings popup still has zero height after 20 frames and
        // reaches 0.8 scale by frame 100. After closing, it shrinks and is hidden within 13
        // frames.
        Run("set screen 1536x2048", "call SettingsMenu SettingsMenuLogic.OnSettingsButtonPressed", "frames 20");
        Transform settings = Find("SettingsMenu").transform;
        Assert.Equal(0f, settings.localScale.y);
        Run("frames 80");
        Assert.Equal(new Vector3(0.8f, 0.8f, 1f), settings.localScale);
        Run("call SettingsMenu SettingsMenuLogic.OnExitPressed", "frames 3");
        Assert.True(Shown("SettingsMenu") && settings.localScale.y < 0.8f);
        Run("frames 10");
        Assert.False(Shown("SettingsMenu"));
        Run("call SettingsMenu SettingsMenuLogic.OnSettingsButtonPressed", "frames 40");
        Assert.Equal(0.8f, settings.localScale.x);

        GameManager.tutorialFinished();
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 60");
        Die();
        Transform play = Find("PlayVideoButton").transform, noThanks = Find("NoThanksButton").transform;
        Run("frames 20");
        float before = play.localScale.x;
        Run("frames 20");
        Assert.NotEqual(before, play.localScale.x);
        Run("call OptInMenu OptInMenu.VideoPlayButtonPressed", "frames 1");
        before = noThanks.localScale.x;
        Run("frames 5");
        Assert.True(Shown("NoThanksButton"));
        Assert.Equal(before, noThanks.localScale.x);
    }

    [Fact]
    public void DeviceRatingDecidesMotionBlurAndPattern()
    {
        // An average score of 2.2 or more turns motion blur on, and 1.7 or more shows the pattern.
        // Blur keeps its setting for 50 frames but is off by frame 70, and starting a round turns
        // a re-enabled blur off.
        bool high = DeviceRating.AverageScore >= 2.2f;
        CameraMotionBlur blur = Get<CameraMotionBlur>("Main Camera");
        Assert.Equal(DeviceRating.AverageScore >= 1.7f, Shown("BackgroundQuadPattern"));
        Assert.Equal(high, blur.enabled);
        Run("frames 50");
        Assert.Equal(high, blur.enabled);
        Run("frames 20");
        Assert.False(blur.enabled);

        blur.enabled = true;
        Run("call MainMenu MainMenuLogic.OnPlayPressed");
        Assert.False(blur.enabled);
    }
}
