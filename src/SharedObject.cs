using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Strings and colours handed from the menu scene to the game scene.
/// </summary>
public class SharedObject
{
	private static Dictionary<string, string> strings = new Dictionary<string, string>();
	private static Dictionary<string, Color> colors = new Dictionary<string, Color>();

	public static void SetString(string key, string value)
	{
		strings[key] = value;
	}

	public static string GetString(string key)
	{
		return strings.ContainsKey(key) ? strings[key] : string.Empty;
	}

	public static void SetColor(string key, Color value)
	{
		colors[key] = value;
	}

	public static Color GetColor(string key)
	{
		return colors.ContainsKey(key) ? colors[key] : Color.white;
	}
}
