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

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float alpha = 1f;
		float fadeFrom, fadeTo, fadeTime, fadeDuration;
		bool fadeUnscaled;

		/// <summary>Moves alpha to the target over the duration.</summary>
		public void CrossFadeAlpha(float target, float duration, bool ignoreTimeScale)
		{
			fadeFrom = alpha;
			fadeTo = target;
			fadeTime = 0f;
			fadeDuration = duration;
			fadeUnscaled = ignoreTimeScale;
			if (duration <= 0f) alpha = target;
		}

		void Update()
		{
			if (fadeTime >= fadeDuration) return;
			fadeTime += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			alpha = fadeFrom + (fadeTo - fadeFrom) * System.Math.Min(1f, fadeTime / fadeDuration);
		}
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
