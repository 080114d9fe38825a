using UnityEngine;

/// <summary>
/// Scales a UI object laid out for the design resolution to the screen's.
/// </summary>
public class ScaleManager
{
	public static float designWidth = 1280f;
	public static float designHeight = 720f;

	public static void rescaleImage(GameObject obj)
	{
		float scale = Screen.width / designWidth < Screen.height / designHeight ? Screen.width / designWidth : Screen.height / designHeight;
		obj.transform.localScale = obj.transform.localScale * scale;
	}
}
