/*
 * Plays seeded rounds to check where pickups appear, how the pool reuses them and what each effect
 * does to obstacles, score, visuals and the player. Most tests start with Classic, which seeds
 * Random, fills collected from PowerupCollectedEvent and runs 300 frames of a round. Take pulls a
 * pickup from the pool, types it, waits for it to fade in and can report a hit. Place moves a
 * grown obstacle beside the player. Hit sends every contact through the host's "hit" command and
 * returns that command's output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using E = Pickup.EffectType;

public class PickupTests : GameTest
{
    /// <summary>
    /// Effect types in the order they were reported. It fills only after Classic adds its listener,
    /// and xUnit gives each test a new instance, so it starts empty.
    /// </summary>
    readonly List<E> collected = new List<E>();

    // A classic round: the tutorial marked done, the scene reloaded.
    void Classic()
    {
        TutorialPlayedBefore();
        Random.InitState(4);
        EventManager.Instance.AddListener<GameEventType.PowerupCollectedEvent>(e => collected.Add(e.type));
        Run("call MainMenu MainMenuLogic.OnPlayPressed", "frames 300");
    }

    // A pickup from the pool, placed by setType beside the path, faded in (and hit).
    Pickup Take(E type, bool hit = true)
    {
        PoolManager.pickupPool.TryGetNextObject(Vector3.zero, Quaternion.identity, out GameObject go);
        Pickup p = go.GetComponent<Pickup>();
        p.setType(type, false, true);
        Run("frames 40");
        if (hit) Hit(p);
        return p;
    }

    // A grown obstacle (no tube) moved to this distance from the player.
    Obstacle Place(bool black, float distance)
    {
        Vector3 p = Player.transform.position;
        Obstacle o = Active<Obstacle>().First(x => x.isSuperBlack == black && !x.isGrowing
            && x.currentType != SpawnParam.ObstacleType.TUBE && (x.transform.position - p).magnitude > 12);
        // Moves the obstacle out along the line from the origin through the player, distance units
        // beyond the player. With the player at (0, 10, 0) and distance 2, p * 0.2 is (0, 2, 0),
        // so the obstacle lands at (0, 12, 0).
        o.transform.position = p + p * (distance / p.magnitude);
        Run("frames 1");
        return o;
    }

    /// <summary>
    /// With only a, the player touches a. With b, a touches b, so Hit(spike, black) sends "hit
    /// &lt;spike id&gt; &lt;black id&gt;". The b test uses UnityEngine.Object's bool conversion, so
    /// a destroyed b counts as absent. Output is cleared first, so the returned text holds only
    /// this hit's messages.
    /// </summary>
    string Hit(Component a, Component b = null)
    {
        output.Clear();
        Run($"hit {(b ? a.gameObject.GetInstanceID() + "" : "Player")} {(b ?? a).gameObject.GetInstanceID()}");
        return string.Join("", output);
    }

    [Fact]
    public void PickupsComePlacedByTheirRulesAndApplyOnceHalfFadedIn()
    {
        Classic();
        // setType's angle test does not wrap at 0.
        Player.playerAngle = 120;
        for (int i = 0; i < 600 && Active<Pickup>().Count == 0; i++) Run("frames 1");
        Pickup pickup = Active<Pickup>().Single();
        Vector3 pos = pickup.transform.position;
        bool blackHole = pickup.gameObject.GetComponentInChildren<SpriteRenderer>().sprite.name == "BlackHole";
        Assert.InRange(pos.magnitude, blackHole ? 45 : 10, blackHole ? 55 : 40);
        // Atan2(x, y) measures the angle from the +y axis, and DeltaAngle folds the difference
        // into -180..180. A pickup 20 degrees from the player's angle on either side fails the
        // 24-degree gap.
        float angle = (float)System.Math.Atan2(pos.x, pos.y) * Mathf.Rad2Deg;
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(angle, Player.playerAngle)) >= 24);

        // This hit comes while the pickup is still fading in and must leave it active; the hit
        // after 40 more frames collects it.
        Hit(pickup);
        Assert.True(pickup.gameObject.activeSelf);
        Run("frames 40");
        Hit(pickup);
        Assert.False(pickup.gameObject.activeSelf);
        E type = Assert.Single(collected);
        PickupBehavior effect = Assert.Single(Player.GetComponents<PickupBehavior>());

        // Collecting the same type again adds a second event but reuses the one effect component,
        // as Assert.Same checks.
        Take(type);
        Assert.Equal(new[] { type, type }, collected);
        Assert.Same(effect, Assert.Single(Player.GetComponents<PickupBehavior>()));
    }

    [Fact]
    public void AFullPoolGivesItsOldestPickupForTheNext()
    {
        Classic();
        Run("frames 150"); // one pickup every 7 s
        Pickup oldest = Active<Pickup>().Single();
        Run("frames 4620");
        Assert.Equal(12, Active<Pickup>().Count);
        Vector3 at = oldest.transform.position;
        // 4620 frames are eleven 420-frame intervals, which bring the count to 12. Another 420
        // frames bring one more spawn, yet the count stays 12 and the oldest pickup has moved, so
        // it was reused.
        Run("frames 420");
        Assert.Equal(12, Active<Pickup>().Count);
        Assert.NotEqual(at, oldest.transform.position);
    }

    [Fact]
    public void SetTypeKeepsPickupsApartAndSwapsMegaJumpAndBlackHole()
    {
        Classic();
        bool holes = false, jumps = false;
        for (int i = 0; i < 48; i++)
        {
            if (i % 12 == 0) Active<Pickup>().ForEach(x => x.gameObject.SetActive(false));
            PoolManager.pickupPool.TryGetNextObject(Vector3.zero, Quaternion.identity, out GameObject go);
            // Even passes ask for MegaJump. Odd passes cast i % 7, so i = 1, 3, 5, 7, 9, 11, 13
            // ask for values 1, 3, 5, 0, 2, 4, 6.
            E asked = i % 2 == 0 ? E.MegaJump : (E)(i % 7);
            Pickup p = go.GetComponent<Pickup>();
            p.setType(asked, false);
            float d = p.transform.position.magnitude;
            string got = p.gameObject.GetComponentInChildren<SpriteRenderer>().sprite.name;
            // A black-hole sprite must either come from a BlackHole request in the 45 to 55 ring
            // or from a MegaJump request 35 or farther out. A MegaJump sprite must have been asked
            // for or lie within 20.
            if (got == "BlackHole") Assert.True(asked == E.BlackHole ? d >= 45 && d < 55 : asked == E.MegaJump && d >= 35);
            else if (got == "MegaJump") Assert.True(asked == E.MegaJump || d < 20);
            else Assert.InRange(d, 9.9f, 40);
            holes |= asked == E.MegaJump && got == "BlackHole";
            jumps |= asked != E.MegaJump && got == "MegaJump";
            // A sqrMagnitude of at least 60 keeps centres about 7.75 units apart or more.
            foreach (Pickup q in Active<Pickup>().Where(q => q != p))
                Assert.True((p.transform.position - q.transform.position).sqrMagnitude >= 60);
        }
        Assert.True(holes && jumps);
    }

    [Fact]
    public void MushroomShieldTakesOneBlackHit()
    {
        Classic();
        int shieldChanges = 0;
        // The count of 2 expects one change when the mushroom is collected and one when the black
        // hit uses up the shield.
        EventManager.Instance.AddListener<GameEventType.ShieldStatusChanged>(e => shieldChanges++);
        Take(E.Mushroom);
        Obstacle black = Place(true, 2);
        Hit(black);
        Assert.False(black.gameObject.activeSelf);
        Assert.True(Player.isPlaying());
        Assert.Equal(2, shieldChanges);

        Hit(Place(true, 2));
        Assert.False(Player.isPlaying());
    }

    [Fact]
    public void StarExplodesBlackObstaclesAndShowsThePatternWhileItLasts()
    {
        Classic();
        MeshRenderer pattern = Get<MeshRenderer>("BackgroundQuadPattern");
        Material before = pattern.material;
        Take(E.Star);
        Run("frames 60");
        Assert.True(pattern.enabled);
        Assert.NotSame(before, pattern.material);
        Assert.Equal(0.15f, pattern.material.color.a, 3);
        Obstacle black = Place(true, 2);
        Hit(black);
        Assert.False(black.gameObject.activeSelf);
        Assert.True(Player.isPlaying());

        Run("frames 440");
        Assert.True(pattern.enabled && pattern.material.color.a < 0.15f);
        Run("frames 120");
        Assert.False(pattern.enabled);
    }

    [Fact]
    public void ExplosionSendsSpikesThatBreakBlackObstaclesAndGo()
    {
        Classic();
        Take(E.Explosion);
        Vector3 origin = Player.transform.position;
        // The counter is 0 on collection and grows by one per frame; -1 later marks the explosion
        // as over.
        Assert.Equal(0, Player.framesSinceExplosion);
        Run("frames 10");
        Assert.Equal(16, Spike.spikesInScene);
        Assert.Equal(10, Player.framesSinceExplosion);
        List<Spike> spikes = Active<Spike>();
        Assert.All(spikes, s => Assert.InRange((s.transform.position - origin).magnitude, 2.6f, 2.7f));

        Obstacle black = Place(true, 20);
        int score = Player.getScore();
        Hit(spikes[0], black);
        Assert.False(black.gameObject.activeSelf);
        Assert.False(spikes[0].gameObject.activeSelf);
        Assert.Equal(15, Spike.spikesInScene);
        Assert.True(Player.getScore() > score);

        Run("frames 300");
        Assert.Equal(-1, Player.framesSinceExplosion);
        Assert.Equal(0, Spike.spikesInScene);
        Assert.Empty(Active<Spike>());
    }

    [Fact]
    public void MagnetSwitchesWhiteCollidersOnFartherAway()
    {
        Classic();
        Obstacle white = Place(false, 7);
        Assert.Contains("no contact", Hit(white));
        Take(E.Magnet);
        Assert.True(Player.magnetEnabled);
        white = Place(false, 7);
        Assert.DoesNotContain("no contact", Hit(white));
        Assert.False(white.gameObject.activeSelf);
        Run("frames 600");
        Assert.False(Player.magnetEnabled);
    }

    [Fact]
    public void ThunderboltExplodesEveryWhiteObstacleForPoints()
    {
        Classic();
        Pickup thunderbolt = Take(E.Thunderbolt, false);
        int whites = Active<Obstacle>().Count(o => !o.isSuperBlack), all = Active<Obstacle>().Count;
        Hit(thunderbolt);
        Assert.DoesNotContain(Active<Obstacle>(), o => !o.isSuperBlack);
        Assert.Equal(all - whites, Active<Obstacle>().Count);
        // Each white obstacle is worth the multiplier, so 5 whites at multiplier 2 give 10. This
        // equality needs the score to be 0 before the hit.
        Assert.Equal(whites * Player.getScoreMultiplier(), Player.getScore());
    }

    float Leap()
    {
        float highest = 0;
        Run("tap");
        for (int i = 0; i < 150; i++)
        {
            Run("frames 1");
            highest = System.Math.Max(highest, Player.transform.position.magnitude);
        }
        return highest;
    }

    [Fact]
    public void MegaJumpMakesTheNextLeapLongAndUnlocksSuperJump()
    {
        Classic();
        Take(E.MegaJump);
        Assert.Equal(0, PlayerPrefs.GetInt(SocialManager.SuperJump));
        Assert.InRange(Leap(), 38.9f, 39.1f);
        Assert.Equal(1, PlayerPrefs.GetInt(SocialManager.SuperJump));
        Assert.InRange(Leap(), 32.9f, 33.1f);
    }

    [Fact]
    public void BlackHoleDrawsWhiteObstaclesInThenTheyFadeWithoutPoints()
    {
        Classic();
        GravityEffect gravity = Get<GravityEffect>("GravityBoundingCircle");
        Take(E.BlackHole);
        Assert.True(Player.blackHole && gravity.enabled);
        Obstacle white = Place(false, 10);
        Run("frames 10");
        // Ten frames are enough for a white obstacle placed 10 units out to be caught and pulled
        // within 5 units of the player.
        Assert.True(white.suckedIn && white.gravityEffected);
        Assert.True((white.transform.position - Player.transform.position).magnitude < 5);

        int score = Player.getScore();
        Run("frames 360");
        Assert.False(Player.blackHole || gravity.enabled);
        Assert.True(white.GetComponent<SpriteRenderer>().color.a < 1);
        for (int i = 0; i < 30 && white.gameObject.activeSelf; i++) Run("frames 1");
        Assert.False(white.gameObject.activeSelf);
        Assert.Equal(score, Player.getScore());
    }
}
