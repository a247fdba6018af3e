using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The battle scene: Boot's Trial button with Boot's defaults (hero 40, cards 100001/100002/120001/
// 120002) runs the trial battle in the engine loop, through the Player's scene and prefab builders,
// until its countdown has ended with the player's hero and the dummies created.
[Collection("Engine")]
public class BattleTests
{
	[Fact]
	public void TrialOfBootDefaultsStartsWithHeroes()
	{
		Scenes.Start();
		EngineHost.Step(30);
		GameObject.Find("/Boot/Trial").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

		// The trial's intro: stage, heroes, stage camera, then two transitions; 30 frames a second.
		for (int i = 0; i < 60 * 30 && !AcBattleController.IsGameStarted; i++)
		{
			EngineHost.Step();
		}

		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.IsType<AcBattleManagerTrial>(Singleton<AcBattleManagerSwitcher>.Instance.battleManager);
		Assert.True(AcBattleController.IsGameStarted);
		Assert.False(AcBattleController.IsCountdown);
		List<AcBattleHeroControl> heroes = AcBattleController.GetAllPlayer();
		AcBattleHeroControl player = AcBattleController.GetManualPlayer();
		Assert.NotNull(player);
		Assert.Equal(40, player.BattlePlayer.GetHeroId());
		Assert.Equal(1, player.Hero.GroupId);
		// One dummy enemy per land, besides the player.
		Assert.Equal(1 + AcBattleController.GetAllLandPoint().Count, heroes.Count);
		Assert.Equal(heroes.Count, AcBattlePlayerManager.BattlePlayerList.Count);
	}
}
