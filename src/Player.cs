/*
 * Moves the player round the CirclePath by angle each frame, turns a fresh touch into a leap that
 * arcs outward and lands after a set number of frames, and raises the score multiplier on each
 * full lap. GameStartedEvent resets the round, and EarnedExtraLife resumes it on the path.
 * Touching a black obstacle without protection ends the round through die. die writes the bests to
 * EncryptedPlayerPrefs, classic and daily separately, before raising PlayerDiedEvent, so the
 * achieved getters report this round only after death. framesSinceExplosion and magnetEnabled are
 * static so powerup scripts can set them.
 */
using System;
using UnityEngine;

/// <summary>
/// Runs round the CirclePath while playing, leaps off it on a touch, explodes obstacles it meets
/// and keeps the score and the bests.
/// </summary>
public class Player : MonoBehaviour {

	/// <summary>
	/// die counts stars by subtracting these values, so NONE to GOLD must stay in ascending order,
	/// 0 to 3.
	/// </summary>
	public enum MedalType {
		NONE,
		BRONZE,
		SILVER,
		GOLD
	}

	// Day's best needed for each medal of the daily tournament.
	public const int BRONZE_SCORE = 75;
	public const int SILVER_SCORE = 150;
	public const int GOLD_SCORE = 250;

	// A normal leap: 60 frames in the air, 45 degrees along the path at 0.75 per frame.
	private const float LEAP_FRAMES = 60f;
	/// <summary>
	/// ObstacleManager spawns obstacles at most this far outside the path, which matches the peak
	/// of a normal leap.
	/// </summary>
	public const float LEAP_HEIGHT = 8f;

	// Degrees from +y, clockwise, as Obstacle and Pickup place things.
	public float playerAngle;
	// Degrees per 60 fps frame.
	public float playerAngleVel = 0.75f;
	public bool dailyUnlockedThisRound;

	// Frames since an explosion powerup went off, -1 when none is active.
	public static int framesSinceExplosion = -1;
	public static bool blackHole;
	public static bool magnetEnabled;

	private CirclePath circlePath;
	private bool playing;
	private int score;
	/// <summary>
	/// Starts at 1 and rises by one each lap. The stored best also defaults to 1, so a round with
	/// no lap is never a new best.
	/// </summary>
	private int scoreMultiplier = 1;
	private bool revivedThisRound;
	/// <summary>
	/// Holds the fraction of a second carried between frames until a whole second can be added to
	/// the stored total.
	/// </summary>
	private float playTime;

	private bool leaping;
	/// <summary>
	/// Counts frames since takeoff and is compared with leapFrames to land. leapFrames and
	/// leapHeight are set at takeoff and differ for a mega leap.
	/// </summary>
	private float leapFrame;
	private float leapFrames;
	private float leapHeight;
	private float leapDegrees;
	private int highestLeapThisRound;
	// A touch that closes a paused screen must not leap as well.
	private bool timeStoppedLastFrame;

	private bool newHighScore;
	private bool newHighScoreDaily;
	private bool newHighestLeap;
	private bool newHighestMultiplier;
	private bool earnedStar;

	void Awake() {
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.EarnedExtraLife>(OnEarnedExtraLife);
		EventManager.Instance.AddListener<GameEventType.ScoreIncreasedEvent>(OnScoreIncreased);
	}

	void Start() {
		updatePosition();
	}

	void OnGameStarted(GameEventType.GameStartedEvent e) {
		score = 0;
		scoreMultiplier = 1;
		playerAngle = 0;
		revivedThisRound = false;
		dailyUnlockedThisRound = false;
		// These statics outlive the round and a scene reload, so each round clears them here.
		framesSinceExplosion = -1;
		blackHole = false;
		magnetEnabled = false;

		leaping = false;
		highestLeapThisRound = 0;
		newHighScore = false;
		newHighScoreDaily = false;
		newHighestLeap = false;
		newHighestMultiplier = false;
		earnedStar = false;

		playing = true;
		updatePosition();
	}

	void OnEarnedExtraLife(GameEventType.EarnedExtraLife e) {
		// The tutorial's retries are not the round's one revival.
		if (!GameManager.tutorialModeOn()) {
			revivedThisRound = true;
		}
		// A revival puts the player straight back on the path at the current angle, even if death
		// came mid-leap.
		leaping = false;
		playing = true;
		updatePosition();
	}

