/*
 * Exposes fixed text keys as read-only properties. Each property looks up its text again on every
 * read through SmartLocalization's LanguageManager, and nothing is cached here.
 */
using SmartLocalization;

/// <summary>
/// Texts the scripts build themselves, each read from the language file by its key.
/// </summary>
public static class LocalizationManager {

	// Share texts hold {0} for the score.
	public static string HighScoreShareTournament { get { return GetText("HighScoreShareTournament"); } }
	public static string HighScoreShareClassic { get { return GetText("HighScoreShareClassic"); } }
	public static string Phase { get { return GetText("Phase"); } }
	public static string RemoveAllAdsFor { get { return GetText("RemoveAllAdsFor"); } }
	public static string EarnedExtraLife { get { return GetText("EarnedExtraLife"); } }
	public static string Score { get { return GetText("Score"); } }
	public static string ToEarnNextStar { get { return GetText("ToEarnNextStar"); } }
	public static string ASingleStar { get { return GetText("ASingleStar"); } }
	public static string TwoStars { get { return GetText("TwoStars"); } }
	public static string AllThreeStars { get { return GetText("AllThreeStars"); } }
	public static string ErrorGooglePlay { get { return GetText("ErrorGooglePlay"); } }
	public static string Version { get { return GetText("Version"); } }

	/// <summary>
	/// Every property goes through here, so a key missing from the language file yields whatever
	/// GetTextValue returns for it.
	/// </summary>
	static string GetText(string key) {
		return LanguageManager.Instance.GetTextValue(key);
	}
}
