/*
 * Shows a short-lived floating score label. Start instantiates the ScoreAnim resource under the
 * root of the object it was added to, and Update raises it at 7 units per second until its local y
 * passes 8. FadeOut then fades the TextMesh to transparent and destroys the label and this
 * component. Car adds one for each scoring bump.
 */
using UnityEngine;
using System.Collections;

public class SimpleScore : MonoBehaviour
{
	private GameObject score;
	private bool needFade;
	private float needMove = 7f;
	private float maxY = 8f;

	void Start()
	{
		needFade = false;
		score = Instantiate(Resources.Load("ScoreAnim")) as GameObject;
		score.transform.rotation = Quaternion.identity;
		score.transform.parent = gameObject.transform.root;
		score.transform.localPosition = new Vector3(1.35f, 5.08f, -0f);
	}
	
	void Update()
	{
		if (score.transform.localPosition.y <= maxY) {
			var yScore = (needMove * Time.deltaTime);
			score.transform.localPosition = new Vector3(score.transform.localPosition.x,
			                                            score.transform.localPosition.y + yScore,
			                                            score.transform.localPosition.z);
		} else {
			// needFade makes the fade start once, not every frame after the label passes maxY.
			if (!needFade) {
				needFade = true;
				StartCoroutine(FadeOut());
			}
		}
	}
	IEnumerator FadeOut()
	{
		float time = 0.2f;
		float alpha = score.GetComponent<TextMesh>().color.a;
		while(alpha > 0)
		{
			// Alpha falls by deltaTime / 0.2 each frame, so at 0.02 s per frame it goes from 1 to
			// zero in 10 frames.
			alpha -= Time.deltaTime / time;
			score.GetComponent<TextMesh>().color = new Color (score.GetComponent<TextMesh>().color.r,
			                                                  score.GetComponent<TextMesh>().color.g,
			                                                  score.GetComponent<TextMesh>().color.b, alpha);
			yield return null;
		}
		if (alpha <= 0) {
			Destroy (score);
			Destroy (this);
		}
	}
}
