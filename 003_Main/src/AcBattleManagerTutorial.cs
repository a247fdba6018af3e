using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// Tutorial battle: no server. Like the trial it builds the local player from
/// AcGameStatus.tutorialGame, sets up the stage and starts at once; the tutorial steps
/// (AcBattle*Tutorial, run by AcTutorialManager) then stop and resume the game, add dummy and AI
/// players and finally call EndGame, after which the result flow sends ReqFinishTutorialBattle.
/// </summary>
public class AcBattleManagerTutorial : AcBattleManagerBase
{
	private const int TUTORIAL_STAGE_ID = 1;

	private bool m_isStopped;
	private List<AcBattleHeroControl> m_dummyPlayers = new List<AcBattleHeroControl>();
	private int m_nextPlayerIndex = 2;

	//----------------------------
	// AcBattleManagerBase
	//----------------------------
	public override bool NeedReportResult()
	{
		return true;
	}

	protected override void _onStart()
	{
		StartCoroutine(StateTutorialBattle());
	}

	protected override void _onUpdate()
	{
		if (m_syncGame == null || !m_syncGame.isStarted || m_syncGame.isEnded || m_isStopped)
		{
			return;
		}
		// The tutorial's clock only matters once a step sets it (SetGameTimer); it never ends the game.
		m_syncGame.time = Mathf.Max(m_syncGame.time - AcGameTimer.Game.deltaTime, 0f);
	}

	//----------------------------
	// Tutorial steps interface
	//----------------------------
	public void StopGame()
	{
		m_isStopped = true;
	}

	public void ResumeGame()
	{
		m_isStopped = false;
	}

	public void SetGameTimer(float aTime)
	{
		if (m_syncGame != null)
		{
			m_syncGame.time = aTime;
		}
	}

	/// <summary>Ends the tutorial battle as a win of the local group; the result screens follow.</summary>
	public void EndGame()
	{
		if (m_syncGame == null || m_syncGame.isEnded)
		{
			return;
		}
		int winner = m_player != null ? m_player.Hero.GroupId : 1;
		m_syncGame.isEnded = true;
		m_syncGame.result = structure.SyncGame.BattleResult.RESULT_WIN;
		AcBattleController.NotifyGameEnd(winner);
		StartCoroutine(StateGameResult());
	}

	/// <summary>Creates a CPU player (a target of a tutorial step) placed at aPos/aRot.</summary>
	public void CreateDummyPlayer(structure.Player aPlayerInfo, Vector3 aPos, Quaternion aRot, System.Action<AcBattleHeroControl> aCallback, System.Action<AcBattleHeroControl> aOnInstantiate = null)
	{
		_preparePlayerInfo(aPlayerInfo);
		StartCoroutine(CreateHero(aPlayerInfo, EUserType.Cpu, ctrl =>
		{
			ctrl.Warp(aPos, aRot, true);
			m_dummyPlayers.Add(ctrl);
			m_cpuPlayers.Add(ctrl);
			m_listOtherPlayer.Add(ctrl);
			m_allPlayerList.Add(ctrl);
			if (aCallback != null)
			{
				aCallback(ctrl);
			}
		}, aOnInstantiate));
	}

	/// <summary>Creates a player run by the behaviour tree aAiFile at level aAiLevel.</summary>
	public void CreateAiPlayer(structure.Player aPlayerInfo, Vector3 aPos, Quaternion aRot, string aAiFile, int aAiLevel, System.Action<AcBattleHeroControl> aCallback)
	{
		_preparePlayerInfo(aPlayerInfo);
		StartCoroutine(CreateHero(aPlayerInfo, EUserType.Cpu, aAiFile, aAiLevel, ctrl =>
		{
			ctrl.Warp(aPos, aRot, true);
			m_cpuPlayers.Add(ctrl);
			m_listOtherPlayer.Add(ctrl);
			m_allPlayerList.Add(ctrl);
			if (aCallback != null)
			{
				aCallback(ctrl);
			}
		}));
	}

	public void RemoveAllDummyPlayer()
	{
		for (int i = 0; i < m_dummyPlayers.Count; i++)
		{
			AcBattleHeroControl ctrl = m_dummyPlayers[i];
			if (ctrl == null)
			{
				continue;
			}
			m_cpuPlayers.Remove(ctrl);
			m_listOtherPlayer.Remove(ctrl);
			m_allPlayerList.Remove(ctrl);
			if (ctrl.BattlePlayer != null)
			{
				AcBattlePlayerManager.UnregistPlayer(ctrl.BattlePlayer.Id);
			}
			Destroy(ctrl.gameObject);
		}
		m_dummyPlayers.Clear();
	}

