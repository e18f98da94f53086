/*
 * Checks the game's links to outside services through the test host: settings links and sign-in,
 * store purchases, achievements and leaderboard sync, sharing, and the rate prompt. Tests read
 * host output lines and scene state after scripted commands. PlayAndDie plays one seeded
 * post-tutorial round. In it, Touch scores a single point from a white obstacle and Die ends the
 * round. It then dismisses the opt-in menu and waits for the game-over menu, leaving the score of
 * 1 that several assertions expect.
 */
using System;
using System.Linq;
using Billing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
    const string ShareEnd = " points! Can you beat me? #LeapOn game.example/leapon";

    // Puts a grown white obstacle on the player and reports the contact, as physics would.
    void Touch()
    {
        // First throws if no grown white obstacle is active. The obstacle sits on the player for
        // one frame before the contact is reported.
        Obstacle o = Active<Obstacle>().First(x => !x.isSuperBlack && !x.isGrowing);
        o.transform.position = Player.transform.position;
        Run("frames 1", "hit Player " + o.gameObject.GetInstanceID());
    }

    // A round after the tutorial: a point from a white obstacle, death on a black one, no thanks.
    void PlayAndDie(string round = "OnPlayPressed", int framesAfter = 150)
    {
        GameManager.tutorialFinished();
        UnityEngine.Random.InitState(7);
        // round is appended to "MainMenuLogic.", so "OnDailyPressed" starts a daily round instead.
        // Seed 7 fixes what the 400 frames produce.
        Run("call MainMenu MainMenuLogic." + round, "frames 400");
        Touch();
        Die();
        Run("call OptInMenu OptInMenu.KillMeButtonPressed", "frames " + framesAfter);
        Assert.True(Shown("GameOverMenu"));
    }

    [Fact]
    public void SettingsShowVersionAndIconsLinksAndFollowTheSignIn()
    {
        PlayerPrefs.SetInt("sound", 0);
        Run("frames 3", "call SettingsMenu SettingsMenuLogic.OnSettingsButtonPressed", "call SettingsMenu SettingsMenuLogic.OnWebsitePressed", "frames 60");
        Assert.Contains("PlayFab login by device id: logged in", output);
        Assert.Contains("Java com.crazy.craft.Ads.showInterstitial(interSettings)", output);
        Assert.Contains("activity indicator on", output);
        Assert.Contains("OpenURL http://www.studio.example", output);
        Assert.Equal("Version " + Application.version, Get<TextMeshProUGUI>("VersionText").text);
        Assert.Equal("SoundIconOff", Get<Image>("SoundIcon").sprite.name);
        Assert.Equal("MusicIconOn", Get<Image>("MusicIcon").sprite.name);

        // While leaderboards load, the settings buttons are disabled and dimmed to half alpha, and
        // loading icons show. Two frames later all of it is restored, the failed sign-in shows
        // NotAuthenticated and "attempt-sign-in" is 0.
        Run("call Main SocialManager.showLeaderboards");
        Assert.False(Get<Button>("SettingsLeaderboardButton").interactable);
        Assert.Equal(0.5f, Get<Image>("SettingsAchievementButton").color.a);
        Assert.True(Shown("LoadingIcons"));
        Run("frames 2");
        Assert.True(Get<Button>("SettingsLeaderboardButton").interactable);
        Assert.Equal(1f, Get<Image>("SettingsAchievementButton").color.a);
        Assert.False(Shown("LoadingIcons"));
        Assert.True(Shown("NotAuthenticated")); // the tapped sign-in failed
        Assert.Equal(0, PlayerPrefs.GetInt("attempt-sign-in"));

        Run("set online false", "call Main SocialManager.showAchievements", "frames 30");
        Assert.True(Shown("NotAuthenticated"));
        Run("back", "frames 60");
        Assert.False(Shown("SettingsMenu") || Shown("NotAuthenticated"));
        // The listener is added only after settings has closed, so a second back with nothing open
        // must not raise SettingsMenuClosed.
        bool closed = false;
        EventManager.Instance.AddListener<GameEventType.SettingsMenuClosed>(e => closed = true);
        Run("back", "frames 1");
        Assert.False(closed);
    }

    [Fact]
    public void RemoveAdsOnTheUnpaidStoreFails()
    {
        // With the unpaid store, Remove Ads shows PurchaseNotAvailable in place of the ask dialog.
        // Buying later fails, and a restore that finds 0 products also ends in PurchaseFailed.
        Run("call Purchaser Purchaser.RemoveAds", "frames 30");
        Assert.True(Shown("PurchaseNotAvailable"));
        Assert.False(Shown("PurchaseAsk"));

        Run("call Purchaser Purchaser.PurchaseUnavailableDialogDismiss", "call SettingsMenu SettingsMenuLogic.OnNoAdsPressed", "frames 30");
        Assert.False(Shown("PurchaseNotAvailable"));
        Assert.Equal("Remove all ads for $1.99", Get<TextMeshProUGUI>("RemoveAdsText").text);
        Run("call Purchaser Purchaser.PurchaseDialogBuy", "frames 30");
        Assert.Contains("Store purchase remove_ads: failed", output);
        Assert.True(Shown("PurchaseFailed"));
        Assert.False(Shown("PurchaseAsk"));

        Run("call Purchaser Purchaser.PurchaseFailedDialogDismiss", "call SettingsMenu SettingsMenuLogic.OnRestorePurchasesPressed", "frames 30");
        Assert.False(Shown("PurchaseFailed"));
        Run("call Purchaser Purchaser.PurcahseDialogRestore", "frames 30");
        Assert.Contains("Store restore: 0 product(s) found", output);
        Assert.True(Shown("PurchaseFailed"));
        Assert.False(Shown("PurchaseRestore") || Shown("PurchaseSuccessful") || Purchaser.hasBoughtGame());
    }

    [Fact]
    public void TheStartCannotGiveTheStoresAnswer()
    {
        // The host refuses a "call" to GrantItem, so a grant can only follow the store's answer.
        Run("call Purchaser Purchaser.GrantItem", "frames 30");
        Assert.Contains("cannot call Purchaser Purchaser.GrantItem", output);
        Assert.False(Shown("PurchaseSuccessful") || Purchaser.hasBoughtGame());
    }

    [Fact]
    public void OwnedRemoveAdsIsGrantedAndHidesTheNoAdsButton()
    {
        Store.MarkOwned("remove_ads");
        Run("frames 3", "call Purchaser Purchaser.RemoveAds", "frames 30", "call Purchaser Purchaser.PurchaseDialogBuy", "frames 30");
        Assert.True(Shown("PurchaseSuccessful"));
        Assert.True(Purchaser.hasBoughtGame());
        PlayAndDie();
        Assert.False(Shown("NoAdsButton"));
    }

    [Fact]
    public void SignInSyncsAchievementsLoadsTheirCountAndReportsBests()
    {
        // Both achievements are stored as 1 before sign-in. Signing in reports each at 100 and
        // moves LEVEL_5 to 2. The count stays "0" until showAchievements loads it.
        PlayerPrefs.SetInt("YOUR_ACHIEVEMENT_ID_LEVEL_5", 1);
        PlayerPrefs.SetInt("YOUR_ACHIEVEMENT_ID_EARNED_GOLD_STAR", 1); // earned offline
        Run("set signin true", "frames 3");
        Assert.Contains("PlayFab login by Google: logged in", output);
        Assert.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_LEVEL_5 100: True", output);
        Assert.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_EARNED_GOLD_STAR 100: True", output);
        Assert.Equal(2, PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_LEVEL_5"));
        Assert.Equal("0", Get<TextMeshProUGUI>("AchievementStat").text);
        Run("call Main SocialManager.showAchievements", "frames 3");
        Assert.Equal("2", Get<TextMeshProUGUI>("AchievementStat").text);

        PlayAndDie();
        Assert.Contains("ReportScore YOUR_LEADERBOARD_ID_HIGH_SCORES 1: True", output);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("leaderboard_score_needs_sync"));
    }

    [Fact]
    public void ShareTakesAScreenshotAndSharesTheScoreOnce()
    {
        // Loads Main again before the round. With no sign-in here, the score waits for sync and
        // the flag stays 1.
        Engine.LoadScene("Main");
        PlayAndDie();
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("leaderboard_score_needs_sync"));
        Assert.Equal("1", Get<TextMeshProUGUI>("ScreenshotScore").text);
        Assert.Equal(DateTime.UtcNow.ToString("M.d.yyyy"), Get<TextMeshProUGUI>("ScreenshotDate").text);

        // Tapping share hides the share button and shows a loading icon for one frame. Tapping the
        // screenshot then shares exactly once and hides it.
        Run("call Main SharingManager.OnShareButtonTapped");
        Assert.True(Shown("LoadingScreenshotIcon"));
        Assert.False(Shown("ShareButton"));
        Run("frames 1");
        Assert.False(Shown("LoadingScreenshotIcon"));
        Run("call ScreenshotButton ScreenshotButton.Tap");
        Assert.Equal("Share: I scored 1" + ShareEnd, Assert.Single(output, l => l.StartsWith("Share:")));
        Assert.False(Shown("ScreenshotButton"));
    }

    [Fact]
    public void DailyShareAndCardUseTheDaysBestAndItsStars()
    {
        // Today's best is stored as 160 under a key with the UTC date. It is above the round's 1,
        // so the card and share text show 160 with two stars.
        EncryptedPlayerPrefs.SetInt("daily_best_" + DateTime.UtcNow.ToString("yyyy-MM-dd"), 160);
        GameManager.dailyLocked = false;
        PlayAndDie("OnDailyPressed", 400);
        Assert.Equal("160", Get<TextMeshProUGUI>("ScreenshotScore").text);
        Assert.True(Shown("TwoStars") && !Shown("OneStar") && !Shown("ThreeStars"));
        Assert.Equal("I scored 160 points in today's daily challenge! Can you beat me? #LeapOn game.example/leapon", SharingManager.getShareText());
    }

    [Fact]
    public void RatePromptComesOnTheFifthBestRoundAndWaitsADayAfterLater()
    {
        PlayerPrefs.SetInt("num_runs_all_time", 4);
        EncryptedPlayerPrefs.SetInt("playtime", 180);
        PlayAndDie();
        Assert.True(Shown("RateGameDialog"));
        Run("call GameOverMenu GameOverMenuLogic.RestartClicked", "frames 2");
        Assert.True(Shown("GameOverMenu"));

        Run("call Main RateGameManager.OnMaybeLaterPressed", "call GameOverMenu GameOverMenuLogic.RestartClicked", "frames 2");
        // After Maybe Later, a stamp 23 below DateTimeStamp() still holds the dialog back, while a
        // stamp 25 below lets it return.
        PlayerPrefs.SetFloat("time_stamp", RateGameManager.DateTimeStamp() - 23);
        PlayAndDie();
        Assert.False(Shown("RateGameDialog"));

        Run("call GameOverMenu GameOverMenuLogic.RestartClicked", "frames 2");
        PlayerPrefs.SetFloat("time_stamp", RateGameManager.DateTimeStamp() - 25);
        PlayAndDie();
        Assert.True(Shown("RateGameDialog"));
        Run("call Main RateGameManager.OnRateNowPressed");
        // Rate Now opens the store page for this app's identifier and clears both ask_review and
        // ask_later.
        Assert.Equal("OpenURL market://details?id=" + Application.identifier, output.Last());
        Assert.Equal(0, PlayerPrefs.GetInt("ask_review") + PlayerPrefs.GetInt("ask_later"));
    }
}