	void OnScoreIncreased(GameEventType.ScoreIncreasedEvent e) {
		GameObject go;
		if (PoolManager.pointsPool.TryGetNextObject(e.position, Quaternion.identity, out go)) {
			if (go) {
				go.GetComponent<PointsText>().initWithPoints(e.points, e.position, e.extraPoints);
			}
		}
	}

	public bool isPlaying() {
		return playing;
	}

	public int getScore() {
		return score;
	}

	public void increaseScore(int points) {
		score += points;
	}

	public int getScoreMultiplier() {
		return scoreMultiplier;
	}

	public void addTinyBlast() {
		Blast blast = GetComponent<Blast>();
		if (!blast) {
			blast = gameObject.AddComponent<Blast>();
		}
		blast.ApplyTinyBlast();
	}

	// Bests, kept in EncryptedPlayerPrefs.

	public int getHighestScore() {
		return EncryptedPlayerPrefs.GetInt("highscore", 0);
	}

	public int getHighestDistanceAllTime() {
		return EncryptedPlayerPrefs.GetInt("highest_leap", 0);
	}

	public int getHighestMultiplierAllTime() {
		return EncryptedPlayerPrefs.GetInt("highest_multiplier", 1);
	}

	// The key holds the UTC date, so the day's best counts for that day only.
	private static string dailyKey() {
		return "daily_best_" + DateTime.UtcNow.ToString("yyyy-MM-dd");
	}

	public int getHighestScoreDaily() {
		return EncryptedPlayerPrefs.GetInt(dailyKey(), 0);
	}

	public int getNumStarsEarned() {
		return EncryptedPlayerPrefs.GetInt("stars_earned", 0);
	}

	/// <summary>
	/// The thresholds are inclusive: 150 gives SILVER, 149 gives BRONZE and 74 gives NONE.
	/// </summary>
	private static MedalType medalFor(int dailyScore) {
		if (dailyScore >= GOLD_SCORE) {
			return MedalType.GOLD;
		} else if (dailyScore >= SILVER_SCORE) {
			return MedalType.SILVER;
		} else if (dailyScore >= BRONZE_SCORE) {
			return MedalType.BRONZE;
		}
		return MedalType.NONE;
	}

	public MedalType medalAchievedThisTournament() {
		return medalFor(getHighestScoreDaily());
	}

	// Whether this round set a new best; read after death.

	public bool achievedHighScore() {
		return newHighScore;
	}

	public bool achievedHighScoreDaily() {
		return newHighScoreDaily;
	}

	public bool achievedHighestLeap() {
		return newHighestLeap;
	}

	public bool achievedHighestMultiplier() {
		return newHighestMultiplier;
	}

	public bool earnedStarThisRound() {
		return earnedStar;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (!playing) {
			return;
		}
		if (other.CompareTag("Obstacle")) {
			Obstacle obstacle = other.GetComponent<Obstacle>();
			// Invincibility is checked before the shield, so an invincible player keeps the shield
			// through black hits.
			if (!obstacle.isSuperBlack) {
				obstacle.Explode(true);
			} else if (isInvincible()) {
				obstacle.Explode(true);
			} else if (hasShield()) {
				obstacle.Explode();
				GetComponent<MarioMushroom>().LoseShield();
			} else {
				die();
			}
		} else if (other.CompareTag("Pickup")) {
			Pickup pickup = other.GetComponent<Pickup>();
			if (pickup.isReady()) {
				pickup.ApplyPickup();
			}
		}
	}

	private bool isInvincible() {
		Blast blast = GetComponent<Blast>();
		return blast && blast.isInvincible();
	}

	private bool hasShield() {
		MarioMushroom mushroom = GetComponent<MarioMushroom>();
		return mushroom && mushroom.hasShield();
	}

	private void startLeap() {
		leaping = true;
		leapFrame = 0;
		leapDegrees = 0;
		leapFrames = LEAP_FRAMES;
		leapHeight = LEAP_HEIGHT;
		MegaJump megaJump = GetComponent<MegaJump>();
		// useForLeap is asked only when MegaJump is attached, and using it swaps in 140 frames and
		// a height of 14.
		if (megaJump && megaJump.useForLeap()) {
			leapFrames = MegaJump.LEAP_FRAMES;
			leapHeight = MegaJump.LEAP_HEIGHT;
		}
		EventManager.Instance.TriggerEvent(new GameEventType.JumpStarted());
	}

