using UnityEngine;

/// <summary>
/// Ints kept through PlayerPrefs, saved at once so they outlive the run.
/// </summary>
public class ZDatabase
{
	public static void Write(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static int ReadInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
}
