// Starts the game's scene, or with the argument "tools" the tools scene, and does the engine's
// part: it runs frames, and each input line is a user action: "<object name> <method> [argument]"
// presses a button (a message to that active object), "<object name> SetActive true|false"
// switches that object of the scene on or off, "wait <seconds>" lets time run, "back" presses the
// back key for a frame, "key <KeyCode>" presses that key for a frame, "axis <name> <value>" sets
// an input axis. After each action it writes what the screen shows: in the game the open
// canvases, the coin counter and an open stats panel; in the tools scene the input mapper's text
// and whether the camera's effect is on. At the end, as the engine at quit, it writes the prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "tools") ToolsScene.Load();
		else GameScene.Load();
		EngineHost.Run(1.5f);
		ShowScreen();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "wait" && words.Length > 1)
			{
				EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				ShowScreen();
				continue;
			}
			if (words[0] == "back") Press(KeyCode.Escape);
			else if (words[0] == "key" && words.Length > 1)
			{
				if (Enum.TryParse(words[1], out KeyCode key)) Press(key);
				else Console.Error.WriteLine("no key named " + words[1]);
			}
			else if (words[0] == "axis" && words.Length > 2) EngineHost.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
			else if (words.Length > 2 && words[1] == "SetActive")
			{
				GameObject target = EngineHost.FindAny(words[0]);
				if (target == null) Console.Error.WriteLine("no object named " + words[0]);
				else target.SetActive(words[2] == "true");
			}
			else if (words.Length > 1)
			{
				GameObject target = GameObject.Find(words[0]);
				if (target == null) Console.Error.WriteLine("no active object named " + words[0]);
				else target.SendMessage(words[1], words.Length > 2 ? Argument(words[2]) : null);
			}
			EngineHost.Frame();
			ShowScreen();
		}
		ObscuredPrefs.Save();
	}

	static void Press(KeyCode key)
	{
		EngineHost.PressKey(key);
		EngineHost.Frame();
		EngineHost.ReleaseKey(key);
	}

	static void ShowScreen()
	{
		GameObject mapper = GameObject.Find("InputMapper");
		if (mapper != null)
		{
			bool effect = Camera.main.GetComponent<CameraDesaturate>().enabled;
			Console.WriteLine("[tools] " + mapper.GetComponent<Text>().text + " | effect " + (effect ? "on" : "off"));
			return;
		}
		GameObject canvas = GameObject.Find("Canvas"), coins = GameObject.Find("Coins"), stats = GameObject.Find("Stats");
		if (canvas == null) return;
		var shown = new List<string>();
		for (int i = 0; i < canvas.transform.childCount; i++)
			if (canvas.transform.GetChild(i).gameObject.activeSelf) shown.Add(canvas.transform.GetChild(i).gameObject.name);
		Console.WriteLine("[screen] " + string.Join(", ", shown) + (coins ? " | coins " + coins.GetComponent<Text>().text : ""));
		if (stats == null) return;
		StatsOptionsUpdate panel = stats.GetComponent<StatsOptionsUpdate>();
		Console.WriteLine("[stats] antidotes " + panel.totalAntidotes.text + ", zombies " + panel.totalZombies.text
			+ ", coins " + panel.totalCoins.text + ", characters " + panel.charactersUnlocked.text);
	}

	static object Argument(string word)
	{
		if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		return word;
	}
}
