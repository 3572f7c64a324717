// Stand-in for Unity's UI and event system (Text, Image, Button, EventSystem): plain state, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public TextAnchor alignment;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>A drawing effect: nothing is drawn here, so it changes nothing.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; } = new EventSystem();

		/// <summary>Nothing here selects a control, so this stays null.</summary>
		public GameObject currentSelectedGameObject { get { return null; } }
	}
}
