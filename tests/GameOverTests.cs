using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class GameOverTests : SceneTest
{
	[Fact]
	public void GameOverAboveTheBestSavesIt()
	{
		Launch();
		ObscuredPrefs.SetInt("best", 4);
		GameStats.CurrentScore = 5;
		Find("MenuManager").GetComponent<MenuManagerScript>().ShowGameOver();
		Assert.Equal(5, ObscuredPrefs.GetInt("best"));
	}
}
