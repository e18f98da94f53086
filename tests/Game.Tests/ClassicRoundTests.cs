/*
 * Drives classic rounds through Host command strings and checks obstacle spawning and growth,
 * colliders switching by distance, scoring with the multiplier and score achievements, the phase
 * banner, leaps, pausing, and how the path and thorns turn. Each test reaches a classic round
 * through PlayClassic. It then runs frames, taps and contact reports, and reads the results back
 * through the GameTest helpers, the Player component and PlayerPrefs. Timings are counted in
 * frames, so the asserted values hold only for the frame counts given.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class ClassicRoundTests : GameTest
{
    /// <summary>
    /// This runs after the base constructor has started the scene. Fixing the seed at 3 makes the
    /// random spawns repeat from run to run, and the counts and objects found below depend on that.
    /// </summary>
    public ClassicRoundTests() => Random.InitState(3);

    /// <summary>
    /// An obstacle counts as hittable when any of its 2D colliders is enabled.
    /// </summary>
    static bool ColliderOn(Obstacle o) => o.GetComponents<Collider2D>().Any(c => c.enabled);
    /// <summary>
    /// Gives the local z rotation in degrees. Callers compare two readings with Mathf.DeltaAngle,
    /// so a wrap past 360 still gives a small signed difference.
    /// </summary>
    static float Z(string name) => Find(name).transform.localEulerAngles.z;
    /// <summary>
    /// Builds a Host command that reports a contact between the player and the object with this
    /// instance id. If that object has no collider enabled, the command only prints "no contact".
    /// </summary>
    static string Hit(Obstacle o) => "hit Player " + o.gameObject.GetInstanceID();

    // The first round is the tutorial: it ends with its first loop and the round goes on as a classic one.
    void PlayClassic()
    {
        // The 500 frames after the tap carry the player past the tutorial's loop. The assert stops
        // every caller from running its checks inside the tutorial.
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 120", "tap", "frames 500");
        Assert.False(GameManager.tutorialModeOn());
    }

    [Fact]
    public void ObstaclesComeGrowAndSwitchTheirColliderByDistance()
    {
        PlayClassic();
        var all = Active<Obstacle>();
        // The seeded first classic spawn gives at least ten obstacles, at least one of them
        // super-black, and all of them outside the path's radius.
        Assert.True(all.Count >= 10);
        Assert.Contains(all, o => o.isSuperBlack);
        Assert.All(all, o => Assert.True(o.transform.position.magnitude > Radius));

        // One exploded goes back to the pool through init(); the next comes away from the player.
        Obstacle gone = all.First(o => !o.isSuperBlack);
        // Explode deactivates the obstacle and resets its type to NONE, so the pooled object
        // carries nothing into its next spawn.
        gone.Explode();
        Assert.False(gone.gameObject.activeSelf);
        Assert.Equal(SpawnParam.ObstacleType.NONE, gone.currentType);
        // Waits up to 31 single frames and stops at the first frame that shows any growing
        // obstacle.
        for (int i = 0; i < 31 && !Active<Obstacle>().Any(o => o.isGrowing); i++) Run("frames 1");
        Obstacle next = Active<Obstacle>().Single(o => o.isGrowing);
        // Single fails if more than one obstacle is growing. DeltaAngle gives the signed shortest
        // difference, so taking its absolute value checks both sides of the player.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(next.angle, Player.playerAngle)) >= 44);

        // Spawned 60 degrees ahead and 1 unit outside the path. It starts at near-zero scale with
        // its collider off.
        Obstacle near = Spawn(60);
        Assert.True(near.transform.localScale.x < 0.01f);
        Assert.False(ColliderOn(near));
        // At 0.75 degrees a frame, 55 frames cover 41.25 of the 60 degrees. The next 25 frames
        // reach 60 degrees, and 60 frames after that reach 105.
        Run("frames 55"); // grown, the player still 19 degrees short of it
        Assert.False(near.isGrowing);
        // Once growing stops, the scale equals the obstacle's actualScale exactly.
        Assert.Equal(near.actualScale, near.transform.localScale.x);
        Assert.False(ColliderOn(near));
        Run("frames 25"); // abreast
        Assert.True(ColliderOn(near));
        Run("frames 60"); // 45 degrees past
        Assert.False(ColliderOn(near));
    }

    [Fact]
    public void WhiteObstaclesComeOnlyWhereALeapReaches()
    {
        PlayClassic();
        // A tap starts a leap, and the following 70 frames cover the whole leap. reach keeps the
        // largest distance from the centre seen during those frames.
        float reach = 0;
        Run("tap");
        for (int i = 0; i < 70; i++, reach = System.Math.Max(reach, Player.transform.position.magnitude)) Run("frames 1");
        // Makes ten checks 400 frames apart, the first right after the leap. Each white obstacle
        // found is exploded, so the next check sees only newly spawned ones.
        for (int i = 0; i < 10; i++, Run("frames 400"))
            foreach (Obstacle white in Active<Obstacle>().Where(o => !o.isSuperBlack))
            {
                Assert.True(white.transform.position.magnitude <= reach + 0.01f);
                white.Explode();
            }
    }

    [Fact]
    public void ContactsExplodeNearWhiteObstaclesForPointsTimesTheMultiplier()
    {
        PlayClassic();
        // The multiplier is already 2 when the classic round begins.
        Assert.Equal(2, Player.getScoreMultiplier());
        // A plain contact then adds 2 to make 40, and the extra one adds 10 to make 50. Only the
        // second contact crosses the 50 achievement.
        Player.increaseScore(38); // extra-point circles come from a score of 10
        Obstacle plain = Spawn(60);
        // Whether a circle spawn gets an extra-point child is random. Up to 100 spawns are tried,
        // keeping the first whose transform parents another object. First throws if none does.
        Obstacle extra = Enumerable.Range(0, 100).Select(_ => Spawn(60, type: SpawnParam.ObstacleType.CIRCLE))
            .First(o => Engine.Objects.Any(g => g.transform.parent == o.transform));

        // After 55 frames the obstacle is still 19 degrees ahead with its collider off, so the
        // contact changes nothing.
        Run("frames 55", Hit(plain)); // far: its collider is off
        Assert.Equal("no contact", output.Last());
        Assert.Equal(38, Player.getScore());
        Assert.True(plain.gameObject.activeSelf);

        // After 80 frames in total the player is abreast. The contact scores, deactivates the
        // obstacle and leaves an explosion sprite where it stood.
        Run("frames 25", Hit(plain));
        Assert.Equal(40, Player.getScore());
        Assert.False(plain.gameObject.activeSelf);
        Assert.Contains(Active<ExplosionSprite>(), e => e.transform.position == plain.transform.position);
        // A score of 40 is below every score achievement checked here, so the unlock count is
        // still 0.
        Assert.Equal(0, PlayerPrefs.GetInt("numUnlocked", 0));

        Run(Hit(extra));
        Assert.Equal(50, Player.getScore());
        // There is one points text per contact, in order, each showing the points already
        // multiplied.
        Assert.Equal(new[] { "+2", "+10" }, Active<PointsText>().Select(p => p.GetComponent<TextMeshProUGUI>().text));
        Assert.Equal(1, PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_SCORED_50", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("numUnlocked", 0));

        Player.increaseScore(200);
        Spawn(60).Explode(); // one increase past 100 and 250 earns both
        Assert.Equal(1, PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_SCORED_250", 0));
        Assert.Equal(3, PlayerPrefs.GetInt("numUnlocked", 0));
    }

    [Fact]
    public void EachLoopRaisesTheMultiplierAndShowsIt()
    {
        PlayClassic();
        Assert.Equal(2, Player.getScoreMultiplier());
        // 480 frames at 0.75 degrees make 360 degrees, one loop, which raises the multiplier to 3
        // and shows "x3".
        Run("frames 480");
        Assert.Equal(3, Player.getScoreMultiplier());
        Assert.Equal("x3", Get<TextMeshProUGUI>("NewMultiplierText").text);
        Assert.True(Shown("NewMultiplierText"));

        // 3360 frames are seven more loops (2520 degrees), taking the multiplier from 3 to 10 and
        // earning the 10X achievement.
        Run("frames 3360");
        Assert.Equal(10, Player.getScoreMultiplier());
        Assert.Equal(1, PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_MULTIPLIER_10X", 0));
    }

    [Fact]
    public void EveryTwentyExplosionsAPhaseBannerGrowsAndFades()
    {
        PlayClassic();
        // Spawns eighty obstacles at the same spot, 60 degrees ahead.
        var many = Enumerable.Range(0, 80).Select(_ => Spawn(60)).ToList();
        // 80 frames bring the player abreast, so every collider is on and each contact explodes
        // one obstacle.
        Run("frames 80");
        // 80 explosions at one phase step per twenty make four steps, so the banner reads "Phase
        // 5" and the level 5 achievement is earned.
        Run(many.Select(Hit).ToArray());
        Assert.True(Shown("PhaseText"));
        Assert.Equal("Phase 5", Get<TextMeshProUGUI>("PhaseText").text);
        Assert.Equal(1, PlayerPrefs.GetInt("YOUR_ACHIEVEMENT_ID_LEVEL_5", 0));

        // 30 frames later the banner has grown past 0.6 scale and started fading. It is hidden 150
        // frames after it appeared.
        Run("frames 30");
        Transform banner = Find("PhaseText").transform;
        Assert.True(banner.localScale.x > 0.6f);
        Assert.True(Get<TextMeshProUGUI>("PhaseText").color.a < 0.8f);
        Run("frames 120");
        Assert.False(Shown("PhaseText"));
    }

    [Fact]
    public void ATapLeapsOffThePathAndBack()
    {
        PlayClassic();
        int jumps = 0;
        // Counts JumpStarted events, so the check below proves that one tap makes exactly one
        // jump.
        EventManager.Instance.AddListener<GameEventType.JumpStarted>(e => jumps++);
        Run("tap", "frames 30");
        Assert.Equal(1, jumps);
        // 30 frames into the leap the player is more than 7 units beyond the path. 70 frames in,
        // it is back on the radius to 2 decimal places.
        Assert.True(Player.transform.position.magnitude > Radius + 7);
        Run("frames 40");
        Assert.Equal(Radius, Player.transform.position.magnitude, 2);
    }

    [Fact]
    public void PauseStopsTimeUntilContinueAndQuitGoesBackToTheMenu()
    {
        PlayClassic();
        Assert.True(Shown("PauseButton"));
        // Pausing sets timeScale to 0, shows the pause menu and the settings button, and prints
        // the interstitial ad call.
        Run("call PauseMenu PauseMenuLogic.OnPausedButtonPressed", "frames 30");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PauseMenu") && Shown("SettingsButton"));
        Assert.Contains("Java com.crazy.craft.Ads.showInterstitial(interPause)", output);
        float angle = Player.playerAngle;
        Run("call PauseMenu PauseMenuLogic.OnContinue", "frames 30");
        Assert.Equal(1f, Time.timeScale);
        // The player's angle advances only while time runs, so a larger angle shows that play
        // resumed.
        Assert.True(Player.playerAngle > angle);
        Assert.False(Shown("PauseMenu") || Shown("SettingsButton"));

        // Back toggles the pause: the first press pauses and the second continues.
        Run("back", "frames 1");
        Assert.Equal(0f, Time.timeScale);
        Run("back", "frames 1");
        Assert.Equal(1f, Time.timeScale);

        // Losing focus together with an application pause also pauses the game. The menu's
        // continue resumes it.
        Run("focus false", "pause true", "frames 1");
        Assert.Equal(0f, Time.timeScale);
        Run("call PauseMenu PauseMenuLogic.OnContinue", "frames 1");
        Assert.Equal(1f, Time.timeScale);

        // Quitting from the pause menu returns to the main menu, ends play and sets timeScale back
        // to 1.
        Run("call PauseMenu PauseMenuLogic.OnPausedButtonPressed", "call PauseMenu PauseMenuLogic.OnQuit", "frames 1");
        Assert.True(Shown("MainMenu"));
        Assert.False(Player.isPlaying());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ThePathTurnsWithTheMenuOrThePlayerAndTheThornsWithTime()
    {
        float path = Z("CirclePath"), thorns = Z("Thorns");
        Run("frames 15");
        // 0.9 degrees at 3.6 a second takes 0.25 seconds, so 15 frames run at 60 frames a second.
        // The thorns' 90 degrees in that time makes a full turn each second.
        Assert.Equal(-0.9f, Mathf.DeltaAngle(path, Z("CirclePath")), 0.05f); // 3.6 degrees a second
        Assert.Equal(-90f, Mathf.DeltaAngle(thorns, Z("Thorns")), 0.5f); // a turn a second

        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 1"); // the tutorial's bubble stops time
        path = Z("CirclePath");
        thorns = Z("Thorns");
        Run("frames 60");
        Assert.Equal(-1.35f, Mathf.DeltaAngle(path, Z("CirclePath")), 0.05f); // the player's 0.75 a frame
        // Over these 60 frames the thorns keep their angle while the path still turns.
        Assert.Equal(thorns, Z("Thorns"), 0.05f);
    }
}
