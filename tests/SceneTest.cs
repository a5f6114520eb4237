using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the game's first static values, empty prefs in a temporary
/// persistentDataPath and a freshly loaded scene; the scripts must throw nothing.
/// </summary>
public abstract class SceneTest : IDisposable
{
	static Dictionary<FieldInfo, object> firstValues;
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected SceneTest()
	{
		RestoreStatics();
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Console.SetOut(output);
	}

	/// <summary>Loads scene 0 after the test has set up what a launch finds.</summary>
	protected void Launch(float seconds = 1.5f)
	{
		GameScene.Load();
		EngineHost.Run(seconds);
	}

	protected static void Run(float seconds) { EngineHost.Run(seconds); }
	protected static MenuManagerScript Menu { get { return MenuManagerScript.instance; } }
	protected static SoundManagerScript Sound { get { return SoundManagerScript.GetInstance(); } }

	/// <summary>Presses the main menu's play button and lets the run begin.</summary>
	protected static void StartRun()
	{
		Find("MainMenu").SendMessage("StartGame");
		Run(0.3f);
	}
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static int Coins { get { return ObscuredPrefs.GetInt("coins"); } set { ObscuredPrefs.SetInt("coins", value); } }
	protected string Output { get { return output.ToString(); } }

	public void Dispose()
	{
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		Assert.Empty(EngineHost.Errors);
	}

	static void RestoreStatics()
	{
		if (firstValues == null)
		{
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(AppSettings).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly || t.IsGenericTypeDefinition) continue;
					object v = f.GetValue(null);
					if (v == null || v is string || v.GetType().IsValueType) firstValues[f] = v;
				}
		}
		foreach (KeyValuePair<FieldInfo, object> p in firstValues) p.Key.SetValue(null, p.Value);
	}
}
