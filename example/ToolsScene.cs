// The example's tools scene, loaded by "dotnet run --project example -- tools": the two development
// tools of src/ on their own, the input mapper with its Text and a camera whose desaturation the
// test script switches off. The tests of the two tools load this same scene.
using UnityEngine;
using UnityEngine.UI;

public static class ToolsScene
{
	const int Index = 1;

	/// <summary>Registers the scene as level 1 and loads it.</summary>
	public static void Load()
	{
		EngineHost.RegisterScene(Index, Build);
		EngineHost.LoadLevel(Index);
	}

	static void Build()
	{
		GameObject mapper = new GameObject("InputMapper");
		mapper.AddComponent<Reign.Tools.InputMapper>().InputText = mapper.AddComponent<Text>();
		GameObject cam = new GameObject("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraDesaturate>().shader = new Shader { name = "Desaturate" };
		cam.AddComponent<CameraDesaturateTest>();
	}
}
