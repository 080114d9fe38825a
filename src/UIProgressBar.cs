using UnityEngine;

/// <summary>
/// A bar whose filler is scaled along X to its share, from 0 to 1.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	public Transform filler;

	public void SetFillerSize(float size)
	{
		filler.localScale = new Vector3(size, filler.localScale.y, filler.localScale.z);
	}
}
