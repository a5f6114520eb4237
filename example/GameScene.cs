// The game's scene 0, built as the objects that the scripts in src/ expect (the engine's scene
// file is not part of the code). Art is blank placeholders. The tests load this same scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 as live objects and wires the scripts' references directly; public fields still
/// left empty are filled at the end.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// This is both the number of player templates and the length of every Sprite[] field that Fill
	/// creates. PlayerSpawnerScript indexes players by the saved skin id, and with no saved skin
	/// GetInt gives 0, so Player0 is used.
	/// </summary>
	const int Characters = 41;
	/// <summary>
	/// Matched by field name alone, so a field with one of these names stays null on any script,
	/// even when it is null at build time.
	/// </summary>
	static readonly HashSet<string> filledAtRunTime = new HashSet<string> { "player", "currentSegment" };

	/// <summary>Registers the scene as level 0 and loads it, as the engine does at launch.</summary>
	public static void Load()
	{
		// Build is handed over rather than called here, so the host decides when the objects are
		// created.
		EngineHost.RegisterScene(0, Build);
		EngineHost.LoadLevel(0);
	}

	public static void Build()
	{
		var scripts = new List<MonoBehaviour>();
		// Records each MonoBehaviour so the last step can fill it; components added straight
		// through AddComponent (Camera, Animator, AudioSource and the like) are never filled.
		T Add<T>(GameObject go) where T : Component
		{
			T c = go.AddComponent<T>();
			if (c is MonoBehaviour m) scripts.Add(m);
			return c;
		}

		var gameController = Add<GameController>(Make("GameController"));
		var sound = Make("SoundManager");
		sound.AddComponent<AudioSource>();
		var soundManager = Add<SoundManagerScript>(sound);
		// These two sources sit on child objects, apart from the AudioSource on SoundManager
		// itself.
		soundManager.weatherEffect = Make("Weather", sound).AddComponent<AudioSource>();
		soundManager.menuTheme = Make("MenuTheme", sound).AddComponent<AudioSource>();

		var players = new GameObject[Characters];
		for (int i = 0; i < Characters; i++)
		{
			// The players are inactive templates: PlayerSpawnerScript instantiates the chosen one
			// and activates the copy.
			GameObject p = Make("Player" + i, null, false);
			p.tag = "Player";
			p.AddComponent<SpriteRenderer>(); p.AddComponent<Animator>(); p.AddComponent<BoxCollider2D>();
			// Disabled, so its Update does not move the player to the touch until something
			// enables it.
			Add<PlayerControllerScript>(p).enabled = false;
			Add<Invincibility>(p);
			Make("shadow", p).AddComponent<SpriteRenderer>();
			Add<rozpychaczPosition>(Make("rozpychacz", p));
			players[i] = p;
		}
		var spawner = Add<PlayerSpawnerScript>(Make("PlayerSpawner"));
		spawner.players = players;
		gameController.playerSpawnerScript = spawner;

		GameObject cam = Make("MainCamera");
		cam.tag = "MainCamera";
		// At z -10 the camera sits in front of the sprites, which are at z 0.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>(); cam.AddComponent<Animator>();
		Add<CameraFollowScript>(cam).CameraClampX = 2f;
		Add<CameraZFix>(cam);
		Add<CameraDesaturate>(cam).enabled = false;
		Add<CameraDesaturateController>(cam);
		Add<CameraDeathCenterScript>(cam);
		GameObject shaderCam = Make("ShaderCamera");
		shaderCam.AddComponent<Camera>().enabled = false;
		Add<CameraWithShader>(shaderCam);

		var gameCenter = Add<GameCenterImplementation>(Make("GameCenter"));
		Add<GameCenterController>(Make("GameCenterController"));
		Add<AchievementController>(Make("Achievements")).gameCenterImpl = gameCenter;
		var iap = Add<MDIAP>(Make("IAP"));
		var notifications = Add<NotificationControllerAndroid>(Make("Notifications"));
		Add<MDShare>(Make("Share"));
		Add<MATScript>(Make("MAT"));
		Add<IgnoreCollisionScript>(Make("Collisions"));
		Add<AdAmazonController>(Make("AdAmazon"));
		var everyplay = Add<EveryplayController>(Make("Everyplay"));
		Add<FirstLaunch>(Make("FirstLaunch"));
		Add<DontDestroy>(Make("DontDestroy"));
		Add<DontDestroy2>(Make("DontDestroy2"));
		Add<GrayScaleShaderController>(Make("GrayScale"));

		// The level
		var background = Add<BackgroundController>(Make("Background"));
		// Three inactive templates; SpawnBackground clones and activates them, and their count
		// sets the length of the shuffled background order.
		background.segments = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			background.segments[i] = Make("Segment" + i, null, false);
			background.segments[i].AddComponent<SpriteRenderer>();
		}
		GameObject bgSprite = Make("BackgroundSprite");
		bgSprite.AddComponent<SpriteRenderer>();
		Add<DesaturateObject>(bgSprite);
		// Both triggers point at the same BackgroundController, one to spawn the next segment and
		// one to move the current segment forward.
		Add<BackgroundSpawnNext>(Trigger("SpawnNextTrigger")).bgController = background;
		Add<BackgroundSetCurrent>(Trigger("SetCurrentTrigger")).bgController = background;
		var loop = Add<StartingLoop>(Make("StartingLoop"));
		loop.fragments = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			loop.fragments[i] = Make("Fragment" + i, loop.gameObject);
			// Stacks the fragments at y 0, 11.2 and 22.4 under StartingLoop.
			loop.fragments[i].transform.localPosition = new Vector3(0, i * 11.2f, 0);
		}
		loop.gate = Make("Gate", loop.gameObject);
		Add<CloseGateTrigger>(Trigger("CloseGateTrigger")).gateAnimator = loop.gate.AddComponent<Animator>();
		Add<FirstLevelGates>(Make("FirstLevelGates"));
		Add<CurrentBestIndicator>(Make("BestIndicator"));
		GameObject bounds = Make("LevelBounds");
		// These four children sit at x ±4.5 and y ±8 around LevelBounds, which is at the origin.
		Make("W1", bounds).transform.localPosition = new Vector3(-4.5f, 0, 0);
		Make("W2", bounds).transform.localPosition = new Vector3(4.5f, 0, 0);
		Make("H1", bounds).transform.localPosition = new Vector3(0, -8f, 0);
		Make("H2", bounds).transform.localPosition = new Vector3(0, 8f, 0);
		Add<BackgroundSizeScript>(bounds);
		Add<Civilian>(Make("Civilian"));
		Add<CiviliansRetryDestroy>(Make("CiviliansRetry"));
		Add<ZombieStartController>(Make("ZombieStart"));
		Add<ZombieKillTrigger>(Trigger("ZombieKillTrigger"));
		Add<DeliveryItem>(Make("DeliveryItem", spawner.gameObject, false));
		Make("Fight").transform.position = new Vector3(0, 20, 0);
		// The assignment yields the new empty array, and Pool fills it in place, for example
		// BigZombie0 to BigZombie2, all inactive.
		Pool(Add<EnemyBigPoolerScript>(Make("EnemyBigPool")).pooledTypes = new GameObject[3], "Big");
		Pool(Add<EnemyCrawlerPoolerScript>(Make("EnemyCrawlerPool")).pooledTypes = new GameObject[3], "Crawler");
		Pool(Add<EnemyTurboPoolerScript>(Make("EnemyTurboPool")).pooledTypes = new GameObject[3], "Turbo");

		// The menus
		GameObject canvas = Make("Canvas");
		// As built, the active children of Canvas are MainMenu, Tutorial, GameIntro and TopUI; all
		// other menus start inactive.
		var menu = Add<MenuManagerScript>(Make("MenuManager"));
		menu.playerSpawner = spawner;
		menu.mdiap = iap;
		menu.mainMenuCanvas = Make("MainMenu", canvas);
		menu.gameOverCanvas = Make("GameOver", canvas, false);
		menu.shopCanvas = Make("Shop", canvas, false);
		menu.optionsCanvas = Make("Options", canvas, false);
		menu.scoreCanvas = Make("ScoreCanvas", canvas, false);
		menu.clawMachineCanvas = Make("ClawMachine", canvas, false);
		menu.tutorialAnim = Make("Tutorial", canvas);
		menu.giftCanvas = Make("Gift", canvas, false);
		menu.everyplayCanvas = Make("EveryplayMenu", canvas, false);
		menu.escapeCanvas = Make("Escape", canvas, false);
		menu.retryBeforeMenu = Make("RetryBefore", canvas, false);
		menu.retryAfterMenu = Make("RetryAfter", canvas, false);
		menu.retryBeforeFlash = Make("RetryBeforeFlash", canvas, false);
		menu.retryAfterFlash = Make("RetryAfterFlash", canvas, false);
		menu.RetryVideoError = Make("RetryVideoError", canvas, false);
		menu.shopAnimator = menu.shopCanvas.AddComponent<Animator>();
		menu.optionsAnimator = menu.optionsCanvas.AddComponent<Animator>();
		menu.retryBeforeAnimator = menu.retryBeforeMenu.AddComponent<Animator>();
		menu.retryAfterAnimator = menu.retryAfterMenu.AddComponent<Animator>();
		menu.gameIntroAnimator = Make("GameIntro", canvas).AddComponent<Animator>();
		menu.giftAnimator = menu.giftCanvas.AddComponent<Animator>();
		menu.everyplayAnimator = menu.everyplayCanvas.AddComponent<Animator>();

		GameObject main = menu.mainMenuCanvas;
		main.AddComponent<Animator>();
		var start = Add<StartGameScript>(main);
		start.IsRandomAnimationEnabled = true;
		var platform = Add<MainMenuPlatform>(Make("MainMenuPlatform", main));
		platform.everyplayButton = Widget<Image>("EveryplayButton", main).gameObject;
		Add<BlinkEveryplayButton>(platform.everyplayButton).blinkSpeed = 0.5f;
		platform.achievementsButton = Make("AchievementsButton", main);
		Add<AchievementsButton>(platform.achievementsButton);
		Add<BlinkShopButton>(Widget<Image>("ShopButton", main).gameObject).blinkSpeed = 0.5f;
		Add<BlinkButton>(Widget<Image>("PlayBlink", main).gameObject).blinkSpeed = 0.5f;
		Add<BlinkObject>(Make("Stars", main)).blinkTime = 0.5f;
		Add<ButtonClickSoundScript>(Widget<Button>("OptionsButton", main).gameObject);
		GameObject flag = Make("PiggyFlag", main);
		flag.AddComponent<Animator>(); flag.AddComponent<Image>();
		Add<GiftFlagController>(flag).androidNotif = notifications;

		GameObject topUI = Make("TopUI", canvas);
		var top = Add<TopUIController>(topUI);
		top.score = Widget<Text>("Score", topUI).gameObject;
		top.special3 = Special("Special3", topUI);
		top.special2 = Special("Special2", topUI);
		var coins = Widget<Text>("Coins", topUI);
		Add<CoinCounter>(coins.gameObject);
		// The extra RectTransform type is passed to the GameObject constructor through Make's
		// params list.
		var icon = Add<CenterIcon>(Make("CoinIcon", topUI, true, typeof(RectTransform)));
		icon.textToAlignTo = coins;
		icon.offset = new float[] { 0f, -20f, -30f, -40f, -50f, -60f };
		var boing = Make("BoingCoins", topUI);
		boing.AddComponent<AudioSource>();
		Add<BoingCoins>(boing);
		for (int i = 0; i < 11; i++) Add<BoingCoin>(Make("BoingCoin" + i, boing));

		GameObject gameOver = menu.gameOverCanvas;
		var over = Add<GameOverUpdateScript>(gameOver);
		over.gameCenterImpl = gameCenter;
		over.everyplayController = everyplay;
		over.newBest = Add<NewBest>(Make("NewBest", gameOver));
		// Starts inactive; NewBest.SetNewBest is what activates it.
		over.newBest.newBestDisplay = Make("NewBestDisplay", gameOver, false);
		Add<GameOverDeliPlural>(Widget<Text>("DeliveriesLabel", gameOver).gameObject);

		var shop = Add<ShopControllerScript>(menu.shopCanvas);
		shop.playerSpawnerScript = spawner;
		shop.mdIAP = iap;
		shop.getNow = Widget<Button>("GetNow", menu.shopCanvas).gameObject;
		shop.getNow.AddComponent<Image>();
		Add<GetNowPrice>(shop.getNow).iapScript = iap;
		shop.upgradeSuperMovePopUp = Widget<Button>("UpgradeSuperMovePopUp", menu.shopCanvas).gameObject;
		shop.upgradeSuperMovePopUp.AddComponent<Image>();

		// Inactive, so GameObject.Find("Stats") in Program finds it only after something activates
		// it.
		Add<StatsOptionsUpdate>(Make("Stats", menu.optionsCanvas, false));

		var claw = Add<ClawMachineScript>(menu.clawMachineCanvas);
		claw.playerSpawnerScript = spawner;
		GameObject tryAgain = Widget<Button>("ClawTryAgain", menu.clawMachineCanvas).gameObject;
		tryAgain.AddComponent<Image>();
		Add<ClawTryAgainButton>(tryAgain);
		Add<GiftController>(menu.giftCanvas).playerSpawnerScript = spawner;

		// Runs after all the explicit wiring, so only fields that the builder left null are
		// touched, and the objects it creates go under the script's own object.
		foreach (MonoBehaviour m in scripts) Fill(m);
	}

	/// <summary>
	/// Calls SetActive even when active is true; with no parent the object stays at the root.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, params Type[] components)
	{
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	static T Widget<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// A root object whose BoxCollider2D is set as a trigger.
	/// </summary>
	static GameObject Trigger(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		return go;
	}

	/// <summary>
	/// Builds a parent with an Image and an Animator, plus a child named Fill that has its own
	/// Image.
	/// </summary>
	static GameObject Special(string name, GameObject parent)
	{
		GameObject special = Make(name, parent);
		special.AddComponent<Image>(); special.AddComponent<Animator>();
		Widget<Image>("Fill", special);
		return special;
	}

	/// <summary>
	/// Fills the given array in place with inactive root objects that have a SpriteRenderer, named
	/// kind + "Zombie" + index.
	/// </summary>
	static void Pool(GameObject[] types, string kind)
	{
		for (int k = 0; k < types.Length; k++)
		{
			types[k] = Make(kind + "Zombie" + k, null, false);
			types[k].AddComponent<SpriteRenderer>();
		}
	}

	/// <summary>Fills each field that a script reads and the scene left empty with a blank placeholder.</summary>
	static void Fill(MonoBehaviour script)
	{
		// Walks from the script's own type up to MonoBehaviour; DeclaredOnly reads each level's
		// fields exactly once, and the engine's base classes are never visited. Only public
		// instance fields are considered.
		for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				// Value-type fields box to a non-null value and are always skipped, so only
				// reference fields that are still null reach Placeholder.
				if (f.GetValue(script) != null || filledAtRunTime.Contains(f.Name)) continue;
				object value = Placeholder(f.FieldType, f.Name, script.gameObject);
				// A null result means the type is not one that Placeholder handles, so the field
				// stays unchanged.
				if (value != null) f.SetValue(script, value);
			}
	}

	static object Placeholder(Type type, string name, GameObject owner)
	{
		// Handled before the array case, which would return null here because Color is not an
		// engine object.
		if (type == typeof(Color[])) return new Color[] { Color.white };
		if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
		{
			// A Sprite[] field gets 41 items and any other array of engine objects gets 3; items
			// are built recursively, for example a GameObject[] field "pieces" becomes active
			// children pieces0 to pieces2 of the owner.
			var items = Array.CreateInstance(type.GetElementType(), type == typeof(Sprite[]) ? Characters : 3);
			for (int i = 0; i < items.Length; i++) items.SetValue(Placeholder(type.GetElementType(), name + i, owner), i);
			return items;
		}
		// The material is made from a new Shader, and both carry the field's name.
		if (type == typeof(Material)) return new Material(new Shader { name = name }) { name = name };
		if (type == typeof(GameObject)) return Make(name, owner);
		if (type == typeof(Transform)) return Make(name, owner).transform;
		// Any other component type gets a new child object of the owner with that component added.
		if (typeof(Component).IsAssignableFrom(type)) return Make(name, owner).AddComponent(type);
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// Other engine objects are created through a constructor that may be nonpublic, then
			// named after the field.
			var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
		// Strings, plain C# classes and everything else stay null.
		return null;
	}
}
