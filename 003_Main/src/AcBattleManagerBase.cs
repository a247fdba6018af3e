using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using message;

/// <summary>
/// Base of the battle managers (multi, single, trial, replay, tutorial). It holds the game-flow
/// state (rule, SyncGame, countdown, team appearance, result), the hero lists, the counters the
/// challenge rules read, hero creation, stage setup and the handlers of the battle packets that
/// every mode shares. AcBattleManagerSwitcher adds the subclass for the current mode.
/// </summary>
public class AcBattleManagerBase : LcMonoBehaviour
{
	protected const int GROUP_ID_TEAM_BLUE = 1;
	protected const int GROUP_ID_TEAM_RED = 2;
	protected const float COUNTDOWN_TIME = 3f;
	protected const float TEAM_APPEARANCE_TIME = 3f;

	// Game flow
	protected structure.GameRule m_gameRule;
	protected structure.SyncGame m_syncGame;
	protected PshSyncGame m_pshSyncGame = new PshSyncGame();
	protected structure.PlayMode m_playMode;
	protected string m_BattleId = string.Empty;
	protected int m_RoomHostId;
	protected bool m_isCountdown;
	protected float m_countdownTimer;
	protected bool m_isTeamAppearance;
	protected float m_teamAppearanceTimer;
	protected bool m_isReceivedGameEnd;
	protected bool m_isResultCutting;
	protected bool m_isResultCutEnded;
	protected bool m_isIncreaseResultStep;
	protected bool m_isLoadingCompleted;
	protected bool m_isExitBattle;
	protected bool m_isCheckLoadTimeOut;
	protected bool m_isRoomAliveTimeOut;
	protected bool m_forceSendSyncGame;
	protected int m_forceSendSyncHeroUserId;
	protected float m_sendGameSyncTimer;
	protected float m_stageCameraTimer;
	protected int m_winnerGroupId;
	protected int m_firstLandCaptureGroupId;

	// Players
	protected AcBattleHeroControl m_player;
	protected List<AcBattleHeroControl> m_allPlayerList = new List<AcBattleHeroControl>();
	protected List<AcBattleHeroControl> m_listOtherPlayer = new List<AcBattleHeroControl>();
	protected List<AcBattleHeroControl> m_cpuPlayers = new List<AcBattleHeroControl>();
	protected List<AcBattleSkillRange> m_listSkillRangeObject = new List<AcBattleSkillRange>();
	protected Dictionary<int, int> m_lastKillPlayer = new Dictionary<int, int>();
	protected int m_cpuCount;

	// Counters of the single-challenge rules
	protected int m_killCountMyTeam;
	protected int m_killCountOtherTeam;
	protected int m_skillKillCountMyTeam;
	protected int m_skillKillCountOtherTeam;
	protected int m_spSkillKillCountMyTeam;
	protected int m_spSkillKillCountOtherTeam;
	protected int m_spSkillUseCount;
	protected int m_killCount;
	protected int m_skillKillCount;
	protected int m_spSkillKillCount;
	protected int m_landCaptureCount;
	protected float m_moveDistance;
	protected float m_dashDistance;
	protected int m_heroActionCount;
	protected EAttributeType m_prevAttribute;
	protected int m_changeAttr;
	protected int m_attackCount;
	protected int m_attackAdvantage;
	protected int m_attackDash;
	protected float m_landExtend;

	//----------------------------
	// State
	//----------------------------
	public structure.GameRule GameRule { get { return m_gameRule; } }
	public int RuleId { get { return m_gameRule != null ? m_gameRule.ruleId : 0; } }
	public float RuleTime { get { return m_gameRule != null ? m_gameRule.time : 0f; } }
	public float GameTimer { get { return m_syncGame != null ? m_syncGame.time : 0f; } }
	public bool IsGameStarted { get { return m_syncGame != null && m_syncGame.isStarted; } }
	public bool IsGameEnded { get { return m_syncGame != null && m_syncGame.isEnded; } }
	public bool IsGameRunning { get { return IsGameStarted && !IsGameEnded; } }
	public bool IsSyncedGame { get { return m_syncGame != null; } }
	public bool IsCountdown { get { return m_isCountdown; } }
	public bool IsTeamAppearance { get { return m_isTeamAppearance; } }
	public bool IsReceivedGameEnd { get { return m_isReceivedGameEnd; } }
	public bool IsGameResultCutting { get { return m_isResultCutting; } }
	public bool IsGameResultCutEnded { get { return m_isResultCutEnded; } }
	public bool IsGameExit { get { return m_isExitBattle; } }
	public int WinnerGroupId { get { return m_winnerGroupId; } }
	public int FirstLandCaptureGroupId { get { return m_firstLandCaptureGroupId; } }
	public string RoomId { get { return m_BattleId; } }
	public int killCountMyTeam() { return m_killCountMyTeam; }
	public int killCountOtherTeam() { return m_killCountOtherTeam; }

	/// <summary>The local user's id.</summary>
	public int UserId
	{
		get
		{
			structure.User user = Main.CacheData.ObservableUserData.User;
			return user != null ? user.userId : 0;
		}
	}

	/// <summary>Players still awaited before the countdown: the room's players not yet created.</summary>
	public int PrepareWaitPlayerNum { get; protected set; }

	//----------------------------
	// Mode interface (the subclasses override)
	//----------------------------
	public virtual bool NeedReportResult() { return false; }
	public virtual bool IsChallengeSuccess { get { return false; } }
	public virtual string RuleText { get { return string.Empty; } }
	public virtual void CloseChallengeStart() { }
	public virtual void RequestPlayerSync() { m_forceSendSyncGame = true; }

	//----------------------------
	// Unity
	//----------------------------
	private void Update()
	{
		_onUpdate();
	}

	protected virtual void _onUpdate()
	{
	}

	protected override void _onDestroy()
	{
		base._onDestroy();
	}

