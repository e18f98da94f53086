/*
 * Checks the daily challenge. It stays locked until a best of 250, lays out the same level all of
 * one date and a different one on another, and its items score, move and leave on their own
 * timings. Its best earns stars through the medal dialog, and its leaderboard waits for the server
 * login. Unlock sets the saved best and restarts the host before any daily run. GameOver, Quit and
 * the Daily command move between the menu and the round. Layout turns a level into a string that
 * can be compared across runs.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests : GameTest
{
    /// <summary>
    /// The main menu's daily button, run as a Host command.
    /// </summary>
    const string Daily = "call MainMenu MainMenuLogic.OnDailyPressed";

    // A best of 250 arranged before the scene loads; the daily unlocks on a death in the first round (after the
    // tutorial's loop); the game-over screen quits to the menu.
    void Unlock()
    {
        // Written before Host.Start restarts the game, so the reloaded scene reads a best of 250.
        // The death in the first classic round then unlocks the daily.
        EncryptedPlayerPrefs.SetInt("highscore", 250);
        Host.Start();
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 80", "tap", "frames 500");
        GameOver();
        Run("frames 120", "call GameOverMenu GameOverMenuLogic.OnQuitPressed", "frames 1");
    }

    // A pickup as the level lays them out.
    GameObject LayOutPickup(Pickup.EffectType type, float ahead)
    {
        // Takes the next pooled pickup and has setType place it `ahead` degrees in front of the
        // player and 3 units outside the path.
        PoolManager.pickupPool.TryGetNextObject(Vector3.zero, Quaternion.identity, out GameObject go);
        go.GetComponent<Pickup>().setType(type, false, false, Player.playerAngle + ahead, Radius + 3);
        return go;
    }

    // Death, the revive declined; ends as the medal dialog or game over is due.
    void GameOver()
    {
        // The 60 frames let the revive offer appear before its no-thanks button is pressed.
        Die();
        Run("frames 60", "call OptInMenu OptInMenu.KillMeButtonPressed", "frames 31");
    }

    /// <summary>
    /// Lists each active obstacle's type, black flag, position to 2 decimals and z angle to 1
    /// decimal, plus each pickup's position, then sorts and joins them. Sorting removes the pool's
    /// order and rounding absorbs small drift, so two runs of one level give equal strings.
    /// </summary>
    static string Layout() => string.Join(";", Active<Obstacle>()
        .Select(o => $"{o.currentType} {o.isSuperBlack} {o.transform.position.x:F2} {o.transform.position.y:F2} {o.transform.eulerAngles.z:F1}")
        .Concat(Active<Pickup>().Select(p => $"{p.transform.position.x:F2} {p.transform.position.y:F2}")).OrderBy(s => s));

    // An item at this spot (a pool hands a gone item out again elsewhere).
    static bool There(Vector3 at) => Active<Obstacle>().Any(o => o.transform.position == at) || Active<Pickup>().Any(p => p.transform.position == at);

    /// <summary>
    /// Pauses first, then quits to the main menu.
    /// </summary>
    void Quit() => Run("call PauseMenu PauseMenuLogic.OnPausedButtonPressed", "call PauseMenu PauseMenuLogic.OnQuit", "frames 1");

    [Fact]
    public void LockedDailyDoesNotStartARound()
    {
        // A fresh install shows the locked icon. Pressing daily leaves the menu up, with no round
        // started and no obstacles.
        Assert.Equal("LockedIcon", Get<Image>("DailyButton").sprite.name);
        Run(Daily, "frames 60");
        Assert.True(Shown("MainMenu"));
        Assert.False(Player.isPlaying() || GameManager.playingDaily);
        Assert.Empty(Active<Obstacle>());
    }

    [Fact]
    public void DailyLaysOutTheSameLevelAllDayAndAnotherForAnotherDate()
    {
        Unlock();
        Assert.Equal("DailyIcon", Get<Image>("DailyButton").sprite.name);
        Run(Daily, "frames 300");
        // Records the layout 300 frames into the round, to compare after quitting and starting the
        // daily again.
        string today = Layout();
        Assert.True(GameManager.playingDaily && Player.isPlaying());
        Assert.NotEmpty(Active<Obstacle>());
        Assert.All(Active<Obstacle>(), o => Assert.True(o.transform.position.magnitude > Radius));
        Quit();
        Run(Daily, "frames 300");
        Assert.Equal(today, Layout());

        // Another date: the level drawn again from the seed DailyChallengeLevel makes of tomorrow's date.
        Quit();
        Run(Daily);
        var level = Get<DailyChallengeLevel>("Main");
        DateTime d = DateTime.UtcNow.AddDays(1);
        const BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
        // Replaces the private random with one seeded from tomorrow as year × 10000 + month × 100
        // + day, so month 3, day 7 adds 307 to the year term. buildLevel then lays the level out
        // from it.
        typeof(DailyChallengeLevel).GetField("random", own).SetValue(level, new System.Random(d.Year * 10000 + d.Month * 100 + d.Day));
        typeof(DailyChallengeLevel).GetMethod("buildLevel", own).Invoke(level, null);
        Run("frames 300");
        Assert.NotEqual(today, Layout());
    }

    [Fact]
    public void DailyItemsFollowTheirSpawnScoreExtraAndGoSixSecondsAfterPassing()
    {
        Unlock();
        Run(Daily, "frames 10");
        // The extra-worth circle sits 60 degrees ahead. A second obstacle sits only 5 degrees
        // ahead, so the player soon passes it. A third sits 120 ahead, turning at 2 on z and
        // swinging 2 along y. All three are 3 units outside the path.
        GameObject extra = Spawn(60, 3, type: SpawnParam.ObstacleType.CIRCLE, extra: true).gameObject, passed = Spawn(5, 3).gameObject, moving = Spawn(120, 3, spin: 2, swing: 2).gameObject;
        // Places a star 60 degrees ahead, a mega jump 150 ahead, and a magnet 5 ahead next to the
        // obstacle that gets passed.
        GameObject star = LayOutPickup(Pickup.EffectType.Star, 60), mega = LayOutPickup(Pickup.EffectType.MegaJump, 150);
        Vector3 passedAt = passed.transform.position, pickupAt = LayOutPickup(Pickup.EffectType.Magnet, 5).transform.position;
        Run("frames 40");
        // After 40 frames the extra obstacle's first child is its circle, drawn with the
        // ShortBlast sprite.
        GameObject circle = extra.transform.GetChild(0).gameObject;
        Assert.Equal("ShortBlast", circle.GetComponent<SpriteRenderer>().sprite.name);
        int score = Player.getScore();
        Run("hit Player " + extra.GetInstanceID());
        // The extra contact is worth 5 times the multiplier. It makes the player invincible and
        // deactivates both the obstacle and its circle.
        Assert.Equal(score + 5 * Player.getScoreMultiplier(), Player.getScore());
        Assert.True(Player.GetComponent<Blast>().isInvincible());
        Assert.False(extra.activeSelf || circle.activeSelf);

        // An extra obstacle fading out lets go of its circle once; the next spawn's circle stays with it.
        Obstacle fading = Spawn(200, 3, type: SpawnParam.ObstacleType.CIRCLE, extra: true);
        fading.suckedIn = true;
        Run("frames 1");
        Assert.False(circle.activeSelf);
        Obstacle next = Spawn(220, 3, type: SpawnParam.ObstacleType.CIRCLE, extra: true);
        Run("frames 2");
        Assert.True(circle.activeSelf && circle.transform.parent == next.transform);
        // 120 frames later, the invincibility from the extra contact has ended.
        Run("frames 120");
        Assert.False(Player.GetComponent<Blast>().isInvincible());

        // The star gives both invincibility and a shield.
        Run("hit Player " + star.GetInstanceID());
        Assert.True(Player.GetComponent<Blast>().isInvincible() && Player.GetComponent<MarioMushroom>().hasShield());

        float z = moving.transform.eulerAngles.z;
        float[] angles = new float[130], distances = new float[130];
        for (int i = 0; i < 130; i++)
        {
            Run("frames 1");
            // Atan2(x, y) measures from +y, matching Spawn's sine and cosine placement, so this is
            // the pickup's angle around the centre.
            angles[i] = (float)Math.Atan2(mega.transform.position.x, mega.transform.position.y) * Mathf.Rad2Deg;
            distances[i] = moving.transform.position.magnitude;
        }
        // Over 130 frames the mega jump pickup sweeps about 14 degrees. The moving obstacle's z
        // angle changes, and its distance from the centre spreads by about 4 for a swing of 2.
        Assert.InRange(angles.Max() - angles.Min(), 13.5f, 14.1f);
        Assert.NotEqual(z, moving.transform.eulerAngles.z);
        Assert.InRange(distances.Max() - distances.Min(), 3.9f, 4.01f);

        // Both passed at frame 17: there at frame 340, gone by 410 (obstacles fade first).
        Run("frames 40");
        // Six seconds at 60 frames a second is 360 frames, so items passed near frame 17 are due
        // to go near frame 377, which falls between this check and the next.
        Assert.True(There(passedAt) && There(pickupAt));
        Run("frames 70");
        Assert.False(There(passedAt) || There(pickupAt));
    }

    [Fact]
    public void DailyBestEarnsStarsWithTheMedalDialogAndStarAchievements()
    {
        // Yesterday's daily best and nine earned stars are written before Unlock restarts the
        // host. The total of 11 below is these 9 plus two.
        EncryptedPlayerPrefs.SetInt("daily_best_" + DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd"), 250);
        EncryptedPlayerPrefs.SetInt("stars_earned", 9);
        Unlock();
        Run(Daily);
        GameOver();
        // A daily run that scores nothing earns no star, so no medal dialog appears. The game-over
        // screen names the score needed for the next star.
        Run("frames 120");
        Assert.False(Shown("RewardMedalDialog"));
        Assert.Equal("Score 75 to earn the next star", Get<TextMeshProUGUI>("NextChallengeText").text);

        Run("call GameOverMenu GameOverMenuLogic.OnQuitPressed", "frames 1", Daily);
        // A score of 160 passes two of the three star marks, so the medal dialog appears as soon
        // as the round ends.
        Player.increaseScore(160);
        GameOver();
        Assert.True(Shown("RewardMedalDialog"));
        Assert.Equal("filledStar filledStar emptyStar", string.Join(" ", new[] { "Star1", "Star2", "Star3" }.Select(s => Get<Image>(s).sprite.name)));
        Assert.Equal("You earned two stars!", Get<TextMeshProUGUI>("RewardText").text);
        // The game-over score stays empty until the dialog is tapped away. The tap after 29 frames
        // leaves it empty, and the tap 40 frames later shows 160.
        Run("frames 29", "tap", "frames 1");
        Assert.Equal("", Get<TextMeshProUGUI>("GameOverScore").text);
        Run("frames 40", "tap", "frames 1");
        Assert.Equal("160", Get<TextMeshProUGUI>("GameOverScore").text);
        // 160 becomes the daily best. 9 stars plus 2 make 11, which passes ten and earns the
        // 10-star achievement along with bronze and silver, while gold stays locked.
        Assert.Equal(160, Player.getHighestScoreDaily());
        Assert.Equal(11, Player.getNumStarsEarned());
        Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { "BRONZE_STAR", "SILVER_STAR", "GOLD_STAR", "10_STARS" }
            .Select(k => PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_EARNED_" + k)));
    }

    [Fact]
    public void DailyLeaderboardNeedsTheServerLogin()
    {
        // The game is set offline before Unlock's start, so the sign-in at startup fails.
        Run("set online false");
        Unlock();
        Run(Daily);
        GameOver();
        // Opening the leaderboard without a login shows the error panel. Dismissing it hides the
        // panel, and no leaderboard scene is requested.
        Run("frames 120", "call GameOverMenu GameOverMenuLogic.LeaderboardClicked", "frames 90");
        Assert.True(Shown("PlayFabError"));
        Run("call GameOverMenu GameOverMenuLogic.PlayFabErrorDismiss", "frames 30");
        Assert.False(Shown("PlayFabError"));
        Assert.DoesNotContain(output, l => l.Contains("PlayFabLeaderboardView"));

        // Back online, achievements retries the sign-in; it fails, so the server login goes by device id.
        Run("set online true", "call GameOverMenu GameOverMenuLogic.AchievementClicked", "frames 5",
            "call GameOverMenu GameOverMenuLogic.LeaderboardClicked");
        // The leaderboard now loads additively over the game-over screen.
        Assert.Contains("scene asked for: PlayFabLeaderboardView (additive)", output);
    }
}
