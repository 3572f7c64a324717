using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example host: starts the game at Splash, runs 1 s of frames, then plays one command a line
/// from standard input and prints the screen's state after each.
/// </summary>
public static class Program
{
	const float Settle = 0.25f;

	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene("Splash");
		Engine.Run(1f);
		Console.WriteLine(State());

		string line;
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine(Play(words[0], words.Length > 1 ? words[1].Trim() : null) ?? State());
		}
		// The input has ended: the game is closed, as a player closing the app would.
		if (!Engine.Quit) Application.Quit();
	}

	/// <summary>Plays one command; returns null when done, else the line saying why nothing
	/// happened.</summary>
	static string Play(string command, string argument)
	{
		switch (argument == null ? command : command + " _")
		{
			case "left":
			case "right":
				Engine.Touch(new Vector2(Screen.width * (command == "left" ? 0.25f : 0.75f), Screen.height * 0.5f));
				Engine.Run(Settle);
				return null;
			case "back":
				Engine.Key(KeyCode.Escape);
				Engine.Run(Settle);
				return null;
			case "quit":
				Application.Quit();
				return null;
			case "click _":
				Button button = FindButton(argument);
				if (button == null) return "no active button named " + argument;
				button.onClick.Invoke();
				Engine.Run(Settle);
				return null;
			case "wait _":
				if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0f)
					break;
				Engine.Run(seconds);
				return null;
		}
		return "unknown command: " + command + (argument == null ? "" : " " + argument);
	}

	static Button FindButton(string name)
	{
		foreach (GameObject go in Engine.Objects)
			if (go.name == name && go.activeInHierarchy && go.GetComponent<Button>() != null) return go.GetComponent<Button>();
		return null;
	}

	/// <summary>`[Scene] NAME=text ... | Button ...`: every active Text (one on an object named Text
	/// shows under its parent's name), then the active buttons.</summary>
	static string State()
	{
		var line = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]");
		var buttons = new StringBuilder();
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled)
			{
				Transform parent = go.transform.parent;
				string name = go.name == "Text" && parent != null ? parent.gameObject.name : go.name;
				line.Append(' ').Append(name).Append('=').Append(text.text);
			}
			if (go.GetComponent<Button>() != null) buttons.Append(' ').Append(go.name);
		}
		if (GUI.lastLabel != null) line.Append(" GUI=").Append(GUI.lastLabel);
		return line.Append(" |").Append(buttons).ToString();
	}
}