	//----------------------------
	// Players
	//----------------------------
	public AcBattleHeroControl GetPlayerHero(int aUserId)
	{
		for (int i = 0; i < m_allPlayerList.Count; i++)
		{
			AcBattleHeroControl ctrl = m_allPlayerList[i];
			if (ctrl != null && ctrl.UserId == aUserId)
			{
				return ctrl;
			}
		}
		return null;
	}

	public List<AcBattleHeroControl> GetAllPlayer()
	{
		return m_allPlayerList;
	}

	public AcBattleHeroControl GetManualPlayer()
	{
		return m_player;
	}

	/// <summary>The hero that last killed aUserId's hero, or null.</summary>
	public AcBattleHeroControl GetLastKillPlayer(int aUserId)
	{
		int killerId;
		if (m_lastKillPlayer.TryGetValue(aUserId, out killerId))
		{
			return GetPlayerHero(killerId);
		}
		return null;
	}

	public void SetLastKillPlayer(int aUserId, int aKillerId)
	{
		m_lastKillPlayer[aUserId] = aKillerId;
	}

	/// <summary>A local skill object's state for MltSyncSkillObject: its position and age.</summary>
	protected structure.SyncSkillObjInfo _createSyncSkillObjInfo(AcBattleSkillRange aObj)
	{
		if (aObj == null)
		{
			return null;
		}
		structure.SyncSkillObjInfo info = new structure.SyncSkillObjInfo();
		info.pos = AcProtoHelper.ToProto(aObj.trans.position);
		info.totalElapsedTime = aObj.TotalElapsedTime;
		return info;
	}

	public void AddSkillRangeObject(AcBattleSkillRange aObj)
	{
		if (aObj != null && !m_listSkillRangeObject.Contains(aObj))
		{
			m_listSkillRangeObject.Add(aObj);
		}
	}

	public void RemoveSkillRangeObject(AcBattleSkillRange aObj)
	{
		m_listSkillRangeObject.Remove(aObj);
	}

	//----------------------------
	// Counters
	//----------------------------
	public void AddHeroActionCount(int aCount = 1) { m_heroActionCount += aCount; }
	public void AddLandExpand(float aValue) { m_landExtend += aValue; }
	public void AddLandCaptureCount() { m_landCaptureCount++; }
	public void AddSpSkillUseCount() { m_spSkillUseCount++; }

	/// <summary>Counts a hit of the manual player: every attack, dash attacks and advantageous ones.</summary>
	public void AddAttackCount(bool aIsDash, bool aIsAdvantage)
	{
		m_attackCount++;
		if (aIsDash) { m_attackDash++; }
		if (aIsAdvantage) { m_attackAdvantage++; }
	}

	/// <summary>Counts a change of the manual player's attribute.</summary>
	public void CheckChangeAttribute(EAttributeType aAttribute)
	{
		if (aAttribute != m_prevAttribute)
		{
			m_changeAttr++;
			m_prevAttribute = aAttribute;
		}
	}

	/// <summary>Counts a kill by team and, for the manual player, by kind (skill, special).</summary>
	public void AddKillCount(AcBattleHeroControl aKiller, bool aIsSkill, bool aIsSpecial)
	{
		if (aKiller == null || m_player == null)
		{
			return;
		}
		bool isMyTeam = aKiller.Hero.GroupId == m_player.Hero.GroupId;
		if (isMyTeam)
		{
			m_killCountMyTeam++;
			if (aIsSkill) { m_skillKillCountMyTeam++; }
			if (aIsSpecial) { m_spSkillKillCountMyTeam++; }
		}
		else
		{
			m_killCountOtherTeam++;
			if (aIsSkill) { m_skillKillCountOtherTeam++; }
			if (aIsSpecial) { m_spSkillKillCountOtherTeam++; }
		}
		if (aKiller == m_player)
		{
			m_killCount++;
			if (aIsSkill) { m_skillKillCount++; }
			if (aIsSpecial) { m_spSkillKillCount++; }
		}
	}

	//----------------------------
	// Game flow
	//----------------------------
	/// <summary>Ends the game for aWinnerGroupId (0: decided by the lands) and starts the result cut.</summary>
	public void NotifyGameEnd(int aWinnerGroupId)
	{
		m_winnerGroupId = aWinnerGroupId != 0 ? aWinnerGroupId : AcBattleController.CalcWinnerGroup();
		if (m_syncGame != null)
		{
			m_syncGame.isEnded = true;
		}
		m_isReceivedGameEnd = true;
	}

	public void NotifyFirstLandCapture(int aGroupId)
	{
		if (m_firstLandCaptureGroupId == 0)
		{
			m_firstLandCaptureGroupId = aGroupId;
		}
	}

	public void IncreaseResultStep()
	{
		m_isIncreaseResultStep = true;
	}

	/// <summary>The countdown may run once every hero is created and the loading has finished.</summary>
	protected bool CheckBattleStartCountDown()
	{
		if (!m_isLoadingCompleted || m_syncGame == null || m_syncGame.isStarted)
		{
			return false;
		}
		return PrepareWaitPlayerNum <= 0;
	}

	/// <summary>
	/// Host side: team appearance, then the countdown, then the start. Each step is pushed to the
	/// room, so the other clients follow (OnPshGame*Callback).
	/// </summary>
	protected void UpdateBattleStartCountDown(float dt)
	{
		if (!AcBattleController.IsHost())
		{
			return;
		}
		if (!m_isTeamAppearance && !m_isCountdown)
		{
			m_isTeamAppearance = true;
			m_teamAppearanceTimer = 0f;
			AcNetworkController.SendPshGameTeamAppearance(new PshGameTeamAppearance());
			return;
		}
		if (m_isTeamAppearance)
		{
			m_teamAppearanceTimer += dt;
			if (m_teamAppearanceTimer >= TEAM_APPEARANCE_TIME)
			{
				m_isTeamAppearance = false;
				m_isCountdown = true;
				m_countdownTimer = COUNTDOWN_TIME;
				AcNetworkController.SendPshGameCountdown(new PshGameCountdown());
			}
			return;
		}
		m_countdownTimer -= dt;
		if (m_countdownTimer <= 0f)
		{
			AcNetworkController.SendPshGameStart(new PshGameStart());
			StartGame();
		}
	}

