/*
 * Wraps PlayerPrefs so each Set also stores a SHA-256 check of the key, the value and a fixed
 * salt, and each Get recomputes that check from the value it reads. Ints and floats are turned
 * into invariant-culture text before hashing.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with a check value stored beside each entry. The value itself stays under its own
/// key, so PlayerPrefs.HasKey still sees it; a value edited by hand reads back as the default.
/// </summary>
public static class EncryptedPlayerPrefs
{
    const string checkSuffix = "_check";
    const string salt = "endless runner";

    static string Check(string key, string value)
    {
        // The key is part of the hash, so a value copied over from another key fails the check.
        // The result is hex text.
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(key + "|" + value + "|" + salt));
        return System.Convert.ToHexString(hash);
    }

    static void Sign(string key, string value)
    {
        PlayerPrefs.SetString(key + checkSuffix, Check(key, value));
    }

    static bool IsValid(string key, string value)
    {
        // A missing key fails here, so Get returns the default.
        return PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + checkSuffix) == Check(key, value);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        Sign(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        int value = PlayerPrefs.GetInt(key, defaultValue);
        return IsValid(key, value.ToString(CultureInfo.InvariantCulture)) ? value : defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        // The "R" round-trip format gives the same text on write and read, so the check matches.
        Sign(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        float value = PlayerPrefs.GetFloat(key, defaultValue);
        return IsValid(key, value.ToString("R", CultureInfo.InvariantCulture)) ? value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        Sign(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        string value = PlayerPrefs.GetString(key, defaultValue);
        return IsValid(key, value) ? value : defaultValue;
    }
}
