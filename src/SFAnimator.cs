using UnityEngine;

/// <summary>
/// Slides a panel in from below the screen, or out again, over animationTime. A panel slid out is
/// switched off.
/// </summary>
public class SFAnimator : MonoBehaviour
{
	public float animationTime = 0.3f;
	public bool animating;
	private Vector3 shownPosition;
	private float elapsed;
	private bool showing;

	protected virtual Vector3 offset
	{
		get { return new Vector3(0f, -Screen.height, 0f); }
	}

	void Awake()
	{
		shownPosition = transform.localPosition;
	}

	public virtual void showAnimation()
	{
		gameObject.SetActive(true);
		beginAnimation(true);
	}

	public virtual void hideAnimation()
	{
		if (gameObject.activeInHierarchy)
		{
			beginAnimation(false);
		}
	}

	private void beginAnimation(bool show)
	{
		showing = show;
		elapsed = 0f;
		animating = true;
		transform.localPosition = show ? shownPosition + offset : shownPosition;
	}

	void Update()
	{
		if (animating)
		{
			elapsed += Time.deltaTime;
			float progress = elapsed < animationTime ? elapsed / animationTime : 1f;
			transform.localPosition = shownPosition + offset * (showing ? 1f - progress : progress);
			if (progress >= 1f)
			{
				animating = false;
				gameObject.SetActive(showing);
			}
		}
	}
}