	/// <summary>Marks the game started and tells the battle (GUI, heroes) so.</summary>
	protected void StartGame()
	{
		m_isCountdown = false;
		m_isTeamAppearance = false;
		if (m_syncGame != null)
		{
			m_syncGame.isStarted = true;
		}
		AcBattleController.NotifyGameStart();
	}

	/// <summary>The result cut: waits for the finish timeline, then lets the result screens run.</summary>
	protected IEnumerator StateGameResult()
	{
		m_isResultCutting = true;
		m_isResultCutEnded = false;
		AcBattleController.DisableStickInput();
		float delay = AcBattleGuiController.GetDelayWinLoseOpen();
		float timer = 0f;
		while (timer < delay)
		{
			timer += AcGameTimer.System.deltaTime;
			yield return null;
		}
		while (!m_isIncreaseResultStep)
		{
			yield return null;
		}
		m_isResultCutting = false;
		m_isResultCutEnded = true;
	}

	/// <summary>Loads the rule's stage and waits until it and the battle systems are ready.</summary>
	protected IEnumerator StateSetupStage(structure.GameRule aGameRule)
	{
		AcStageManager stageManager = AcBattleController.StageManager;
		if (stageManager != null)
		{
			stageManager.LoadStage(aGameRule.stageId);
			while (!AcBattleController.IsReadyStage())
			{
				if (m_isExitBattle)
				{
					yield break;
				}
				yield return null;
			}
		}
		if (m_syncGame == null)
		{
			m_syncGame = new structure.SyncGame();
			m_syncGame.time = aGameRule.time;
			m_pshSyncGame.syncGame = m_syncGame;
		}
		// The battle GUI now waits for the start (it polls IsGameStarted).
		AcBattleGuiController.StartWaitGameStart();
	}

	/// <summary>
	/// Plays the two teams' start cameras one after the other (the local team's last), with the
	/// event clip over both.
	/// </summary>
	protected IEnumerator StateGameStartTeamCamera(AcBattleHeroControl aTeam1Top, AcBattleHeroControl aTeam2Top, AnimationClip aTeam1Anim, AnimationClip aTeam2Anim, AnimationClip aEventAnim)
	{
		AcCameraManager cameraManager = Singleton<AcBattleController>.Instance.CameraManager;
		AcBattleHeroControl[] heroes = new AcBattleHeroControl[] { aTeam1Top, aTeam2Top };
		AnimationClip[] clips = new AnimationClip[] { aTeam1Anim, aTeam2Anim };
		for (int i = 0; i < heroes.Length; i++)
		{
			if (heroes[i] == null || clips[i] == null || cameraManager == null)
			{
				continue;
			}
			cameraManager.PlayPlayerCameraAnimation(clips[i], heroes[i], aEventAnim);
			float timer = 0f;
			while (timer < clips[i].length)
			{
				timer += AcGameTimer.System.deltaTime;
				yield return null;
			}
			cameraManager.StopPlayerCameraAnimation();
		}
	}

	public void SetGraphicLevel(int aLevel)
	{
		// Reapplying the level notifies every AcConfigParam receiver (stage, effects).
		AcConfigParam.QualityLevel = aLevel;
	}

	//----------------------------
	// Hero creation
	//----------------------------
	/// <summary>aOnInstantiate runs on the new hero control before it is registered and initialised.</summary>
	protected IEnumerator CreateHero(structure.Player aPlayerInfo, EUserType aUserType, System.Action<AcBattleHeroControl> aCallback, System.Action<AcBattleHeroControl> aOnInstantiate = null)
	{
		return CreateHero(aPlayerInfo, aUserType, string.Empty, 1, aCallback, aOnInstantiate);
	}

	/// <summary>
	/// Loads the hero's prefab (hero id and costume), places it on its group's respawn point,
	/// registers its battle player (deck, hero, GUI) and, for CPU players, loads the AI file.
	/// aCallback gets the new hero control.
	/// </summary>
	protected IEnumerator CreateHero(structure.Player aPlayerInfo, EUserType aUserType, string aAiFile, int aAiLevel, System.Action<AcBattleHeroControl> aCallback, System.Action<AcBattleHeroControl> aOnInstantiate = null)
	{
		GameObject prefab = null;
		bool isLoaded = false;
		string fileName = AcMasterDataHero.Instance.GetPrefabFile(aPlayerInfo.heroInfo.heroId, aPlayerInfo.heroInfo.costumeNo);
		LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>(fileName, true).Subscribe(p =>
		{
			prefab = p;
			isLoaded = true;
		}, e =>
		{
			Debug.LogError(e);
			isLoaded = true;
		}).AddTo(this);
		while (!isLoaded)
		{
			yield return null;
		}

		GameObject heroObject = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject(fileName);
		heroObject.name = "Hero_" + aPlayerInfo.user.userId;
		AcBattleHeroControl ctrl = heroObject.GetComponent<AcBattleHeroControl>();
		if (ctrl == null)
		{
			ctrl = AddBattleHeroParts(heroObject);
		}

		if (aOnInstantiate != null)
		{
			aOnInstantiate(ctrl);
		}

		Transform spawn = AcBattleController.GetRespawnPoint(aPlayerInfo.groupId, aPlayerInfo.groupIndex);
		if (spawn != null)
		{
			heroObject.transform.position = spawn.position;
			heroObject.transform.rotation = spawn.rotation;
		}

		AcBattlePlayer battlePlayer = AcBattlePlayerManager.RegistPlayer(aPlayerInfo, aUserType, ctrl);
		// The owner's hero is the manual player already while it initialises (its hero action's text goes to the HUD).
		if (aUserType == EUserType.Owner)
		{
			m_player = ctrl;
		}
		ctrl.Initialize();
		// The owner's deck and hero go to the battle GUI's deck.
		if (aUserType == EUserType.Owner && battlePlayer != null)
		{
			AcBattleDeckCardManager.SetDeck(battlePlayer.CardDeckLink);
			AcBattleDeckHeroManager.SetBattlePlayer(battlePlayer);
		}

		// Heroes run here get a behaviour tree: CPU players run it, the owner's is the auto-play
		// switched on from the GUI. Remote heroes follow their sync.
		if (aUserType != EUserType.Other)
		{
			AcBattleHeroAIBt ai = heroObject.GetComponent<AcBattleHeroAIBt>();
			if (ai == null)
			{
				ai = heroObject.AddComponent<AcBattleHeroAIBt>();
			}
			ctrl.SetBattleHeroAI(ai, aAiFile, aUserType == EUserType.Cpu, aAiLevel);
		}

		if (aCallback != null)
		{
			aCallback(ctrl);
		}
		AcBattleController.AddHeroIcon(aPlayerInfo, ctrl, aUserType == EUserType.Owner);
	}

