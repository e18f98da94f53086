/*
 * Covers a player's death: the world stopping, the revive offer and its fade, revival by video or
 * by purchase, a failed video, the game-over screen and its layout, the daily unlock at a best of
 * 250, and restarting or quitting with back. StartClassicRound marks the tutorial as played, so
 * deaths happen in a classic round. It also records each PlayerDiedEvent's possibleRevival in
 * revivals, so a test can check the order of offers. Each death comes from GameTest's Die.
 */
using System.Collections.Generic;
using System.Linq;
using Billing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeathTests : GameTest
{
    /// <summary>
    /// Holds one entry per death, in order, telling whether a revive was offered.
    /// </summary>
    readonly List<bool> revivals = new List<bool>();

    /// <summary>A classic round (tutorial done), 90 frames in.</summary>
    void StartClassicRound()
    {
        // The main scene reloads with the tutorial flag set. The listener is registered only after
        // that reload.
        TutorialPlayedBefore();
        EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(e => revivals.Add(e.possibleRevival));
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 90");
    }

    float OptInAlpha => Get<CanvasGroup>("OptInMenu").alpha;

    [Fact]
    public void BlackHitEndsPlayStopsTheWorldAndOffersARevival()
    {
        StartClassicRound();
        // The obstacle's velocity and position are set up so the checks can show the world frozen
        // on death and the same velocity restored on revival.
        Rigidbody2D body = Active<Obstacle>()[0].GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(3, 4);
        Player.increaseScore(7);
        Die();
        Vector3 at = body.transform.position;
        Run("frames 30");
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(at, body.transform.position);
        Assert.False(Get<ObstacleManager>("Main").enabled || Get<PickupManager>("Main").enabled);
        Assert.False(Shown("PauseButton"));
        // The best score is saved at death, before any menu opens.
        Assert.Equal(7, EncryptedPlayerPrefs.GetInt("highscore", 0));
        Assert.Equal(new[] { true }, revivals);
        Assert.True(Shown("OptInMenu"));
    }

    [Fact]
    public void TheTutorialOffersNoRevival()
    {
        // 120 frames after the tap is short of the 500 that reach a classic round, so the death
        // falls in the tutorial.
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 120", "tap", "frames 120");
        EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(e => revivals.Add(e.possibleRevival));
        Die();
        Run("frames 30");
        Assert.Equal(new[] { false }, revivals);
        // With no revival in the tutorial, neither the revive offer nor the game-over menu opens.
        Assert.False(Shown("OptInMenu") || Shown("GameOverMenu"));
    }

    [Fact]
    public void ReviveOfferFadesInThenGrowsAndBackOnceHalfVisibleSaysNoThanks()
    {
        StartClassicRound();
        Die();
        // This back press comes while the offer's alpha is near 0.2 and its scale is still 0.
        Run("frames 20", "back", "frames 1");
        Assert.InRange(OptInAlpha, 0.15f, 0.3f);
        Assert.Equal(0f, Find("OptInMenu").transform.localScale.y);
        Run("frames 40");
        Assert.InRange(Find("OptInMenu").transform.localScale.y, 0.5f, 0.9f);
        bool optedOut = false;
        // The listener is added after the first back press, so it records only the later one, made
        // once the offer has partly grown.
        EventManager.Instance.AddListener<GameEventType.OptedOut>(e => optedOut = true);
        Run("back", "frames 30");
        Assert.True(optedOut);
        Assert.False(Shown("OptInMenu"));
        Assert.True(Shown("GameOverMenu"));
    }

    [Fact]
    public void WatchedVideoResumesPlayAndASecondDeathIsFinal()
    {
        StartClassicRound();
        Rigidbody2D body = Active<Obstacle>()[0].GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(3, 4);
        Die();
        float angle = Player.playerAngle, resumedAt = -1;
        EventManager.Instance.AddListener<GameEventType.EarnedExtraLife>(e => resumedAt = Player.playerAngle);
        // The offer needs 60 frames before its video button is pressed. The rewarded-video call is
        // printed between 5 and 15 frames after the press.
        Run("frames 60", "call OptInMenu OptInMenu.VideoPlayButtonPressed", "frames 5");
        Assert.DoesNotContain(output, l => l.Contains("showRewardedVideo"));
        Run("frames 10");
        Assert.Contains("Java com.crazy.craft.Ads.showRewardedVideo(Main, OnRewardedVideoResult)", output);
        Assert.True(Player.isPlaying());
        // EarnedExtraLife fires with the player still at its death angle, and play resumes from
        // there.
        Assert.Equal(angle, resumedAt);
        Assert.True(Player.playerAngle > angle);
        // The frozen obstacle gets its saved velocity back, and the managers and the pause button
        // return.
        Assert.Equal(new Vector2(3, 4), body.velocity);
        Assert.True(Get<ObstacleManager>("Main").enabled && Get<PickupManager>("Main").enabled && Shown("PauseButton"));

        // The second death offers no revival and goes straight to the game-over menu.
        Die();
        Run("frames 30");
        Assert.Equal(new[] { true, false }, revivals);
        Assert.False(Shown("OptInMenu"));
        Assert.True(Shown("GameOverMenu"));
    }

    [Fact]
    public void FailedVideoOpensTheFailureDialogAndItsContinueEndsTheRound()
    {
        StartClassicRound();
        Die();
        // The video now reports failure. 60 frames after the press, the failure dialog is up and
        // play has not resumed.
        Run("set video failed", "frames 60", "call OptInMenu OptInMenu.VideoPlayButtonPressed", "frames 60");
        Assert.True(Shown("RewardFailedDialog"));
        Assert.False(Player.isPlaying() || Shown("GameOverMenu"));
        Run("call RewardFailedDialog RewardFailedDialog.ContinuePressed", "frames 30");
        Assert.False(Shown("RewardFailedDialog"));
        Assert.True(Shown("GameOverMenu"));
    }

    [Fact]
    public void BoughtGameShowsTheHeartAndRevivesWithoutAVideo()
    {
        // The store marks the purchase as owned, and the restore makes hasBoughtGame true before
        // the round starts.
        Store.MarkOwned("remove_ads");
        Run("frames 1", "call Purchaser Purchaser.PurcahseDialogRestore", "frames 1");
        Assert.True(Purchaser.hasBoughtGame());
        StartClassicRound();
        Die();
        Assert.Equal("You earned an extra life!", Get<TextMeshProUGUI>("OptInText").text);
        Assert.Equal("heartIcon", Get<Image>("PlayVideoIcon").sprite.name);
        // Revival then comes straight from the button, with no video request and no activity
        // indicator.
        Run("frames 60", "call OptInMenu OptInMenu.VideoPlayButtonPressed", "frames 15");
        Assert.True(Player.isPlaying());
        Assert.DoesNotContain(output, l => l.Contains("showRewardedVideo") || l.Contains("activity indicator on"));
    }

    [Fact]
    public void NoThanksOpensTheGameOverHalfASecondLaterWithTheRoundsStats()
    {
        // Sets the screen size that the layout values below are checked against.
        Run("set screen 1536x2048");
        StartClassicRound();
        Player.increaseScore(12);
        // A leap before death gives the round a highest leap to report.
        Run("tap", "frames 62");
        Die();
        // The game-over menu waits 30 frames, half a second, after no-thanks is pressed. It is
        // still hidden at 29 frames and shown at 30.
        Run("frames 60", "call OptInMenu OptInMenu.KillMeButtonPressed", "frames 29");
        Assert.False(Shown("GameOverMenu"));
        Run("frames 1");
        Assert.Equal("12", Get<TextMeshProUGUI>("GameOverScore").text);
        Assert.Equal("12", Get<TextMeshProUGUI>("GameOverHighestScore").text);
        Run("frames 60");
        Assert.Equal(1f, Get<CanvasGroup>("GameOverMenu").alpha);
        // Two stats (new best, highest leap), one under the other; no multiplier record or achievement.
        Assert.Equal("45", Get<TextMeshProUGUI>("HighDistanceText").text);
        Assert.False(Shown("MultiplierStat") || Shown("AchievementStat"));
        // The second stat sits 100 below the first, and the panel's height for two stats is 175.
        Assert.Equal(new Vector2(0, -100), ((RectTransform)Find("HighLeapStat").transform).anchoredPosition);
        Assert.Equal(175f, ((RectTransform)Find("StatsPanel").transform).sizeDelta.y);
        Assert.Equal(0.8f, Find("Panel").transform.localScale.x);
        // 80 + 50 × 2 × 1.25 is 205, where the 2 matches the two stats shown.
        Assert.Equal(new Vector2(0, 80 + 50 * 2 * 1.25f), ((RectTransform)Find("RestartButton").transform).anchoredPosition);
    }

    [Fact]
    public void BestOf250UnlocksTheDailyChallenge()
    {
        StartClassicRound();
        // The daily challenge starts locked on a fresh install.
        Assert.True(GameManager.dailyLocked);
        Player.increaseScore(250);
        Die();
        Run("frames 60", "call OptInMenu OptInMenu.KillMeButtonPressed", "frames 60");
        // The lock is saved as 0 once the best reaches 250, and the unlock notice shows.
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("dailyLocked", 1));
        Assert.True(Shown("UnlockedDaily"));
    }

    [Fact]
    public void RestartReloadsToTheMainMenuKeepingTheBestsAndBackQuits()
    {
        StartClassicRound();
        Player.increaseScore(5);
        Die();
        // The first restart press, 50 frames into the game-over screen, leaves that screen up. A
        // second press 40 frames later opens the loading dialog, and the next frame shows the main
        // menu.
        Run("frames 60", "call OptInMenu OptInMenu.KillMeButtonPressed", "frames 50", "call GameOverMenu GameOverMenuLogic.RestartClicked", "frames 1");
        Assert.True(Shown("GameOverMenu"));
        Run("frames 40", "call GameOverMenu GameOverMenuLogic.RestartClicked");
        Assert.True(Shown("LoadingDialog"));
        Run("frames 1");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("GameOverMenu") || Shown("LoadingDialog"));
        // The best of 5 survives the reload.
        Assert.Equal(5, Player.getHighestScore());

        bool quit = false;
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 90");
        Die();
        Run("frames 60", "call OptInMenu OptInMenu.KillMeButtonPressed", "frames 90");
        // The listener is added once the game-over screen is up, so it sees only the back press. A
        // frame later the main menu is shown.
        EventManager.Instance.AddListener<GameEventType.QuitGame>(e => quit = true);
        Run("back", "frames 1");
        Assert.True(quit);
        Run("frames 1");
        Assert.True(Shown("MainMenu"));
    }
}