	//----------------------------
	// Flow
	//----------------------------
	private void _preparePlayerInfo(structure.Player aPlayerInfo)
	{
		if (aPlayerInfo.playerIndex == 0)
		{
			aPlayerInfo.playerIndex = m_nextPlayerIndex;
		}
		m_nextPlayerIndex = Mathf.Max(m_nextPlayerIndex, aPlayerInfo.playerIndex) + 1;
		if (aPlayerInfo.groupIndex == 0)
		{
			// The next respawn point of its group (the bots are made one at a time): a dead bot respawns there.
			aPlayerInfo.groupIndex = m_allPlayerList.FindAll(h => h.Hero.GroupId == aPlayerInfo.groupId).Count + 1;
		}
		if (aPlayerInfo.user == null)
		{
			aPlayerInfo.user = new structure.User();
		}
		if (aPlayerInfo.user.userId == 0 && m_player != null)
		{
			aPlayerInfo.user.userId = m_player.UserId + aPlayerInfo.playerIndex;
		}
	}

	private IEnumerator StateTutorialBattle()
	{
		AcBattleSkillRange.initializeObjId();
		m_playMode = structure.PlayMode.Single;

		Singleton<AcConfigMenueWindow>.Instance.OnExitAsObservable().Subscribe(_ =>
		{
			string scene = Singleton<AcGameStatus>.Instance.tutorialGame != null ? Singleton<AcGameStatus>.Instance.tutorialGame.sourceSceneName : null;
			Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite(string.IsNullOrEmpty(scene) ? "Main" : scene);
		});

		Singleton<Network.WebSocket.ObservableSocketUI>.Instance.Loading(true);
		Singleton<AcSceneManager>.Instance.SetStateBlackOut();

		while (!AcBattleController.IsReadySystem())
		{
			yield return null;
		}

		AcGameStatus.TutorialGame game = Singleton<AcGameStatus>.Instance.tutorialGame;
		structure.Player playerInfo = new structure.Player();
		playerInfo.user = Main.CacheData.ObservableUserData.User;
		playerInfo.playerIndex = 1;
		playerInfo.heroInfo = new structure.HeroInfo();
		playerInfo.heroInfo.heroId = game.heroId;
		playerInfo.heroInfo.costumeNo = game.costumeId;
		playerInfo.battleDeckInfo = game.deckInfo;
		playerInfo.groupId = 1;
		playerInfo.groupIndex = 1;
		playerInfo.deckId = playerInfo.user != null ? playerInfo.user.mainDeckNo : 0;
		m_RoomHostId = playerInfo.user != null ? playerInfo.user.userId : 0;

		m_gameRule = new structure.GameRule();
		m_gameRule.time = 0f;
		m_gameRule.stageId = TUTORIAL_STAGE_ID;
		m_gameRule.bgmId = 0;
		m_syncGame = new structure.SyncGame();
		m_syncGame.isStarted = false;
		m_syncGame.isEnded = false;
		m_syncGame.result = structure.SyncGame.BattleResult.RESULT_NONE;
		m_pshSyncGame.syncGame = m_syncGame;

		yield return StartCoroutine(StateSetupStage(m_gameRule));

		AcBattleController.HideAllStageLand();

		yield return StartCoroutine(CreateHero(playerInfo, EUserType.Owner, ctrl =>
		{
			m_player = ctrl;
			m_allPlayerList.Add(ctrl);
		}));

		Singleton<Network.WebSocket.ObservableSocketUI>.Instance.Loading(false);
		SetGraphicLevel(AcConfigParam.QualityLevel);
		m_isLoadingCompleted = true;

		AcBattleController.SetPlayerCamera(null);
		AcCameraFader.Invisible();
		AcBattleGuiStageAndSong.SetIsShow(false);
		AcBattleController.AdatpFogDensity();
		AcBattleController.AdaptBattleStartDirectionalLight(false);
		AcBattleGuiPlayerNameManager.StartVisible();

		Singleton<AcSceneManager>.Instance.PlayOpenTransition();
		while (!Singleton<AcSceneManager>.Instance.IsOpened())
		{
			yield return null;
		}

		Singleton<AcBattleGuiGameTimeLimit>.Instance.enabled = false;
		StartGame();

		// The steps belong to the tutorial manager; it picks them up from here.
		AcTutorialManager.Instance.SendMessage("PlayBattleTutorial", SendMessageOptions.DontRequireReceiver);
	}
}
