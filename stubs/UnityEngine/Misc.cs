// Stand-in for the smaller parts of UnityEngine (random, screen, saved prefs, GUI, renderers, particles, sound): plain state, nothing drawn or heard.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random source = new System.Random();

		public static void InitState(int seed) { source = new System.Random(seed); }

		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return System.Environment.MachineName; } }
	}

	/// <summary>Ints and strings saved as JSON to a file in the working directory on every set.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static string file = "playerprefs.json";
		static Store store;

		public static string path
		{
			get { return file; }
			set { file = value; store = null; }
		}

		static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				return store;
			}
		}

		static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Data)); }

		public static int GetInt(string key) { return Data.ints.TryGetValue(key, out int value) ? value : 0; }

		public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }

		public static string GetString(string key) { return Data.strings.TryGetValue(key, out string value) ? value : ""; }

		public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }

		public static void DeleteAll() { store = new Store(); Save(); }
	}

	public enum TextAnchor { UpperLeft, MiddleCenter }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>The text of the last label drawn this frame, for the host to show.</summary>
		public static string lastLabel;

		public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Vector3 boundsSize;

		public Bounds bounds { get { return new Bounds(transform.position, boundsSize); } }
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 1f;
		public bool isPlaying;
		public int clears;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public void Clear() { clears++; }
	}

	public class AudioSource : Behaviour
	{
		public bool mute, loop, isPlaying;
		public float pitch = 1f;
		public AudioClip clip;
		/// <summary>Names of the clips played while unmuted, for a run or a test to see.</summary>
		public readonly List<string> played = new List<string>();

		public void Play()
		{
			isPlaying = true;
			if (!mute && clip != null) played.Add(clip.name);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (!mute && oneShot != null) played.Add(oneShot.name);
		}
	}

	public class CanvasGroup : Behaviour
	{
		float opacity = 1f;
		public float alpha { get { return opacity; } set { opacity = System.Math.Clamp(value, 0f, 1f); } }
		public bool interactable = true;
	}

	/// <summary>A plain component here (not a Transform): SettingBackground reads and sets its size.</summary>
	public class RectTransform : Component
	{
		public Vector2 sizeDelta;
	}
}
