/*
 * Assembles the whole scene in code. The small helpers create named objects with components. Build
 * adds the managers to one Main object, fills SpriteManager's sprite fields, then builds the
 * world, the pool prefabs and the canvas UI, handing each piece to the field that uses it. Later
 * steps read what earlier ones made: the path and prefabs take the sprites set by the reflection
 * loop, and the menus receive the Player component made with the world. Two large menus are split
 * into their own methods, and the settings menu's logic is returned so Build can attach the
 * not-authenticated dialog.
 */
using System.Reflection;
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the game's scene as the engine's scene file would: every object the code finds by name, every menu,
/// dialog and popup with its inspector fields wired, and the prefabs the pools clone. Art is blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Every helper below creates its object through this one. With no parent the object stays at
    /// the scene root. Passing false to SetParent keeps the new object's local position, rotation
    /// and scale as created, rather than adjusting them to hold a world placement.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Text defaults to empty, and Host.Show leaves empty text out of an object's line.
    /// </summary>
    static TextMeshProUGUI Tmp(string name, GameObject parent, string text = "", bool active = true)
    {
        TextMeshProUGUI t = Obj(name, parent, active).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent, bool active = true) => Obj(name, parent, active).AddComponent<Image>();

    /// <summary>
    /// A button is an Image object with a Button added, so callers can fetch either component from
    /// the returned object, as the settings and game-over menus do.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, bool active = true)
    {
        GameObject g = Img(name, parent, active).gameObject;
        g.AddComponent<Button>();
        return g;
    }

    /// <summary>
    /// Every popup gets the scale animation and a CanvasGroup. BuildSettingsMenu reads the
    /// ScaleAnimationPopup back from its popup, and Host.Show reports a popup's alpha from this
    /// CanvasGroup before any other component's.
    /// </summary>
    static GameObject Popup(string name, GameObject parent, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.AddComponent<ScaleAnimationPopup>();
        g.AddComponent<CanvasGroup>();
        return g;
    }

    /// <summary>
    /// Adds a child named after the key, holding a legacy Text and a LocalizedText that stores the
    /// key; for example, key "Play" gives a child named "PlayLabel". The Text itself is left
    /// without content.
    /// </summary>
    static void Label(GameObject parent, string key)
    {
        GameObject g = Obj(key + "Label", parent);
        g.AddComponent<Text>();
        g.AddComponent<LocalizedText>().localizedKey = key;
    }

    /// <summary>
    /// The sprite may be null, which leaves a blank renderer. The renderer is returned so a caller
    /// can reach the object through its gameObject, as the one-line pool prefabs do.
    /// </summary>
    static SpriteRenderer Sprite(GameObject g, Sprite sprite = null)
    {
        SpriteRenderer r = g.AddComponent<SpriteRenderer>();
        r.sprite = sprite;
        return r;
    }

    /// <summary>
    /// Returns the same object, so marking and assigning a prefab fit in one expression.
    /// </summary>
    static GameObject Prefab(GameObject g)
    {
        Engine.Prefab(g);
        return g;
    }

    /// <summary>
    /// Builds in a fixed order: managers, world, pool prefabs, then UI. Later steps read what
    /// earlier ones made, such as the filled-in SpriteManager fields and the Player component the
    /// menus are handed.
    /// </summary>
    public static void Build()
    {
        // Main: the managers.
        GameObject main = Obj("Main");
        GameManager gameManager = main.AddComponent<GameManager>();
        main.AddComponent<EventManager>();
        PoolManager pools = main.AddComponent<PoolManager>();
        main.AddComponent<ObstacleManager>();
        main.AddComponent<PickupManager>();
        TutorialManager tutorial = main.AddComponent<TutorialManager>();
        main.AddComponent<DailyChallengeLevel>();
        AdManager adManager = main.AddComponent<AdManager>();
        main.AddComponent<SharingManager>();
        main.AddComponent<SocialManager>();
        RateGameManager rateGame = main.AddComponent<RateGameManager>();
        main.AddComponent<PlayFabManager>();
        main.AddComponent<AnalyticsManager>();
        SpriteManager sprites = main.AddComponent<SpriteManager>();
        // GetFields with no flags returns the public fields. Each field typed Sprite gets a new
        // Sprite named after the field, so the field WhiteCircle holds a sprite named
        // "WhiteCircle". This runs before the path, the prefabs and the game-over stars read those
        // fields, so they find these placeholders.
        foreach (FieldInfo f in typeof(SpriteManager).GetFields())
            if (f.FieldType == typeof(Sprite)) f.SetValue(sprites, new Sprite(f.Name));

        // The world.
        GameObject camera = Obj("Main Camera");
        camera.AddComponent<Camera>().backgroundColor = new Color(0.2f, 0.3f, 0.5f);
        camera.AddComponent<CameraMotionBlur>();

        GameObject playerObject = Obj("Player");
        Sprite(playerObject);
        // Kinematic, so forces and gravity from the physics step do not move the player.
        playerObject.AddComponent<Rigidbody2D>().isKinematic = true;
        playerObject.AddComponent<CircleCollider2D>();
        Player player = playerObject.AddComponent<Player>();
        Sprite(Obj("Thorns", playerObject)).gameObject.AddComponent<RotatePlayerThorns>();

        GameObject path = Obj("CirclePath");
        Sprite(path, sprites.OutlineCircle);
        path.AddComponent<CirclePath>();
        path.AddComponent<RotateObject>();

        GameObject gravity = Obj("GravityBoundingCircle");
        // Starts disabled. BlackHole.ApplyEffect finds this object by the name
        // GravityBoundingCircle and switches the effect on, then off again when its time runs out.
        // Host.Show reads the same name for its gravity flag.
        gravity.AddComponent<GravityEffect>().enabled = false;

        GameObject pattern = Obj("BackgroundQuadPattern");
        pattern.AddComponent<MeshRenderer>();
        PatternLogic patternLogic = pattern.AddComponent<PatternLogic>();
        patternLogic.patterns = new[] { new Material("Pattern1"), new Material("Pattern2"), new Material("Pattern3"), new Material("Pattern4") };
        patternLogic.MainMenuPattern = new Material("MainMenuPattern");
        patternLogic.player = player;

        Obj("WorldSpaceCanvas");

        // Prefabs for the pools.
        GameObject obstacle = Prefab(Obj("Obstacle"));
        obstacle.tag = "Obstacle";
        Sprite(obstacle);
        obstacle.AddComponent<Rigidbody2D>();
        obstacle.AddComponent<Obstacle>();
        obstacle.AddComponent<CircleObstacle>().enabled = false;
        obstacle.AddComponent<CircleCollider2D>().enabled = false;
        obstacle.AddComponent<RectObstacle>().enabled = false;
        obstacle.AddComponent<BoxCollider2D>().enabled = false;
        obstacle.AddComponent<TriangleObstacle>().enabled = false;
        obstacle.AddComponent<PolygonCollider2D>().enabled = false;
        obstacle.AddComponent<TubeObstacle>().enabled = false;
        obstacle.AddComponent<CapsuleCollider2D>().enabled = false;
        pools.ObstaclePrefab = obstacle;

        GameObject explosionSprite = Prefab(Obj("ExplosionSprite"));
        Sprite(explosionSprite, sprites.WhiteCircle);
        explosionSprite.AddComponent<ExplosionSprite>();
        pools.ExplosionSpritePrefab = explosionSprite;
        // The same prefab object is stored both in the pool manager and in SpriteManager.
        sprites.ExplosionSpritePrefab = explosionSprite;

        GameObject particles = Prefab(Obj("ObstacleExplosion"));
        particles.AddComponent<ParticleSystem>();
        pools.ObstacleExplosionPrefab = particles;

        GameObject points = Prefab(Obj("PointsText"));
        points.AddComponent<TextMeshProUGUI>();
        points.AddComponent<PointsText>();
        pools.PointsPrefab = points;

        // These three prefabs are only a sprite renderer each. The extra-point circle gets the
        // white circle, and the other two stay blank.
        pools.RadialGradientPrefab = Prefab(Sprite(Obj("RadialGradient")).gameObject);
        pools.ExtraPointCirclePrefab = Prefab(Sprite(Obj("ExtraPointCircle"), sprites.WhiteCircle).gameObject);
        pools.BokehPrefab = Prefab(Sprite(Obj("Bokeh")).gameObject);

        GameObject spike = Prefab(Obj("Spike"));
        Sprite(spike, sprites.Spike);
        spike.AddComponent<Rigidbody2D>();
        spike.AddComponent<CircleCollider2D>();
        spike.AddComponent<Spike>();
        pools.SpikePrefab = spike;

        // The pickup's sprite sits on a child named Sprite rather than on the pickup object. The
        // pickup object itself carries the Pickup tag and the collider.
        GameObject pickup = Obj("Pickup");
        pickup.tag = "Pickup";
        pickup.AddComponent<CircleCollider2D>();
        pickup.AddComponent<Pickup>();
        Sprite(Obj("Sprite", pickup));
        Engine.Prefab(pickup);
        pools.PickupPrefab = pickup;

        GameObject line = Prefab(Obj("Line"));
        Sprite(line);
        line.AddComponent<LineObject>();
        pools.LinePrefab = line;

        // The UI.
        GameObject canvas = Obj("Canvas");

        GameObject mainMenu = Obj("MainMenu", canvas);
        MainMenuLogic mainMenuLogic = mainMenu.AddComponent<MainMenuLogic>();
        Label(Btn("PlayButton", mainMenu), "Play");
        // Made with Img so the Image can go straight into dailyIcon. The Button and the localized
        // label then join the same object, giving what Btn would make.
        mainMenuLogic.dailyIcon = Img("DailyButton", mainMenu);
        mainMenuLogic.dailyIcon.sprite = new Sprite("DailyIcon");
        mainMenuLogic.dailyIcon.gameObject.AddComponent<Button>();
        Label(mainMenuLogic.dailyIcon.gameObject, "Daily");
        mainMenuLogic.achievementStatText = Tmp("AchievementStat", mainMenu);
        Btn("SettingsMenuButton", mainMenu);
        // The legacy Text is added first, and PreciseLocaleText joins the same object through the
        // returned component's gameObject.
        Obj("LocaleText", mainMenu).AddComponent<Text>().gameObject.AddComponent<PreciseLocaleText>();

        GameObject pauseButton = Btn("PauseButton", canvas);
        pauseButton.AddComponent<PauseButtonLogic>();
        // Created inactive, and the pause menu logic is the one component handed it here.
        GameObject settingsButton = Btn("SettingsButton", canvas, false);

        GameObject pauseMenu = Popup("PauseMenu", canvas);
        PauseMenuLogic pauseLogic = pauseMenu.AddComponent<PauseMenuLogic>();
        pauseLogic.settingsButton = settingsButton;
        pauseLogic.player = player;
        Label(pauseMenu, "Paused");
        Btn("ContinueButton", pauseMenu);
        Btn("QuitButton", pauseMenu);

        GameObject speechBubble = Obj("SpeechBubble", canvas);
        // The bubble's component is given the pause button, and the tutorial manager on Main is
        // given the bubble, linking this UI back to the managers.
        speechBubble.AddComponent<SpeechBubble>().pause = pauseButton;
        Label(speechBubble, "TapToLeap");
        tutorial.speechBubble = speechBubble;

        GameObject phaseText = Obj("PhaseText", canvas);
        phaseText.AddComponent<TextMeshProUGUI>();
        phaseText.AddComponent<PhaseTextLogic>();

        GameObject guiText = Obj("GUIText", canvas);
        GUITextManager guiTextManager = guiText.AddComponent<GUITextManager>();
        guiTextManager.NewMultiplierText = Tmp("NewMultiplierText", guiText);
        guiTextManager.MultiplierText = Tmp("MultiplierText", guiText);

        GameObject optIn = Obj("OptInMenu", canvas);
        optIn.AddComponent<CanvasGroup>();
        OptInMenu optInMenu = optIn.AddComponent<OptInMenu>();
        // Both opt-in buttons pulse through AnimatedScaleButton, which advances on unscaled time,
        // so they keep moving while the time scale is zero.
        optInMenu.playVideoButton = Btn("PlayVideoButton", optIn);
        optInMenu.playVideoButton.AddComponent<AnimatedScaleButton>();
        optInMenu.noThanksButton = Btn("NoThanksButton", optIn);
        optInMenu.noThanksButton.AddComponent<AnimatedScaleButton>();
        Label(optInMenu.noThanksButton, "NoThanks");
        optInMenu.playVideoIcon = Img("PlayVideoIcon", optIn);
        optInMenu.optInText = Tmp("OptInText", optIn);
        optInMenu.player = player;
        optInMenu.adManager = adManager;

        GameObject rewardFailed = Popup("RewardFailedDialog", canvas);
        rewardFailed.AddComponent<RewardFailedDialog>();
        Label(rewardFailed, "VideoFailed");

        // The game-over menu is built before the settings menu. BuildSettingsMenu returns its
        // logic so the not-authenticated popup, built here on the canvas, can be assigned to it.
        BuildGameOverMenu(canvas, player);
        SettingsMenuLogic settings = BuildSettingsMenu(canvas);

        settings.NotAuthDialog = Popup("NotAuthenticated", canvas);
        Tmp("NotAuthText", settings.NotAuthDialog);

        GameObject purchaser = Obj("Purchaser", canvas);
        purchaser.AddComponent<Purchaser>();
        purchaser.AddComponent<InAppPurchaseManager>();
        Popup("PurchaseSuccessful", canvas);
        Popup("PurchaseFailed", canvas);
        GameObject ask = Popup("PurchaseAsk", canvas);
        Tmp("RemoveAdsText", ask);
        Popup("PurchaseNotAvailable", canvas);
        Popup("PurchaseRestore", canvas);

        // Both dialogs start inactive and are reached through the references given to
        // RateGameManager and GameManager.
        rateGame.rateGameDialog = Popup("RateGameDialog", canvas, false);
        Label(rateGame.rateGameDialog, "RateUs");
        gameManager.loadingDialog = Popup("LoadingDialog", canvas, false);
    }

    /// <summary>
    /// Wires the game-over logic to its parts: the score panel, the stats rows, the button row, the
    /// unlock and error popups, the reward dialog with its three stars, and the share card with its
    /// star states.
    /// </summary>
    static void BuildGameOverMenu(GameObject canvas, Player player)
    {
        GameObject menu = Obj("GameOverMenu", canvas);
        menu.AddComponent<CanvasGroup>();
        GameOverMenuLogic logic = menu.AddComponent<GameOverMenuLogic>();
        logic.player = player;
        logic.GameOverPanelBG = Img("GameOverPanelBG", menu);
        logic.panel = Obj("Panel", menu);
        Label(logic.panel, "GameOver");
        logic.GameOverScore = Tmp("GameOverScore", logic.panel);
        // The score text pulses with AnimatedScaleButton even though it is not a button.
        logic.GameOverScore.gameObject.AddComponent<AnimatedScaleButton>();
        logic.GameOverHighestScore = Tmp("GameOverHighestScore", logic.panel);
        logic.highScoreStatMedalIcon = Img("HighScoreStatMedalIcon", logic.panel);

        logic.StatsPanel = Obj("StatsPanel", menu);
        logic.HighScoreStat = Obj("HighScoreStat", logic.StatsPanel);
        Label(logic.HighScoreStat, "NewBest");
        logic.HighLeapStat = Obj("HighLeapStat", logic.StatsPanel);
        logic.highDistanceText = Tmp("HighDistanceText", logic.HighLeapStat);
        logic.MultiplierStat = Obj("MultiplierStat", logic.StatsPanel);
        logic.multiplierText = Tmp("MultiplierStatText", logic.MultiplierStat);
        logic.AchievementStat = Obj("AchievementStat", logic.StatsPanel);
        Label(logic.AchievementStat, "NewAchievement");
        logic.NextChallengeStat = Obj("NextChallengeStat", logic.StatsPanel);
        logic.nextChallengeText = Tmp("NextChallengeText", logic.NextChallengeStat);
        logic.nextChallengeMedalIcon = Img("NextChallengeMedalIcon", logic.NextChallengeStat);

        logic.buttons = Obj("Buttons", menu);
        logic.shareButton = Btn("ShareButton", logic.buttons);
        logic.loadingScreenshotIcon = Img("LoadingScreenshotIcon", logic.buttons, false).gameObject;
        logic.NoAdsButton = Btn("NoAdsButton", logic.buttons);
        // NoAdsImage is the Image that Btn put on the NoAds button itself, not a separate object.
        logic.NoAdsImage = logic.NoAdsButton.GetComponent<Image>();
        Btn("LeaderboardButton", logic.buttons);
        Btn("AchievementButton", logic.buttons);
        logic.NewAchievementButton = Btn("NewAchievementButton", logic.buttons, false);
        logic.quitImage = Img("QuitImage", logic.buttons).gameObject;
        logic.buttonImage = Img("ButtonImage", logic.buttons).gameObject;
        logic.restartButton = Btn("RestartButton", menu, false);
        Label(logic.restartButton, "Restart");

        logic.UnlockedDaily = Popup("UnlockedDaily", menu, false);
        Label(logic.UnlockedDaily, "DailyUnlocked");
        // Both fields point at the one UnlockedDaily popup, so showing or hiding through either
        // one acts on the same object.
        logic.newModeUnlocked = logic.UnlockedDaily;
        logic.PlayFabError = Popup("PlayFabError", menu, false);
        Label(logic.PlayFabError, "LeaderboardError");

        GameObject reward = Obj("RewardMedalDialog", menu, false);
        logic.rewardMedalDialog = (RectTransform)reward.transform;
        logic.rewardCanvasGroup = reward.AddComponent<CanvasGroup>();
        Label(reward, "DailyReward");
        GameObject stars = Obj("Stars", reward);
        Tmp("RewardText", reward);
        logic.star1 = Img("Star1", stars);
        logic.star2 = Img("Star2", stars);
        logic.star3 = Img("Star3", stars);
        // The stars start on SpriteManager's empty-star sprite, read through GenericSingleton. By
        // this point Build has added SpriteManager to Main and filled its Sprite fields.
        foreach (Image star in new[] { logic.star1, logic.star2, logic.star3 })
            star.sprite = GenericSingleton<SpriteManager>.Instance.emptyStar;

        GameObject card = Obj("ShareCard", menu);
        Tmp("ScreenshotScore", card).gameObject.AddComponent<ScreenshotScore>();
        Tmp("ScreenshotDate", card).gameObject.AddComponent<ScreenshotDate>();
        GameObject cardStars = Obj("ScreenshotStar", card);
        ScreenshotStar screenshotStar = cardStars.AddComponent<ScreenshotStar>();
        // The one-, two- and three-star variants start inactive, while the above and below stars
        // start active.
        screenshotStar.oneStar = Obj("OneStar", cardStars, false);
        screenshotStar.twoStars = Obj("TwoStars", cardStars, false);
        screenshotStar.threeStars = Obj("ThreeStars", cardStars, false);
        screenshotStar.aboveStar = Obj("AboveStar", cardStars);
        screenshotStar.belowStar = Obj("BelowStar", cardStars);
    }

    static SettingsMenuLogic BuildSettingsMenu(GameObject canvas)
    {
        GameObject menu = Popup("SettingsMenu", canvas);
        // autoAdjustForTablet is set on the ScaleAnimationPopup that Popup added.
        menu.GetComponent<ScaleAnimationPopup>().autoAdjustForTablet = true;
        SettingsMenuLogic logic = menu.AddComponent<SettingsMenuLogic>();
        logic.panelDialog = Obj("SettingsPanel", menu);
        logic.VersionText = Tmp("VersionText", menu);
        Img("SoundIcon", menu);
        Img("MusicIcon", menu);
        GameObject leaderboard = Btn("SettingsLeaderboardButton", menu);
        // Each settings button's Image and Button come from the one object Btn returned.
        logic.leaderboardImage = leaderboard.GetComponent<Image>();
        logic.leaderboardButton = leaderboard.GetComponent<Button>();
        GameObject achievement = Btn("SettingsAchievementButton", menu);
        logic.achievementImage = achievement.GetComponent<Image>();
        logic.achievementButton = achievement.GetComponent<Button>();
        logic.loadingIcons = Img("LoadingIcons", menu, false).gameObject;
        return logic;
    }
}
