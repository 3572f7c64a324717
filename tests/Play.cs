using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Shared steps: start from an empty save at Splash, as the program does, and act as a
/// player does (tap, click, back key, wait).</summary>
static class Play
{
	public static void Start(int seed = 1)
	{
		Engine.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "hopper-tests-prefs.json");
		PlayerPrefs.DeleteAll();
		Debug.errors.Clear();
		Advertisement.nextResult = ShowResult.Finished;
		UnityPurchasing.paid = false;
		Random.InitState(seed);
		Scenes.Register();
		SceneManager.LoadScene("Splash");
		Engine.Run(1f);
	}

	/// <summary>Starts at Splash, then opens the game from the menu.</summary>
	public static GameManager StartGame(int seed = 1)
	{
		Start(seed);
		Click("StartButton");
		Wait(1f);
		return Get<GameManager>("GameManager");
	}

	public static void Tap(bool right)
	{
		Engine.Touch(new Vector2(Screen.width * (right ? 0.75f : 0.25f), Screen.height * 0.5f));
		Wait(0.25f);
	}

	public static void Back()
	{
		Engine.Key(KeyCode.Escape);
		Wait(0.25f);
	}

	public static void Click(string name)
	{
		Get<Button>(name).onClick.Invoke();
		Wait(0.25f);
	}

	public static void Wait(float seconds) { Engine.Run(seconds); }

	public static string Scene { get { return SceneManager.GetActiveScene().name; } }

	public static T Get<T>(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, name + " is not active");
		return go.GetComponent<T>();
	}

	public static string Text(string name) { return Get<Text>(name).text; }

	public static bool Active(string name) { return GameObject.Find(name) != null; }
}
