// Starts the game's scene and does the engine's part: it runs frames, and each input line is a
// user action: "<object name> <method> [argument]" presses a button, "wait <seconds>" lets time
// run, "back" presses the back key for a frame. After each action it writes what the screen
// shows: the open canvases and the coin counter.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		GameScene.Load();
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
			if (words[0] == "back")
			{
				EngineHost.PressKey(KeyCode.Escape);
				EngineHost.Frame();
				EngineHost.ReleaseKey(KeyCode.Escape);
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
	}

	static void ShowScreen()
	{
		GameObject canvas = GameObject.Find("Canvas"), coins = GameObject.Find("Coins");
		if (canvas == null) return;
		var shown = new List<string>();
		for (int i = 0; i < canvas.transform.childCount; i++)
			if (canvas.transform.GetChild(i).gameObject.activeSelf) shown.Add(canvas.transform.GetChild(i).gameObject.name);
		Console.WriteLine("[screen] " + string.Join(", ", shown) + (coins ? " | coins " + coins.GetComponent<Text>().text : ""));
	}

	static object Argument(string word)
	{
		if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		return word;
	}
}
