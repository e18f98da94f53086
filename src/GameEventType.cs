/*
 * Declares the game's events as nested subclasses of GameEvent. EventManager finds listeners by
 * each event's exact runtime type, so a handler added for GameEvent itself receives no derived
 * events. Most of these classes carry no data and serve only as keys. The rest hold public fields
 * copied from their constructor arguments.
 */
using UnityEngine;

/// <summary>
/// The game's events. Each one derives from GameEvent and is raised through EventManager.
/// </summary>
public class GameEventType {

	/// <summary>
	/// Base of every event, since EventManager.AddListener and TriggerEvent accept only this type
	/// and its subclasses.
	/// </summary>
	public class GameEvent {
	}

	public class GameStartedEvent : GameEvent {
	}

	public class PlayerDiedEvent : GameEvent {
		/// <summary>
		/// Player.die sets this only when the round has not been revived yet and tutorial mode is
		/// off, and it passes false for the other two flags.
		/// </summary>
		public bool possibleRevival;
		public bool choseSkull;
		public bool willShowStaticAd;
		public PlayerDiedEvent(bool possibleRevival, bool choseSkull, bool willShowStaticAd) {
			this.possibleRevival = possibleRevival;
			this.choseSkull = choseSkull;
			this.willShowStaticAd = willShowStaticAd;
		}
	}

	public class EarnedExtraLife : GameEvent {
	}

	public class VideoFailure : GameEvent {
	}

	public class BackButtonPressed : GameEvent {
	}

	public class AppLostFocus : GameEvent {
	}

	public class QuitGame : GameEvent {
	}

	/// <summary>
	/// ObstacleManager raises it every 20 scoring explosions with the level already raised, so the
	/// first one carries 2.
	/// </summary>
	public class NewLevelReached : GameEvent {
		public int levelNumber;
		public NewLevelReached(int levelNumber) {
			this.levelNumber = levelNumber;
		}
	}

	public class GameOverMenuBeginDispaly : GameEvent {
	}

	public class InvincibilityChanged : GameEvent {
		public bool isInvincible;
		public InvincibilityChanged(bool isInvincible) {
			this.isInvincible = isInvincible;
		}
	}

	/// <summary>
	/// Player raises it after each full lap with the multiplier already raised, so the first lap
	/// reports 2.
	/// </summary>
	public class CompletedLoopEvent : GameEvent {
		public int scoreMultiplier;
		public CompletedLoopEvent(int scoreMultiplier) {
			this.scoreMultiplier = scoreMultiplier;
		}
	}

	/// <summary>
	/// Player.OnScoreIncreased reads only position, points and extraPoints, which it uses to place
	/// a points text.
	/// </summary>
	public class ScoreIncreasedEvent : GameEvent {
		public float angle;
		public float dist;
		public int points;
		public bool isSuperBlack;
		public float playerDistance;
		public Vector3 position;
		public bool extraPoints;
		public ScoreIncreasedEvent(float angle, float dist, int points, bool isSuperBlack, float playerDistance, Vector3 position, bool extraPoints) {
			this.angle = angle;
			this.dist = dist;
			this.points = points;
			this.isSuperBlack = isSuperBlack;
			this.playerDistance = playerDistance;
			this.position = position;
			this.extraPoints = extraPoints;
		}
	}

	public class PowerupCollectedEvent : GameEvent {
		public Pickup.EffectType type;
		public PowerupCollectedEvent(Pickup.EffectType type) {
			this.type = type;
		}
	}

	public class FinishedComboEvent : GameEvent {
	}

	/// <summary>
	/// Player.startLeap raises it after choosing the leap's length, for normal and mega leaps
	/// alike.
	/// </summary>
	public class JumpStarted : GameEvent {
	}

	public class ShieldStatusChanged : GameEvent {
	}

	public class ObstacleExploded : GameEvent {
		public GameObject obstacle;
		public ObstacleExploded(GameObject obstacle) {
			this.obstacle = obstacle;
		}
	}

	public class ShareButtonTapped : GameEvent {
	}

	public class ScreenshotTaken : GameEvent {
	}

	public class ReviewDialogWillBeAttempted : GameEvent {
	}

	public class ReviewDialogTriggeredAttempt : GameEvent {
		public bool wasFirstTime;
		public bool viewGuaranteed;
		/// <summary>
		/// The usedOldDialog argument is stored in viewGuaranteed.
		/// </summary>
		public ReviewDialogTriggeredAttempt(bool wasFirstTime, bool usedOldDialog) {
			this.wasFirstTime = wasFirstTime;
			this.viewGuaranteed = usedOldDialog;
		}
	}

	public class RateGameChoiceMade : GameEvent {
		public string choice;
		public RateGameChoiceMade(string choice) {
			this.choice = choice;
		}
	}

	public class SettingsMenuClosed : GameEvent {
	}

	public class PlayerTriggeredSignInAttempt : GameEvent {
		public bool signInFinishedProcessing;
		public PlayerTriggeredSignInAttempt(bool signInFinishedProcessing) {
			this.signInFinishedProcessing = signInFinishedProcessing;
		}
	}

	public class MoreGamesTapped : GameEvent {
	}

	public class RemoveAdsTapped : GameEvent {
	}

	public class PurchaseSuccessful : GameEvent {
	}

	public class OptedIn : GameEvent {
	}

	public class OptedOut : GameEvent {
	}

	public class LeaderboardsOrAchievementsTapped : GameEvent {
		public string which;
		public LeaderboardsOrAchievementsTapped(string which) {
			this.which = which;
		}
	}

	public class NewAchievementEarned : GameEvent {
		public string name;
		public NewAchievementEarned(string name) {
			this.name = name;
		}
	}
}
