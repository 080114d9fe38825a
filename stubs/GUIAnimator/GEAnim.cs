// Stand-in for the GUI Animator plug-in: MoveIn shows the panel, MoveOut hides it.
using UnityEngine;

public enum eGUIMove { Self, SelfAndChildren }

public class GEAnim : MonoBehaviour
{
	public void MoveIn(eGUIMove move)
	{
		gameObject.SetActive(true);
	}

	public void MoveOut(eGUIMove move)
	{
		gameObject.SetActive(false);
	}
}
