// Stands in for the PlayerPrefsExt package: a bool kept as a PlayerPrefs int (0 false, else true).
using UnityEngine;

public static class PlayerPrefsExt
{
    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }
}
