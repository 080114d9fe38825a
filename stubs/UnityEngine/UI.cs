// Stand-in for the Unity engine: UI components and the event system. No UI is laid out, so a raycast
// over the UI finds nothing.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Outline : Behaviour
	{
		public Color effectColor;
		public Vector2 effectDistance;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		void Awake()
		{
			current = this;
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
		}
	}

	public class BaseEventData
	{
		public GameObject selectedObject;

		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}
