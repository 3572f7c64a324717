// Replacement for the EncryptedPlayerPrefs asset-store script: stores plainly through PlayerPrefs under the given key name.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	// Assigned by the scripts (two different placeholder lists); nothing stored depends on it,
	// so a value saved in one scene reads back in every other.
	public static string[] keys;

	// Unset keys read 0 and "", as PlayerPrefs answers them.
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }

	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static string GetString(string key) { return PlayerPrefs.GetString(key); }

	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
}
