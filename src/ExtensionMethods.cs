/// <summary>
/// Small helpers used across the game's scripts.
/// </summary>
public static class ExtensionMethods {

	/// <summary>
	/// Maps value linearly from the range min1..max1 onto min2..max2; 5 in 0..10 onto 0..1 gives 0.5.
	/// </summary>
	public static float convertToRange(this float value, float min1, float max1, float min2, float max2) {
		return min2 + (value - min1) * (max2 - min2) / (max1 - min1);
	}
}