	/// <summary>
	/// The hero prefab is the hero's model prefab (the home screen and the hero gacha show the same
	/// one: tap handler, LcLinkModel and its model). The battle adds its own parts: the damage
	/// collider, the named children the control wires (DischageArea, AttackArea, Shadow with its
	/// target marker, the NavMeshAgent), the skill range's Area with its images, and the param, effect and control
	/// scripts, wired as the editor's Reset wires them. The object stays inactive meanwhile, so the
	/// scripts awake only once wired.
	/// </summary>
	private static AcBattleHeroControl AddBattleHeroParts(GameObject aHero)
	{
		bool isActive = aHero.activeSelf;
		aHero.SetActive(false);
		if (aHero.GetComponent<CapsuleCollider>() == null)
		{
			aHero.AddComponent<CapsuleCollider>();
		}
		// The hero is a battle object (skills find it on that layer); its body moves by the
		// velocity the hero sets, and the hero applies its own gravity.
		aHero.layer = LayerMask.NameToLayer("BattleObj");
		Rigidbody body = aHero.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.freezeRotation = true;
		// The discharge and attack areas are triggers on their own layers (the control tells them apart by layer).
		AddHeroArea(aHero, "DischageArea", "DischargeArea", 1f);
		AddHeroArea(aHero, "AttackArea", "Attack", 1f);

		// The target marker: its search range and the target arrow with its line.
		GameObject shadow = AddHeroChild(aHero, "Shadow");
		GameObject canvas = AddHeroChild(shadow, "Canvas");
		canvas.AddComponent<RectTransform>();
		GameObject imageAttack = AddHeroChild(canvas, "ImageAttack");
		imageAttack.AddComponent<RectTransform>();
		imageAttack.AddComponent<UnityEngine.UI.Image>();
		GameObject target = AddHeroChild(canvas, "Target");
		target.AddComponent<RectTransform>();
		target.AddComponent<UnityEngine.UI.Image>();
		GameObject imageLine = AddHeroChild(target, "ImageLine");
		imageLine.AddComponent<RectTransform>();
		imageLine.AddComponent<UnityEngine.UI.Image>();
		imageLine.AddComponent<uTools.uTweenScale>();
		AcBattleHeroTargetUI targetUi = shadow.AddComponent<AcBattleHeroTargetUI>();

		UnityEngine.AI.NavMeshAgent agent = AddHeroChild(aHero, "NavMeshAgent").AddComponent<UnityEngine.AI.NavMeshAgent>();
		// The skill range marker: its circle and box images.
		GameObject area = AddHeroChild(aHero, "Area");
		AddHeroChild(area, "ImageCircle").AddComponent<UnityEngine.UI.Image>();
		AddHeroChild(area, "ImageBox").AddComponent<UnityEngine.UI.Image>();

		aHero.AddComponent<AcBattleHeroParam>();
		aHero.AddComponent<AcBattleHeroEffect>();
		AcBattleHeroControl ctrl = aHero.AddComponent<AcBattleHeroControl>();
		CallReset(targetUi);
		CallReset(ctrl);
		// Reset finds the agent with GetComponentInChildren, which skips inactive objects.
		SetSerializedField(ctrl, "m_agent", agent);
		aHero.SetActive(isActive);
		return ctrl;
	}

	private static void AddHeroArea(GameObject aHero, string aName, string aLayer, float aRadius)
	{
		GameObject area = AddHeroChild(aHero, aName);
		area.layer = LayerMask.NameToLayer(aLayer);
		CapsuleCollider collider = area.AddComponent<CapsuleCollider>();
		collider.isTrigger = true;
		collider.radius = aRadius;
	}

	private static GameObject AddHeroChild(GameObject aParent, string aName)
	{
		GameObject child = new GameObject(aName);
		child.transform.SetParent(aParent.transform, false);
		return child;
	}

