using UnityEngine;

/// <summary>
/// State kept between the scenes of one launch: the menu's choices read by the race.
/// </summary>
public class GameModel
{
	public static int controlMode;
	public static float maxSpeed = 40f;
	public static float maxRotate = 17.5f;
	public static int lastCar;
	public static bool gameLoaded;
	public static Vector3 collider;
	public static bool canRecord;
}
