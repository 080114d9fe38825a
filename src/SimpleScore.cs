using UnityEngine;
using System.Collections;

/// <summary>
/// Popup added to the player car when nudging traffic earns points. It spawns "ScoreAnim" under the
/// root and rises 7 units per second from y 5.08. Past 8 it fades.
/// </summary>
public class SimpleScore : MonoBehaviour
{
	private GameObject damage;
	private bool needFade;
	private float needMove = 7f;
	private float maxY = 8f;

	void Start()
	{
		needFade = false;
		damage = Instantiate(Resources.Load("ScoreAnim")) as GameObject;
		damage.transform.rotation = Quaternion.identity;
		// The parent is set before localPosition, so the offset is relative to the root object.
		damage.transform.parent = gameObject.transform.root;
		damage.transform.localPosition = new Vector3(1.35f, 5.08f, -0f);
	}
	
	void Update()
	{
		if (damage.transform.localPosition.y <= maxY) {
			var yDamage = (needMove * Time.deltaTime);
			damage.transform.localPosition = new Vector3(damage.transform.localPosition.x,
			                                             damage.transform.localPosition.y + yDamage,
			                                             damage.transform.localPosition.z);
		} else {
			// The flag keeps the fade coroutine from starting again on later frames.
			if (!needFade) {
				needFade = true;
				StartCoroutine(FadeOut());
			}
		}
	}
	IEnumerator FadeOut()
	{
		float time = 0.2f;
		float alpha = damage.GetComponent<TextMesh>().color.a;
		while(alpha > 0)
		{
			// Alpha falls 5 per second, so full opacity fades in 0.2 s.
			alpha -= Time.deltaTime / time;
			damage.GetComponent<TextMesh>().color = new Color (damage.GetComponent<TextMesh>().color.r,
			                                                   damage.GetComponent<TextMesh>().color.g,
			                                                   damage.GetComponent<TextMesh>().color.b, alpha);
			yield return null;
		}
		if (alpha <= 0) {
			Destroy (damage);
			Destroy (this);
		}
	}
}
