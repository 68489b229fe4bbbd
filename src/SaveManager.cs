/*
 * Wraps PlayerPrefs so scripts can read and write int and float values by key; each getter returns
 * the given default when the key has no stored value.
 */
using UnityEngine;

/// <summary>
/// The game's save, kept in PlayerPrefs so that PlayerPrefs.DeleteAll wipes it.
/// </summary>
public static class SaveManager
{
    public static int GetKey(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    /// <summary>
    /// The default's type picks the overload: GetKey(k, 0) reads an int, while GetKey(k, 0f) reads
    /// a float.
    /// </summary>
    public static float GetKey(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetKey(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetKey(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
}