	/// <summary>Runs a script's Reset (the editor's wiring by child name), which is private.</summary>
	private static void CallReset(MonoBehaviour aScript)
	{
		System.Reflection.MethodInfo reset = aScript.GetType().GetMethod("Reset", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		if (reset != null)
		{
			reset.Invoke(aScript, null);
		}
	}

	private static void SetSerializedField(MonoBehaviour aScript, string aField, object aValue)
	{
		System.Reflection.FieldInfo field = aScript.GetType().GetField(aField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		if (field != null)
		{
			field.SetValue(aScript, aValue);
		}
	}

	/// <summary>Adds a CPU player from a bot record (single challenge: allies and enemies).</summary>
	protected void AddBotPlayer(int aBotId, int aGroupId, int aGroupIndex)
	{
		AcMasterDataSingleBotRecord record = Singleton<AcMasterDataSingleBot>.Instance.GetRecordById(aBotId);
		if (record == null)
		{
			return;
		}
		structure.Player player = new structure.Player();
		structure.User user = new structure.User();
		user.userId = -(m_cpuCount + 1) * 100 - aGroupId * 10 - aGroupIndex;
		user.name = record.name();
		player.user = user;
		player.isBot = true;
		player.groupId = aGroupId;
		player.groupIndex = aGroupIndex;
		player.playerIndex = m_allPlayerList.Count + m_cpuCount + 2;
		structure.HeroInfo heroInfo = new structure.HeroInfo();
		heroInfo.heroId = record.hero_id;
		heroInfo.costumeNo = record.variation_no;
		player.heroInfo = heroInfo;
		player.battleDeckInfo = new structure.BattleDeckInfo();
		player.battleDeckInfo.card1 = AcCardUtility.CreateCardInfoByLevel(record.card1_id, record.card1_lv);
		player.battleDeckInfo.card2 = AcCardUtility.CreateCardInfoByLevel(record.card2_id, record.card2_lv);
		player.battleDeckInfo.card3 = AcCardUtility.CreateCardInfoByLevel(record.card3_id, record.card3_lv);
		player.battleDeckInfo.card4 = AcCardUtility.CreateCardInfoByLevel(record.card4_id, record.card4_lv);
		player.cpuLevel = record.ai_lv;
		m_cpuCount++;
		StartCoroutine(CreateHero(player, EUserType.Cpu, record.ai_file, record.ai_lv, ctrl =>
		{
			m_cpuPlayers.Add(ctrl);
			m_listOtherPlayer.Add(ctrl);
			m_allPlayerList.Add(ctrl);
		}));
	}

	/// <summary>Adds a friend's deck as a CPU ally.</summary>
	protected void AddFriendCpuPlayer(structure.FriendDeckInfo aFriend, int aGroupId, int aGroupIndex)
	{
		if (aFriend == null)
		{
			return;
		}
		structure.Player player = new structure.Player();
		player.user = aFriend.user;
		player.heroInfo = aFriend.heroInfo;
		player.battleDeckInfo = aFriend.deckInfo;
		player.isBot = true;
		player.groupId = aGroupId;
		player.groupIndex = aGroupIndex;
		player.playerIndex = m_allPlayerList.Count + m_cpuCount + 2;
		player.cpuLevel = 1;
		m_cpuCount++;
		StartCoroutine(CreateHero(player, EUserType.Cpu, string.Empty, 1, ctrl =>
		{
			m_cpuPlayers.Add(ctrl);
			m_listOtherPlayer.Add(ctrl);
			m_allPlayerList.Add(ctrl);
		}));
	}

	//----------------------------
	// Multi battle start
	//----------------------------
	/// <summary>
	/// Joins the room's UDP session (ReqJoinGame until ResJoinGame), then sets up the stage and
	/// creates every player; the host runs the countdown once all are in.
	/// </summary>
	protected void StartBattleFromLobby(AcGameStatus.BattleRoom aRoom)
	{
		StartCoroutine(StateBattleFromLobby(aRoom));
	}

	private IEnumerator StateBattleFromLobby(AcGameStatus.BattleRoom aRoom)
	{
		m_BattleId = aRoom.battleId;
		m_RoomHostId = aRoom.hostId;
		m_playMode = structure.PlayMode.Multi;
		AcBattleSkillRange.initializeObjId();

		// The scene's AcNetworkManager registers itself with AcNetworkController on its Start:
		// a frame lets every Start of the scene run.
		yield return null;
		while (!AcBattleController.IsReadySystem())
		{
			yield return null;
		}

		List<structure.Player> allPlayers = new List<structure.Player>();
		if (aRoom.team1 != null) { allPlayers.AddRange(aRoom.team1); }
		if (aRoom.team2 != null) { allPlayers.AddRange(aRoom.team2); }
		int userId = UserId;
		structure.Player ownerInfo = null;
		List<structure.Player> bots = new List<structure.Player>();
		for (int i = 0; i < allPlayers.Count; i++)
		{
			if (allPlayers[i].user != null && allPlayers[i].user.userId == userId)
			{
				ownerInfo = allPlayers[i];
			}
			else if (allPlayers[i].isBot)
			{
				bots.Add(allPlayers[i]);
			}
			else
			{
				AcNetworkController.RegistRealPlayer(allPlayers[i]);
			}
		}
		if (ownerInfo == null)
		{
			Debug.LogError("StartBattleFromLobby: the local user is not in the room");
			yield break;
		}
		AcNetworkController.RegistRealPlayer(ownerInfo);

		bool isJoined = false;
		yield return StartCoroutine(AcNetworkController.BeginBattle(ownerInfo, aRoom.battleId, aRoom.hostId, aRoom.battleType, bots, res =>
		{
			isJoined = true;
		}));
		while (!isJoined && !m_isExitBattle)
		{
			yield return null;
		}

		m_gameRule = new structure.GameRule();
		m_gameRule.stageId = aRoom.stageId;
		m_gameRule.bgmId = aRoom.bgmId;
		AcMasterDataAllRecord timeRecord = AcMasterDataAll.GetById("BATTLE_TIME");
		m_gameRule.time = timeRecord != null ? timeRecord.param1 : 180f;
		// The rule of the battle's kind (a custom room's, an event's or a competition's) sets the battle time and speed, as its replay does.
		AcGameStatus.CustomRule customRule = aRoom.battleType == common.BattleType.CUSTOM ? Singleton<AcGameStatus>.Instance.customRule
			: aRoom.battleType == common.BattleType.EVENT ? Singleton<AcGameStatus>.Instance.eventRule
			: aRoom.battleType == common.BattleType.COMPETITION ? Singleton<AcGameStatus>.Instance.compeRule : null;
		if (customRule != null && customRule.battleTime > 0) m_gameRule.time = customRule.battleTime;
		if (customRule != null && customRule.gameSpeed > 0f) Singleton<AcBattleTimeScaleManager>.Instance.SetCustomRuleSpeedRatio(customRule.gameSpeed);
		m_syncGame = new structure.SyncGame();
		m_syncGame.time = m_gameRule.time;
		m_pshSyncGame.syncGame = m_syncGame;

		yield return StartCoroutine(StateSetupStage(m_gameRule));

		PrepareWaitPlayerNum = allPlayers.Count;
		yield return StartCoroutine(CreateHero(ownerInfo, EUserType.Owner, ctrl =>
		{
			m_allPlayerList.Add(ctrl);
		}));
		PrepareWaitPlayerNum--;

		for (int i = 0; i < allPlayers.Count; i++)
		{
			structure.Player info = allPlayers[i];
			if (info == ownerInfo)
			{
				continue;
			}
			bool isCpuHere = info.isBot && AcBattleController.IsHost();
			yield return StartCoroutine(CreateHero(info, isCpuHere ? EUserType.Cpu : EUserType.Other, string.Empty, info.cpuLevel == 0 ? 1 : info.cpuLevel, ctrl =>
			{
				if (isCpuHere)
				{
					m_cpuPlayers.Add(ctrl);
				}
				else
				{
					ctrl.IsReceivedFirstSync = false;
					ctrl.IsReceivedFirstSyncBuff = false;
				}
				m_listOtherPlayer.Add(ctrl);
				m_allPlayerList.Add(ctrl);
			}));
			PrepareWaitPlayerNum--;
		}

		SetGraphicLevel(AcConfigParam.QualityLevel);
		AcBattleController.SetStageCamera(ownerInfo.groupId);
		Singleton<Network.WebSocket.ObservableSocketUI>.Instance.Loading(false);
		m_isLoadingCompleted = true;
		Singleton<AcSceneManager>.Instance.PlayOpenTransition();
		while (!IsCountdown && !IsGameStarted && !m_isExitBattle)
		{
			yield return null;
		}
		AcBattleController.SetPlayerCamera(null);
		AcCameraFader.Invisible();
		AcBattleGuiStageAndSong.SetIsShow(false);
		AcBattleController.AdatpFogDensity();
		AcBattleController.AdaptBattleStartDirectionalLight(false);
		AcBattleGuiPlayerNameManager.StartVisible();
	}

	//----------------------------
	// Packet handlers shared by the modes
	//----------------------------
	protected virtual void OnAddPlayerCallback(structure.Player aPlayerInfo)
	{
	}

	protected void OnMltPosCallback(int aSenderId, MltPos aData)
	{
	}

	/// <summary>The object a protocol target names: a hero by user id, or a land by id.</summary>
	protected AcBattleObject ResolveTarget(structure.Target aTarget)
	{
		if (aTarget == null)
		{
			return null;
		}
		switch ((battle.TARGET_TYPE)aTarget.type)
		{
			case battle.TARGET_TYPE.PLAYER:
				AcBattleHeroControl hero = GetPlayerHero(aTarget.id);
				return hero != null ? hero.Hero : null;
			case battle.TARGET_TYPE.LAND:
				return AcBattleController.GetLandPoint(aTarget.id);
		}
		return null;
	}

	private static float _param(MltAction aData, int aIndex)
	{
		return (aData.paramList != null && aIndex < aData.paramList.Count) ? aData.paramList[aIndex] : 0f;
	}

	/// <summary>A remote hero's action, replayed on its hero here (see AcNetworkController.SendAction*).</summary>
	protected void OnMltActionCallback(int aSenderId, MltAction aData)
	{
		AcBattleHeroControl ctrl = GetPlayerHero(aSenderId);
		if (ctrl == null || ctrl.IsLocalPlayer)
		{
			return;
		}
		ctrl.IsReceivedFirstAction = true;
		Vector3 from = AcProtoHelper.ToUnityStructure(aData.from);
		Vector3 to = AcProtoHelper.ToUnityStructure(aData.to);
		switch ((battle.ACTION_ID)aData.actionId)
		{
			case battle.ACTION_ID.BEGIN_ATTACK:
			case battle.ACTION_ID.DASH_ATTACK:
			case battle.ACTION_ID.FORCE_ATTACK:
				ctrl.SetRemoteAttackTarget(ResolveTarget(aData.target));
				break;
			case battle.ACTION_ID.END_ATTACK:
				ctrl.ClearRemoteAttackTarget();
				break;
			case battle.ACTION_ID.SKILL_ATTACK:
				ctrl.SetSkillTargetObj(ResolveTarget(aData.target));
				ctrl.SkillAttack(aData.subId, _param(aData, 1));
				break;
			case battle.ACTION_ID.SPECIAL_ATTACK:
				ctrl.SetSkillTargetObj(ResolveTarget(aData.target));
				ctrl.SpecialAttack(_param(aData, 1));
				break;
			case battle.ACTION_ID.MID_DAMAGE:
				ctrl.MidDamage();
				break;
			case battle.ACTION_ID.LARGE_DAMAGE:
				ctrl.LargeDamage();
				break;
			case battle.ACTION_ID.DASH_DAMAGE:
				ctrl.DashDamage();
				break;
			case battle.ACTION_ID.EQUIP_CARD:
				if (ctrl.BattlePlayer != null && ctrl.BattlePlayer.EquipCard(aData.subId))
				{
					ctrl.ChangeEquipCard(ctrl.BattlePlayer.GetCardAttribute(aData.subId));
				}
				break;
			case battle.ACTION_ID.TAUNT:
				ctrl.Taunt();
				break;
			case battle.ACTION_ID.BACK_STEP:
				ctrl.InputBackStep();
				break;
			case battle.ACTION_ID.DASH_BEGIN:
				ctrl.SetIsInputDash(true);
				ctrl.SetRemotePos(from);
				break;
			case battle.ACTION_ID.DASH_SKILLJUMP:
				ctrl.DashSkillJump(true, from, to, new Vector3(_param(aData, 0), _param(aData, 1), _param(aData, 2)));
				break;
			case battle.ACTION_ID.CAPTURE_LAND:
				AcStageLand land = AcBattleController.GetLandPoint(aData.subId);
				if (land != null)
				{
					ctrl.CaptureLand(land);
				}
				break;
			case battle.ACTION_ID.RESPAWN_STATE:
				ctrl.RespawnState();
				break;
			case battle.ACTION_ID.END_HERO_ACTION:
				ctrl.EndHeroAction(to, _param(aData, 0));
				break;
		}
	}

	/// <summary>A remote hero took damage (worked out by its owner): the same damage is applied here.</summary>
	protected void OnMltDamageCallback(int aSenderId, MltDamage aData)
	{
		AcBattleHeroControl ctrl = GetPlayerHero(aSenderId);
		if (ctrl == null || ctrl.IsLocalPlayer || ctrl.Hero == null)
		{
			return;
		}
		AttackParam atk = _attackParam(aData);
		AcBattleController.NotifyDamageObject(ctrl.Hero, ref atk, aData.isWeak, ctrl.Hero.IsMuteki());
	}

	/// <summary>The attack parameter of a damage sent by its owner: attacker, power, attribute, positions and skill parameters.</summary>
	private AttackParam _attackParam(MltDamage aData)
	{
		AttackParam atk = new AttackParam();
		atk.owner = atk.sender = ResolveTarget(aData.from_id);
		atk.power = aData.value;
		atk.attr = (battle.ATK_ATTR)aData.attr;
		atk.from_pos = AcProtoHelper.ToUnityStructure(aData.from);
		atk.to_pos = AcProtoHelper.ToUnityStructure(aData.to);
		atk.hit_pos = AcProtoHelper.ToUnityStructure(aData.hitPos);
		atk.param = aData.paramList != null ? new List<float>(aData.paramList) : new List<float>();
		return atk;
	}

	/// <summary>A remote hero died (its owner sent its last damage): it is dead here, and its death is tallied with that damage.</summary>
	protected void OnMltDeadCallback(int aSenderId, MltDead aData)
	{
		AcBattleHeroControl ctrl = GetPlayerHero(aSenderId);
		if (ctrl != null && !ctrl.IsLocalPlayer)
		{
			ctrl.SyncDeadState(true);
			AttackParam atk = _attackParam(aData.damage);
			AcBattlePlayerManager.OnDeath(ctrl.Hero, ref atk, aData.damage.isWeak);
		}
		SetLastKillPlayer(aSenderId, aData.attackerId);
	}

	/// <summary>
	/// A land was captured (sent by the host before its capture): its capturing heroes succeed, are
	/// counted and healed here as in the host's AcStageLand.CaptureLand, and the first capture is the capturer's group.
	/// The host ran that loop itself, so it skips the message's copy that comes back to it.
	/// A listed hero whose group is not the capturer's (from_id) is skipped: the list holds both teams.
	/// </summary>
	protected void OnMltCaptureLandCallback(int aSenderId, MltCaptureLand aData)
	{
		if (AcBattleController.IsHost()) { return; }
		AcStageLand land = AcBattleController.GetLandPoint(aData.landId);
		AcBattleObject capturer = ResolveTarget(aData.from_id);
		int group = capturer != null ? capturer.GroupId : 0;
		for (int i = 0; land != null && i < aData.entry.Count; i++)
		{
			AcBattleHeroControl ctrl = GetPlayerHero(aData.entry[i].id);
			if (ctrl == null || ctrl.Hero == null || ctrl.Hero.GroupId != group)
			{
				continue;
			}
			ctrl.SuccessCaptureLand(land);
			int hp = ctrl.Hero.Hp;
			ctrl.Hero.ResetDamage();
			AttackParam atk = new AttackParam();
			atk.attr = battle.ATK_ATTR.HEAL;
			atk.owner = atk.sender = land;
			atk.from_pos = land.trans.position;
			atk.power = ctrl.Hero.MaxHp;
			atk.to_pos = ctrl.Hero.trans.position;
			ctrl.BattlePlayer.OnDamage(atk, ctrl.Hero.MaxHp, false, hp);
		}
		NotifyFirstLandCapture(group);
	}

	protected void OnMltSyncPlayerCallback(int aSenderId, MltSyncPlayer aData)
	{
	}

	protected void OnMltPosSkillRangeObjectCallback(int aSenderId, MltPosSkillRangeObject aData)
	{
	}

	protected void OnMltSyncSkillObjectCallback(int aSenderId, MltSyncSkillObject aData)
	{
	}

	protected void OnMltCreateSkillObjectCallback(int aSenderId, MltCreateSkillObject aData)
	{
	}

	/// <summary>A remote hero's score (sent by its owner every interval) replaces its score here.</summary>
	protected void OnMltSyncBattleScoreCallback(int aSenderId, MltSyncBattleScore aData)
	{
		AcBattleHeroControl ctrl = GetPlayerHero(aSenderId);
		if (ctrl != null && !ctrl.IsLocalPlayer && aData.score != null)
		{
			ctrl.BattlePlayer.BattlePlayerScore.CopyFromBattleScoreStructure(aData.score);
		}
	}

	/// <summary>The remote heroes' state: position, facing, target, HP, death, the hero action's charge, and the components' sync.</summary>
	protected void OnMltSyncHeroCallback(int aSenderId, MltSyncHero aData)
	{
		if (aData == null || aData.heroes == null)
		{
			return;
		}
		for (int i = 0; i < aData.heroes.Count; i++)
		{
			structure.SyncHeroInfo info = aData.heroes[i];
			AcBattleHeroControl ctrl = GetPlayerHero(info.userId);
			if (ctrl == null || ctrl.IsLocalPlayer || ctrl.Hero == null)
			{
				continue;
			}
			ctrl.SetRemoteRot(info.rotY);
			ctrl.SetRemotePos(AcProtoHelper.ToUnityStructure(info.pos));
			ctrl.SetTarget(AcProtoHelper.ToUnityStructure(info.target), ResolveTarget(info.id), info.isDash);
			ctrl.Hero.SetHp(info.hp);
			ctrl.SyncDeadState(info.isDead);
			ctrl.IsHeroActionEnabled = info.isHeroAction;
			for (int j = 0; j < ctrl.SynchronizableHeroComponents.Count; j++)
			{
				if (ctrl.SynchronizableHeroComponents[j] != null)
				{
					ctrl.SynchronizableHeroComponents[j].ApplySync(info);
				}
			}
			ctrl.IsReceivedFirstSync = true;
		}
	}

	protected void OnMltSyncHeroBuffCallback(int aSenderId, MltSyncHeroBuff aData)
	{
		AcBattleHeroControl ctrl = GetPlayerHero(aSenderId);
		if (ctrl != null)
		{
			ctrl.IsReceivedFirstSyncBuff = true;
		}
	}

	protected void OnMltCheckArrivalTimeCallback(int aSenderId, MltCheckArrivalTime aData)
	{
	}

	protected void OnNtfReceiveArrivalTimeCallback(int aSenderId, NtfReceiveArrivalTime aData)
	{
	}

	protected void OnPshGameReadyCallback(PshGameReady aData)
	{
	}

	protected void OnPshGameTeamAppearanceCallback(PshGameTeamAppearance aData)
	{
		if (!IsGameStarted)
		{
			m_isTeamAppearance = true;
		}
	}

	protected void OnPshGameCountdownCallback(PshGameCountdown aData)
	{
		if (!IsGameStarted)
		{
			m_isTeamAppearance = false;
			m_isCountdown = true;
			m_countdownTimer = COUNTDOWN_TIME;
		}
	}

	protected void OnPshGameStartCallback(PshGameStart aData)
	{
		if (!IsGameStarted)
		{
			StartGame();
		}
	}

	protected void OnPshSyncGameCallback(PshSyncGame aData)
	{
		if (aData == null || aData.syncGame == null || AcBattleController.IsHost())
		{
			return;
		}
		bool wasEnded = IsGameEnded;
		if (m_syncGame == null)
		{
			m_syncGame = aData.syncGame;
			m_pshSyncGame.syncGame = m_syncGame;
		}
		else
		{
			m_syncGame.time = aData.syncGame.time;
			m_syncGame.result = aData.syncGame.result;
			if (aData.syncGame.isStarted && !m_syncGame.isStarted)
			{
				StartGame();
			}
			m_syncGame.isEnded = aData.syncGame.isEnded;
		}
		if (!wasEnded && m_syncGame.isEnded)
		{
			NotifyGameEnd(m_syncGame.result == structure.SyncGame.BattleResult.Player1 ? 1 : m_syncGame.result == structure.SyncGame.BattleResult.Player2 ? 2 : 0);
			StartCoroutine(StateGameResult());
		}
	}

	protected void OnPshGameEndCallback(PshGameEnd aData)
	{
		if (!m_isReceivedGameEnd)
		{
			NotifyGameEnd(aData.winner);
		}
	}

	protected void OnPshAllReceivedGameEndCallback(PshAllReceivedGameEnd aData)
	{
		m_isReceivedGameEnd = true;
	}

	protected void OnResReceivedGameEndCallback(ResReceivedGameEnd aData)
	{
		m_isReceivedGameEnd = true;
	}

	/// <summary>The host answers a client's rule request with the current rule.</summary>
	protected void OnReqGameRuleCallback(int aSenderId, ReqGameRule aData)
	{
		if (!AcBattleController.IsHost() || m_gameRule == null)
		{
			return;
		}
		ResGameRule res = new ResGameRule();
		res.gameRule = m_gameRule;
		AcNetworkController.SendResGameRule(res, aSenderId);
	}

	protected void OnResGameRuleCallback(ResGameRule aData)
	{
		if (aData != null && aData.gameRule != null && m_gameRule == null)
		{
			m_gameRule = aData.gameRule;
		}
	}

	protected void OnResAltPlayerCallback(ResAltPlayer aData)
	{
	}

	protected void OnResChangeHostCompleteCallback(ResChangeHostComplete aData)
	{
	}

	protected void OnPshChangeHostCallback(PshChangeHost aData)
	{
	}

	protected void OnPshPlayerTimeOut(PshPlayerTimeOut aData)
	{
	}

	protected void OnPshTimeOut(PshTimeOut aData)
	{
		AcNetworkController.SetGameRoomLost(true);
	}

	protected void OnPshGameLostCallback(PshGameLost aData)
	{
		AcNetworkController.SetGameRoomLost(true);
	}

	protected void OnReqPlayerReturn(int aSenderId, ReqPlayerReturn aData)
	{
		if (AcBattleController.IsHost())
		{
			AcNetworkController.SendResPlayerReturn(aSenderId);
		}
	}

	protected void OnResPlayerReturn(ResPlayerReturn aData)
	{
	}

	protected void OnResCheckRoomAliveCallback(ResCheckRoomAlive aData)
	{
	}

	protected void OnRelogin(int aHostUserId)
	{
		m_RoomHostId = aHostUserId;
	}

	protected virtual void OnPshRequestSyncHeroCallback(PshRequestSyncHero obj)
	{
	}

	protected virtual void OnPshRequestSyncGameCallback(PshRequestSyncGame obj)
	{
	}
}
