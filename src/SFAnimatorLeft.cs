using UnityEngine;

/// <summary>
/// Slides a badge in from the left of the screen and out again.
/// </summary>
public class SFAnimatorLeft : SFAnimator
{
	public bool visible;

	protected override Vector3 offset
	{
		get { return new Vector3(-Screen.width, 0f, 0f); }
	}

	public override void showAnimation()
	{
		visible = true;
		base.showAnimation();
	}

	public override void hideAnimation()
	{
		visible = false;
		base.hideAnimation();
	}
}
