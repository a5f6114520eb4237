/*
 * These tests check the pieces of the level scene after a launch. They cover the level-bounds
 * position helper, where the best-score marker sits, the starting gate, the delivery item, the
 * civilian crowd, the player's invincibility sorting and blinking, the enemy poolers and the coin
 * pop-up. SceneTest resets statics and prefs before each test. Prefs a launch must read are
 * therefore written before Launch, and the engine is then stepped with Frame and Run.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	[Fact]
	public void LevelPieces_BoundsBestIndicatorGateAndDeliveryItem()
	{
		// The best score is saved before Launch so the scene reads it at start, which places the
		// marker at the position asserted below.
		ObscuredPrefs.SetInt("best", 3);
		Launch();
		// The fractions 0.25 and 0.5 come back as (-2.25, -8) for the launched level, compared to
		// four decimal places.
		Vector2 position = Get<BackgroundSizeScript>("LevelBounds").GetPosition(0.25f, 0.5f);
		Assert.Equal(-2.25f, position.x, 4);
		Assert.Equal(-8f, position.y, 4);
		// Both vectors are compared as formatted strings, so only the precision that ToString
		// prints has to match.
		Assert.Equal(new Vector3(4.5f, 259.344f, 0).ToString(), Find("BestIndicator").transform.localPosition.ToString());

		Animator gate = Get<CloseGateTrigger>("CloseGateTrigger").gateAnimator;
		// SendMessage calls OnTriggerEnter2D directly, with no physics step. A collider on the
		// civilian must neither set the gate trigger nor play gateClose.
		Find("CloseGateTrigger").SendMessage("OnTriggerEnter2D", Find("Civilian").AddComponent<BoxCollider2D>());
		Assert.False(gate.HasTrigger("CloseStartingGateTrigger"));
		Assert.DoesNotContain("gateClose", EngineHost.Played);
		// Only the player's collider closes the gate, setting the animator trigger and playing the
		// sound.
		Find("CloseGateTrigger").SendMessage("OnTriggerEnter2D", AppSettings.PlayerObject.GetComponent<Collider2D>());
		Assert.True(gate.HasTrigger("CloseStartingGateTrigger"));
		Assert.Contains("gateClose", EngineHost.Played);

		AppSettings.PlayerObject.transform.position = new Vector3(1, 2, 0);
		// GameObject.Find only returns active objects, so the inactive item is reached through its
		// parent's transform.
		GameObject item = Find("PlayerSpawner").transform.FindChild("DeliveryItem").gameObject;
		// Activating the item moves it onto the player, here (1, 2, 0).
		item.SetActive(true);
		Assert.Equal(new Vector3(1, 2, 0).ToString(), item.transform.position.ToString());
	}

	[Fact]
	public void LevelPieces_CivilianFacesThePlayerAndTheCrowdGoesAfterSevenSeconds()
	{
		Launch();
		Assert.Same(AppSettings.PlayerObject.transform, Get<ZombieStartController>("ZombieStart").player);
		// The civilian's z rotation follows the player one frame later: 90 degrees for a player at
		// (1, 0, 0) and 180 for one at (0, 1, 0).
		AppSettings.PlayerObject.transform.position = new Vector3(1, 0, 0);
		EngineHost.Frame();
		Assert.Equal(90f, Find("Civilian").transform.eulerAngles.z, 3);
		AppSettings.PlayerObject.transform.position = new Vector3(0, 1, 0);
		EngineHost.Frame();
		Assert.Equal(180f, Find("Civilian").transform.eulerAngles.z, 3);
		// Launch already ran 1.5 s, so CiviliansRetry still exists at 6.5 s and is gone by 7.1 s.
		Run(5f);
		Assert.NotNull(Find("CiviliansRetry"));
		Run(0.6f);
		Assert.Null(Find("CiviliansRetry"));
	}

	[Theory]
	[InlineData(false, 5, 4, true)]
	[InlineData(true, 2, 0, false)]
	public void LevelPieces_InvincibilitySortingDependsOnARestart(bool restarted, int order, int shadowOrder, bool animated)
	{
		Launch();
		// The restart flag is set after launch but before the skin is chosen, and one frame lets
		// the new player apply it. A restart gives orders 2 and 0 with the animator off, and a
		// fresh level gives 5 and 4 with it on.
		AppSettings.IsLevelRestarted = restarted;
		Find("PlayerSpawner").GetComponent<PlayerSpawnerScript>().SelectSkin(1);
		EngineHost.Frame();
		GameObject player = AppSettings.PlayerObject;
		Assert.Equal(order, player.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(shadowOrder, player.transform.FindChild("shadow").GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(animated, player.GetComponent<Animator>().enabled);
	}

	[Fact]
	public void LevelPieces_InvincibilityBlinksEveryFifteenHundredthsAndPusherStaysCentred()
	{
		Launch();
		GameObject player = AppSettings.PlayerObject;
		SpriteRenderer sprite = player.GetComponent<SpriteRenderer>();
		player.GetComponent<Invincibility>().blinking = true;
		int changes = 0;
		bool last = sprite.enabled;
		// Counts how often the sprite's visibility flips over 30 frames, allowing 5 to 7 flips.
		for (int i = 0; i < 30; i++)
		{
			EngineHost.Frame();
			if (sprite.enabled != last) changes++;
			last = sprite.enabled;
		}
		Assert.InRange(changes, 5, 7);
		// Turning blinking off must leave the sprite visible, whatever state the last blink left
		// it in.
		player.GetComponent<Invincibility>().disableBlinking();
		EngineHost.Frame();
		Assert.True(sprite.enabled);

		Transform pusher = player.transform.FindChild("rozpychacz");
		// The child is pushed off centre, and one frame later it is back at zero.
		pusher.localPosition = new Vector3(1, 1, 0);
		EngineHost.Frame();
		Assert.Equal(Vector3.zero.ToString(), pusher.localPosition.ToString());
	}

	[Fact]
	public void Pools_HandOutAnInactiveObjectFromThePickedBlock()
	{
		Launch();
		// Block 0 of the big pooler hands out an object that is still inactive.
		GameObject big = EnemyBigPoolerScript.current.GetPooledObject(0);
		Assert.False(big.activeSelf);
		Assert.StartsWith("BigZombie", big.name);
		Assert.StartsWith("CrawlerZombie", EnemyCrawlerPoolerScript.current.GetPooledObject(0).name);
		// Over 20 seeds, block 1 of the turbo pooler gives either null or one of its two turbo
		// objects.
		for (int seed = 0; seed < 20; seed++)
		{
			UnityEngine.Random.seed = seed;
			GameObject turbo = EnemyTurboPoolerScript.current.GetPooledObject(1);
			Assert.True(turbo == null || turbo.name == "TurboZombie1" || turbo.name == "TurboZombie2");
		}
		// The same seed picks the same block twice. Because the first object was activated, the
		// second call must return another object with the same name.
		UnityEngine.Random.seed = 3;
		GameObject first = EnemyBigPoolerScript.current.GetPooledObject(0);
		first.SetActive(true);
		UnityEngine.Random.seed = 3;
		GameObject next = EnemyBigPoolerScript.current.GetPooledObject(0);
		Assert.NotSame(first, next);
		Assert.Equal(first.name, next.name);
	}

	[Fact]
	public void Pools_BoingCoinsPopUpToTenWithRisingPitchAndEachGoesBack()
	{
		Launch();
		AudioSource audio = Find("BoingCoins").GetComponent<AudioSource>();
		BoingCoin[] coins = Find("BoingCoins").GetComponentsInChildren<BoingCoin>();
		int played = EngineHost.Played.Count;
		// Fifteen pending boings are requested. On the first frame the pitch is still 1.
		BoingCoins.Boing = 15;
		EngineHost.Frame();
		Assert.Equal(1f, audio.pitch);
		Run(0.5f);
		Assert.True(coins.Count(c => c.gameObject.activeSelf) > 1);
		// By 1.1 s all boings are used up, exactly ten sounds have played and the pitch has
		// reached 1.4. The coin animator gets Add.
		Run(0.6f);
		Assert.Equal(0, BoingCoins.Boing);
		Assert.Equal(1.4f, audio.pitch, 4);
		Assert.Equal(10, EngineHost.Played.Count - played);
		Assert.True(Get<Animator>("coinAnimator").HasTrigger("Add"));
		// A second later every coin has been deactivated again.
		Run(1f);
		Assert.DoesNotContain(coins, c => c.gameObject.activeSelf);
	}
}