	private void land() {
		leaping = false;
		// At 60 fps a normal leap travels about 60 × 0.75 = 45 degrees, so distance comes out near
		// 45.
		int distance = Mathf.RoundToInt(leapDegrees);
		if (distance > highestLeapThisRound) {
			highestLeapThisRound = distance;
		}
		SocialManager.CheckForDistanceAchievement(distance);
	}

	private void completeLoop() {
		scoreMultiplier++;
		EventManager.Instance.TriggerEvent(new GameEventType.CompletedLoopEvent(scoreMultiplier));
	}

	private void die() {
		playing = false;

		// Only classic rounds touch the all-time bests, while a daily round updates only the day's
		// best and stars.
		if (!GameManager.playingDaily) {
			if (score > getHighestScore()) {
				EncryptedPlayerPrefs.SetInt("highscore", score);
				newHighScore = true;
				SocialManager.reportScore(score);
			}
			if (highestLeapThisRound > getHighestDistanceAllTime()) {
				EncryptedPlayerPrefs.SetInt("highest_leap", highestLeapThisRound);
				newHighestLeap = true;
				SocialManager.reportHighestLeap(highestLeapThisRound);
			}
			if (scoreMultiplier > getHighestMultiplierAllTime()) {
				EncryptedPlayerPrefs.SetInt("highest_multiplier", scoreMultiplier);
				newHighestMultiplier = true;
			}
		} else {
			int dailyBest = getHighestScoreDaily();
			if (score > dailyBest) {
				MedalType oldMedal = medalFor(dailyBest);
				MedalType newMedal = medalFor(score);
				EncryptedPlayerPrefs.SetInt(dailyKey(), score);
				newHighScoreDaily = true;
				// One star for each medal step reached today.
				if (newMedal > oldMedal) {
					// Going from a best of 80 (BRONZE, 1) to 260 (GOLD, 3) adds two stars.
					EncryptedPlayerPrefs.SetInt("stars_earned", getNumStarsEarned() + (int)newMedal - (int)oldMedal);
					earnedStar = true;
				}
			}
		}

		bool possibleRevival = !revivedThisRound && !GameManager.tutorialModeOn();
		// choseSkull and willShowStaticAd are always false when the event is raised from here.
		EventManager.Instance.TriggerEvent(new GameEventType.PlayerDiedEvent(possibleRevival, false, false));
	}

	private void addPlayTime() {
		playTime += Time.deltaTime;
		if (playTime >= 1f) {
			// With 1.7 seconds gathered, 1 is stored and 0.7 is kept for later.
			int seconds = (int)playTime;
			playTime -= seconds;
			EncryptedPlayerPrefs.SetInt("playtime", EncryptedPlayerPrefs.GetInt("playtime", 0) + seconds);
		}
	}

	private void updatePosition() {
		if (!circlePath) {
			circlePath = GameObject.Find("CirclePath").GetComponent<CirclePath>();
		}
		float distance = circlePath.getRadius();
		// At leapFrame 30 of 60 the sine is 1, so the player is LEAP_HEIGHT outside the radius. At
		// frames 0 and 60 the player is back on the path.
		if (leaping) {
			// Outward along an arc and back onto the path.
			distance += leapHeight * Mathf.Sin(Mathf.PI * leapFrame / leapFrames);
		}
		// Sine for x and cosine for y put angle 0 at the top, (0, r), and angle 90 at the right,
		// (r, 0).
		float x = Mathf.Sin(Mathf.Deg2Rad * playerAngle) * distance;
		float y = Mathf.Cos(Mathf.Deg2Rad * playerAngle) * distance;
		transform.position = new Vector3(x, y, 0);
	}

	void Update() {
		if (!playing) {
			return;
		}

		addPlayTime();

		bool timeStopped = Time.timeScale == 0;
		// A leap starts only from the path, on a touch that began this frame, and not in the frame
		// right after time restarts.
		if (!leaping && !timeStopped && !timeStoppedLastFrame && Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				startLeap();
			}
		}
		timeStoppedLastFrame = timeStopped;

		// Per 60 fps frame, on scaled time, so a pause stops the run.
		float frames = Time.deltaTime * 60f;
		float step = playerAngleVel * frames;
		playerAngle += step;

		if (leaping) {
			leapFrame += frames;
			leapDegrees += step;
			if (leapFrame >= leapFrames) {
				land();
			}
		}

		// Subtracting keeps the overshoot, so 360.5 becomes 0.5 and the lap counts once.
		if (playerAngle >= 360f) {
			playerAngle -= 360f;
			completeLoop();
		}

		updatePosition();
	}
}
