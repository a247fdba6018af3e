using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Reflection;
using Main.CacheData;
using Xunit;

// The battle scene: the trial battle of Boot's defaults (hero 40 and its default deck) runs in the
// engine loop until the game has started with the player's hero and the dummies created.
[Collection("Engine")]
public class BattleTests
{
	/// <summary>
	/// The battle scene's root: the manager switcher (it adds the mode's manager), the battle
	/// controller with the stage, camera, stick, compass, minimap and challenge parts it holds,
	/// the battle GUI and the battle-wide singletons the managers use.
	/// </summary>
	static void BuildGame(Scene scene)
	{
		var game = new GameObject("Game");
		game.AddComponent<Canvas>();
		game.AddComponent<AcBattleManagerSwitcher>();
		var controller = Child<AcBattleController>(game, "AcBattleController");
		Set(controller, "m_stageManager", Child<AcStageManager>(controller.gameObject, "AcStageManager"));
		Set(controller, "m_cameraManager", Child<AcCameraManager>(controller.gameObject, "AcCameraManager"));
		Set(controller, "m_stickInput", Child<AcBattleStickInput>(controller.gameObject, "AcBattleStickInput"));
		Set(controller, "m_stickDragArea", Child<AcBattleStickDragArea>(controller.gameObject, "AcBattleStickDragArea"));
		Set(controller, "m_compass", Child<AcBattleCompass>(controller.gameObject, "AcBattleCompass"));
		Set(controller, "m_minimap", Child<AcBattleMinimap>(controller.gameObject, "AcBattleMinimap"));
		Set(controller, "m_challengeCondition", Child<AcBattleGuiChallengeCondition>(controller.gameObject, "AcBattleGuiChallengeCondition"));
		Child<AcBattlePlayerManager>(game, "AcBattlePlayerManager");
		Child<AcBattleAreaManager>(game, "AcBattleAreaManager");
		Child<AcBattleTimeScaleManager>(game, "AcBattleTimeScaleManager");
		Child<AcBattle3dRoot>(game, "AcBattle3dRoot");
		Child<AcBattleGuiController>(game, "AcBattleGuiController");
		Child<AcConfigMenueWindow>(game, "AcConfigMenueWindow");
		Child<AcBattleGuiGameTimeLimit>(game, "AcBattleGuiGameTimeLimit");
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>
	/// Loads the master tables the battle reads. They live under the static system object (kept
	/// across scenes), where the game loads them before any battle.
	/// </summary>
	static void LoadMasterData()
	{
		var root = new GameObject("MasterData");
		root.transform.SetParent(AcStaticSystem.Instance.transform, false);
		root.AddComponent<AcMasterDataAll>();
		root.AddComponent<AcMasterDataHero>();
		root.AddComponent<AcMasterDataHeroCamera>();
		root.AddComponent<AcMasterDataHeroLevel>();
		root.AddComponent<AcMasterDataCard>();
		root.AddComponent<AcMasterDataCardExp>();
		root.AddComponent<AcMasterDataCardSkill>();
		root.AddComponent<AcMasterDataArenaStageInfo>();
		root.AddComponent<AcMasterDataText>();
		AcMasterDataText.RequestLoad(TEXT_GROUP_INDEX.BATTLE);
		for (int i = 0; i < 300 && !IsMasterDataReady(); i++)
		{
			EngineHost.Step();
		}
		Assert.True(IsMasterDataReady());
	}

	static bool IsMasterDataReady()
	{
		return AcMasterDataAll.Instance.IsReady() && AcMasterDataHero.Instance.IsReady() && AcMasterDataHeroCamera.Instance.IsReady()
			&& AcMasterDataHeroLevel.Instance.IsReady() && AcMasterDataCard.Instance.IsReady() && AcMasterDataCardExp.Instance.IsReady()
			&& AcMasterDataCardSkill.Instance.IsReady() && AcMasterDataArenaStageInfo.Instance.IsReady();
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	// Skipped until the stand-in has a hero: the hero prefab (Hero/<file>, art not shipped) comes back
	// as a blank object, without the hero's parts (AcBattleHeroEffect, AcBattleHeroParam, the named
	// children DischageArea/AttackArea/Shadow, NavMeshAgent, face texture controller, the model with
	// its Animator), so registering the player throws in AcBattleHeroControl.SetBattlePlayer; and
	// the master data has no arena stage 1 (cps_Param_Arena_Stage_Info) nor card skills
	// (cps_Param_Card_Skill). With those, the trial reaches its start here.
	[Fact(Skip = "needs a hero prefab on the stand-in and master data for stage 1 and card skills")]
	public void TrialOfBootDefaultsStartsWithHeroes()
	{
		EngineHost.Reset();
		Scenes.Register();
		EngineHost.RegisterScene("Game", 2, BuildGame);
		SceneManager.LoadScene("Boot");
		EngineHost.Step();
		LoadMasterData();

		// What Boot's trial launch sets when nothing was chosen (AcBootSceneManager.ChangeSceneTrial).
		var deck = new structure.BattleDeckInfo();
		deck.card1 = new structure.CardInfo { cardId = 100001 };
		deck.card2 = new structure.CardInfo { cardId = 100002 };
		deck.card3 = new structure.CardInfo { cardId = 120001 };
		deck.card4 = new structure.CardInfo { cardId = 120002 };
		var user = new structure.User();
		user.userId = 1;
		user.name = "test";
		ObservableUserData.User = user;
		var status = Singleton<AcGameStatus>.Instance;
		status.battleMode = AcGameStatus.EBattleMode.Trial;
		status.trialGame = new AcGameStatus.TrialGame(40, 0, deck);
		status.trialGame.sourceSceneName = "Boot";
		Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");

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
