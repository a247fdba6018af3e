/*
 * Gives the rest of the battle code one static place to reach the scene's battle parts, the
 * current battle manager and the network layer. Start connects the stick, compass and minimap to
 * the player camera's transform, then routes stick and compass-icon input to the manual player's
 * hero. The static entry points first check that the singleton, manager, stage or camera exists,
 * then forward the call. When something is absent, callers get null, zero, false or an empty list
 * instead of an error. The instance fields hold the input switches and the camera, cut-in and
 * special-attack owners; only the static methods change them, and OnInputStick and the button
 * handlers read them. NotifyGameStart turns input on, and NotifyGameEnd turns the stick off again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static facade of the battle scene. The instance holds the scene's battle parts (stage, camera,
/// stick, compass, minimap, challenge condition); the static entry points check IsValid and
/// forward to them, to the current battle manager (AcBattleManagerSwitcher) or to the network
/// controller, and return neutral values when the battle is not there.
/// </summary>
public class AcBattleController : Singleton<AcBattleController>
{
	/// <summary>
	/// Layer 0 is Unity's built-in Default layer.
	/// </summary>
	public const int LAYER_ID_DEFAULT = 0;
	/// <summary>
	/// Looked up by name on every read rather than stored; LayerMask.NameToLayer gives -1 when no
	/// layer has that name.
	/// </summary>
	public static int LAYER_ID_STAGE { get { return LayerMask.NameToLayer("StageCollider"); } }

	/// <summary>
	/// Assigned in the scene. StageManager, IsReadySystem and all land, respawn and stage-camera
	/// queries read it, and they fall back to null, zero or empty when it is absent.
	/// </summary>
	[SerializeField]
	private AcStageManager m_stageManager = null;
	/// <summary>
	/// Assigned in the scene. Its PlayerCameraTrans is the pivot Start hands to the stick, compass
	/// and minimap, and every camera entry point reaches it through the private Camera property.
	/// </summary>
	[SerializeField]
	private AcCameraManager m_cameraManager = null;
	/// <summary>
	/// Reports direction through OnInputStick once Start registers it. EnableStickInput and
	/// DisableStickInput switch its input area, and CancelInput clears it together with the drag
	/// area.
	/// </summary>
	[SerializeField]
	private AcBattleStickInput m_stickInput = null;
	/// <summary>
	/// Only CancelInput touches it, so a drag under way is dropped together with the stick's input.
	/// </summary>
	[SerializeField]
	private AcBattleStickDragArea m_stickDragArea = null;
	/// <summary>
	/// Gets the camera pivot and the icon callback in Start. SetCompassTarget, the overhead buttons
	/// and AddHeroIcon drive it afterwards.
	/// </summary>
	[SerializeField]
	private AcBattleCompass m_compass = null;
	/// <summary>
	/// Turned by the same pivot as the compass. SetMiniMapVisible shows or hides it, and
	/// AddHeroIcon fills it.
	/// </summary>
	[SerializeField]
	private AcBattleMinimap m_minimap = null;
	/// <summary>
	/// Holds the single challenge progress shown on screen. When it is absent, reads give 0 or
	/// false and writes do nothing.
	/// </summary>
	[SerializeField]
	private AcBattleGuiChallengeCondition m_challengeCondition = null;

	// Work lists of AcBattleUtility's buff/debuff scale calculation (no allocation per call).
	public List<AcBattleObjectBuffDebuff> m_TempCalcBuffDebuffScale = new List<AcBattleObjectBuffDebuff>(32);
	/// <summary>
	/// Both lists reserve room for 32 entries up front; adding more makes a list grow, and that
	/// growth does allocate.
	/// </summary>
	public List<AcBattleObjectBuffDebuff> m_TempCalcBuffDebuffAdd = new List<AcBattleObjectBuffDebuff>(32);

	/// <summary>
	/// Checked by OnInputStick and OnClickBackStepButton. While false, stick direction and back
	/// step never reach the hero, but the camera still gets the stick.
	/// </summary>
	private bool m_isEnableMoveInput = true;
	/// <summary>
	/// While false, OnInputStick passes dash as false to the hero even when the stick reports dash;
	/// the camera still gets the raw dash flag.
	/// </summary>
	private bool m_isEnableDashInput = true;
	/// <summary>
	/// Only records the state for IsInputStick. The stick's own input area is switched separately
	/// by EnableStickInput and DisableStickInput.
	/// </summary>
	private bool m_isEnableStickInput = true;
	/// <summary>
	/// Mirrors the last SetMiniMapVisible call, and starts true before the minimap has ever been
	/// shown.
	/// </summary>
	private bool m_isVisibleMiniMap = true;
	/// <summary>
	/// The hero the player camera was last put on. While it is null, IsPlayerCameraOwner treats the
	/// manual player as the owner.
	/// </summary>
	private AcBattleHeroControl m_playerCameraOwner;
	/// <summary>
	/// Set by BeginSpecialAttackCutin and cleared by EndSpecialAttackCutin; SetCutinCameraParam
	/// applies only for this hero.
	/// </summary>
	private AcBattleHeroControl m_cutinCameraOwner;
	/// <summary>
	/// Set when a special attack begins. BeginSpecialAttackEnd clears it only if the same hero
	/// ends, so an earlier attacker's end does not clear a newer one.
	/// </summary>
	private AcBattleHeroControl m_specialAttacker;
	/// <summary>
	/// Stopped and cleared by StopLiveCameraCoroutine, which SetLiveCamera calls before switching
	/// the camera.
	/// </summary>
	private Coroutine m_liveCameraCoroutine;

	public AcCameraManager CameraManager { get { return m_cameraManager; } }

	/// <summary>
	/// Starts the battle input: the stick reports to OnInputStick in the player camera's frame, and
	/// the compass and minimap turn with that camera around it; a compass icon's target goes to
	/// OnClickCompassIcon.
	/// </summary>
	private void Start()
	{
		// Without a camera manager, the controller's own transform serves as the pivot, so the
		// stick, compass and minimap are still set up but not turned with a camera.
		Transform pivot = m_cameraManager != null ? m_cameraManager.PlayerCameraTrans : transform;
		if (m_stickInput != null)
		{
			// From here on, every stick update runs OnInputStick.
			m_stickInput.SetInputCallback(OnInputStick);
			m_stickInput.SetPivotTransform(pivot);
		}
		if (m_compass != null)
		{
			m_compass.SetPivotTransform(pivot, pivot);
			m_compass.SetIconClickCallback(OnClickCompassIcon);
		}
		if (m_minimap != null)
		{
			m_minimap.SetPivotTransform(pivot, pivot);
		}
	}

	/// <summary>The stick's direction and dash go to the manual player while move input is on, and to the free camera.</summary>
	private void OnInputStick(ref Vector3 aDir, bool aIsDash, int aDirId)
	{
		// The hero is looked up on each call rather than stored, so input always goes to whichever
		// hero the battle manager reports now.
		AcBattleHeroControl hero = GetManualPlayer();
		if (hero != null && m_isEnableMoveInput)
		{
			hero.SetMoveDir(ref aDir, aIsDash && m_isEnableDashInput, aDirId);
		}
		// The camera gets the stick even while move input is off, and it gets the dash flag
		// unfiltered by the dash switch.
		if (m_cameraManager != null)
		{
			m_cameraManager.OnInputStick(ref aDir, aIsDash, aDirId);
		}
	}

	/// <summary>
	/// A compass icon tapped or selected (null: cancelled): its target becomes the manual player's
	/// target. The compass also calls this every frame while the hero's target AI is on: a hero
	/// under AI keeps the target its AI chose.
	/// </summary>
	private void OnClickCompassIcon(AcBattleCompassIcon aIcon, bool aIsDash)
	{
		AcBattleHeroControl hero = GetManualPlayer();
		if (hero == null || hero.BattlePlayer == null || hero.IsEnableAI())
		{
			return;
		}
		// With no icon, the target is null and the position is the hero's own position, so the
		// target is cleared while a valid position is still passed.
		AcBattleObject target = aIcon != null ? aIcon.Target : null;
		hero.BattlePlayer.SetTargetBattleObject(target != null ? target.trans.position : hero.Hero.trans.position, target, aIsDash);
	}

	//----------------------------
	// Instance: compass buttons
	//----------------------------
	public void OnPressOverheadCameraButton()
	{
		// Both parts are needed: the stage supplies the overhead position and the camera moves
		// there.
		if (m_cameraManager == null || m_stageManager == null)
		{
			return;
		}
		// The group comes from the manual player's hero, or from the battle player manager when
		// there is no such hero.
		int groupId = GetLocalPlayerGroupId();
		m_cameraManager.SetOverheadCamera(m_stageManager.GetOverheadCameraPosition(), groupId);
		if (m_compass != null)
		{
			m_compass.SetOverheadMode();
		}
	}

	public void OnReleaseOverheadCameraButton()
	{
		// Passing null puts the camera back on the manual player's hero, which also resets the
		// camera position (see SetPlayerCamera).
		SetPlayerCamera(null);
		if (m_compass != null)
		{
			m_compass.SetCompassMode();
		}
	}

	public void OnClickBackStepButton()
	{
		AcBattleHeroControl hero = GetManualPlayer();
		// Back step obeys the move-input switch, so turning move input off also blocks it; the
		// dash switch has no effect here.
		if (hero != null && m_isEnableMoveInput)
		{
			hero.InputBackStep();
		}
	}

	//----------------------------
	// Managers
	//----------------------------
	private static AcBattleManagerBase Manager
	{
		get
		{
			// Returns null without reading Instance when the switcher singleton is not valid, and
			// every forwarder below treats that null as no battle.
			if (!Singleton<AcBattleManagerSwitcher>.IsValid)
			{
				return null;
			}
			// Read anew on every access, so this is whatever manager the switcher holds now, and
			// it may be a subclass such as the tutorial manager.
			return Singleton<AcBattleManagerSwitcher>.Instance.battleManager;
		}
	}

	public static AcStageManager StageManager
	{
		get { return IsValid ? Instance.m_stageManager : null; }
	}

	public static AcBattleAreaManager AreaManger
	{
		get { return Singleton<AcBattleAreaManager>.Instance; }
	}

	public static AcBattleManagerTutorial GetTutorialManager()
	{
		// Null when the current manager is not a tutorial manager or there is none, because of the
		// as cast.
		return Manager as AcBattleManagerTutorial;
	}

	//----------------------------
	// Readiness
	//----------------------------
	/// <summary>The controller, its stage and camera parts and the battle manager exist.</summary>
	public static bool IsReadySystem()
	{
		// Any absent piece gives false; the manager is checked last.
		return IsValid && Instance.m_stageManager != null && Instance.m_cameraManager != null && Manager != null;
	}

	public static bool IsReadyStage()
	{
		AcStageManager stage = StageManager;
		// False when the stage manager is absent, so a caller polling for readiness keeps waiting.
		return stage != null && stage.IsReady();
	}

	//----------------------------
	// Mode
	//----------------------------
	private static AcGameStatus.EBattleMode Mode
	{
		get { return Singleton<AcGameStatus>.Instance.battleMode; }
	}

	/// <summary>
	/// Each mode test compares the one battleMode value, so at most one of these is true at a time.
	/// </summary>
	public static bool IsMulti() { return Mode == AcGameStatus.EBattleMode.Multi; }
	public static bool IsSingle() { return Mode == AcGameStatus.EBattleMode.Single; }
	public static bool IsTrial() { return Mode == AcGameStatus.EBattleMode.Trial; }
	public static bool IsTutorial() { return Mode == AcGameStatus.EBattleMode.Tutorial; }
	public static bool IsReplay() { return Mode == AcGameStatus.EBattleMode.Replay; }
	public static bool IsSpectate() { return Mode == AcGameStatus.EBattleMode.Spectate; }
	public static bool IsReplayOrSpectate() { return IsReplay() || IsSpectate(); }
	/// <summary>
	/// The online and server checks also require multi mode, so in single, trial or tutorial they
	/// are false whatever the network controller reports.
	/// </summary>
	public static bool IsOnline() { return IsMulti() && AcNetworkController.IsOnline(); }
	public static bool IsServer() { return IsMulti() && AcNetworkController.IsServer(); }
	public static bool IsClient() { return !IsHost(); }	// takes the host's state: a multi guest, a spectator, a replay

	/// <summary>
	/// Whether this client runs the match: the room's host user online; the local client in
	/// single, trial and tutorial; nobody in replay and spectate.
	/// </summary>
	public static bool IsHost()
	{
		// Checked before multi, so a replay or spectate is never host, even if the network
		// controller would say so.
		if (IsReplayOrSpectate())
		{
			return false;
		}
		if (IsMulti())
		{
			return AcNetworkController.IsHostUser();
		}
		return true;
	}

	/// <summary>
	/// These room types count only in multi mode; outside it they read false without asking the
	/// network controller.
	/// </summary>
	public static bool IsCustomBattle { get { return IsMulti() && AcNetworkController.IsCustomBattle(); } }
	public static bool IsEventBattle { get { return IsMulti() && AcNetworkController.IsEventBattle(); } }
	public static bool IsCompeBattle { get { return IsMulti() && AcNetworkController.IsCompeBattle(); } }
	public static bool IsGameLost() { return IsMulti() && AcNetworkController.IsGameRoomLost(); }
	/// <summary>
	/// Prefers the battle manager's room id, and falls back to the network controller's when no
	/// manager exists.
	/// </summary>
	public static string RoomId { get { return Manager != null ? Manager.RoomId : AcNetworkController.GetRoomId(); } }

	//----------------------------
	// Game flow (the battle manager)
	//----------------------------
	public static float GameTimer { get { return Manager != null ? Manager.GameTimer : 0f; } }
	/// <summary>
	/// Every game-flow value reads as 0, empty or false when there is no battle manager.
	/// </summary>
	public static float RuleTime { get { return Manager != null ? Manager.RuleTime : 0f; } }
	public static string RuleText { get { return Manager != null ? Manager.RuleText : string.Empty; } }
	public static bool IsGameStarted { get { return Manager != null && Manager.IsGameStarted; } }
	public static bool IsGameEnded { get { return Manager != null && Manager.IsGameEnded; } }
	public static bool IsGameRunning { get { return Manager != null && Manager.IsGameRunning; } }
	public static bool IsGameExit { get { return Manager != null && Manager.IsGameExit; } }
	public static bool IsCountdown { get { return Manager != null && Manager.IsCountdown; } }
	public static bool IsTeamAppearance { get { return Manager != null && Manager.IsTeamAppearance; } }
	public static bool IsReceivedGameEnd { get { return Manager != null && Manager.IsReceivedGameEnd; } }
	public static bool IsSyncedGame { get { return Manager != null && Manager.IsSyncedGame; } }
	public static bool IsGameResultCutting { get { return Manager != null && Manager.IsGameResultCutting; } }
	public static bool IsGameResultCutEnded { get { return Manager != null && Manager.IsGameResultCutEnded; } }
	public static bool IsChallengeSuccess { get { return Manager != null && Manager.IsChallengeSuccess; } }
	/// <summary>
	/// 0 means no winner: GetBattleResult reads it as a draw and IsPlayerWon as not won. It is also
	/// the value returned when there is no manager.
	/// </summary>
	public static int WinnerGroupId { get { return Manager != null ? Manager.WinnerGroupId : 0; } }
	public static int FirstLandCaptureGroupId { get { return Manager != null ? Manager.FirstLandCaptureGroupId : 0; } }
	public static int PrepareWaitPlayerNum { get { return Manager != null ? Manager.PrepareWaitPlayerNum : 0; } }

	/// <summary>
	/// Each forwarder in this group does nothing, or gives false, when there is no manager.
	/// </summary>
	public static bool NeedReportResult() { return Manager != null && Manager.NeedReportResult(); }
	public static void CloseChallengeStart() { if (Manager != null) { Manager.CloseChallengeStart(); } }
	public static void RequestPlayerSync() { if (Manager != null) { Manager.RequestPlayerSync(); } }
	public static void IncreaseResultStep() { if (Manager != null) { Manager.IncreaseResultStep(); } }
	public static void AddHeroActionCount(int aCount = 1) { if (Manager != null) { Manager.AddHeroActionCount(aCount); } }
	/// <summary>aObj widened a land by aValue: counted when it is the manual player's hero.</summary>
	public static void AddLandExpand(AcBattleObject aObj, float aValue)
	{
		AcBattleHeroControl hero = GetManualPlayer();
		// Compares against the hero object, not the control, so land widened by other players'
		// heroes or by non-hero objects is not counted.
		if (Manager != null && hero != null && aObj == hero.Hero)
		{
			Manager.AddLandExpand(aValue);
		}
	}

	public static int CalcWinnerGroup()
	{
		AcStageManager stage = StageManager;
		// Gives 0 without a stage, the same value that means no winner.
		return stage != null ? stage.CalcWinnerGroup() : 0;
	}

	public static bool IsPlayerWon()
	{
		int winner = WinnerGroupId;
		// A 0 winner never counts as a win, even when the local group id is also 0.
		return winner != 0 && winner == GetLocalPlayerGroupId();
	}

	/// <summary>The local player's result: win, loss or draw (no winner group).</summary>
	public static common.BattleResult GetBattleResult()
	{
		int winner = WinnerGroupId;
		// Example: winner 2 with local group 2 gives Win, winner 2 with local group 1 gives Loss,
		// and winner 0 gives Draw whatever the group.
		if (winner == 0)
		{
			return common.BattleResult.Draw;
		}
		return winner == GetLocalPlayerGroupId() ? common.BattleResult.Win : common.BattleResult.Loss;
	}

	/// <summary>Ends the game for aWinnerGroupId (0: by the lands) and hides the battle input.</summary>
	public static void NotifyGameEnd(int aWinnerGroupId)
	{
		if (Manager == null)
		{
			return;
		}
		// Stick input is turned off only after the manager has been told, and only when a manager
		// exists; DisableStickInput also cancels input under way.
		Manager.NotifyGameEnd(aWinnerGroupId);
		DisableStickInput();
	}

	/// <summary>The game has started: input on, player camera, GUI waits no more.</summary>
	public static void NotifyGameStart()
	{
		// All three input switches are turned on and the stick is shown; they stay on until
		// NotifyGameEnd or the Disable methods.
		EnableStickInput();
		EnableMoveInput();
		EnableDashInput();
		ShowInputStick();
		// Every hero's WaitStart runs, not only the manual player's; null controls or heroes are
		// skipped.
		List<AcBattleHeroControl> heroes = GetAllPlayer();
		for (int i = 0; i < heroes.Count; i++)
		{
			if (heroes[i] != null && heroes[i].Hero != null)
			{
				heroes[i].Hero.WaitStart();
			}
		}
	}

	public static void NotifyEndFreezeTime()
	{
		// Does nothing when the time-scale singleton does not exist.
		if (Singleton<AcBattleTimeScaleManager>.IsValid)
		{
			Singleton<AcBattleTimeScaleManager>.Instance.RequestEndFreezeTime();
		}
	}

	//----------------------------
	// Players
	//----------------------------
	public static List<AcBattleHeroControl> GetAllPlayer()
	{
		// Without a manager this is a fresh empty list, so callers can loop without a null check;
		// adding to it changes nothing in the battle.
		return Manager != null ? Manager.GetAllPlayer() : new List<AcBattleHeroControl>();
	}

	public static AcBattleHeroControl GetPlayerHero(int aUserId)
	{
		return Manager != null ? Manager.GetPlayerHero(aUserId) : null;
	}

	/// <summary>The hero the local user controls (the watched one in replay).</summary>
	public static AcBattleHeroControl GetManualPlayer()
	{
		return Manager != null ? Manager.GetManualPlayer() : null;
	}

	/// <summary>
	/// Same result as GetManualPlayer.
	/// </summary>
	public static AcBattleHeroControl GetLocalHeroControl()
	{
		return GetManualPlayer();
	}

	public static bool IsManualPlayer(AcBattleHeroControl aHero)
	{
		// A null argument never counts as the manual player, even when there is no manual player
		// and both sides would be null.
		return aHero != null && aHero == GetManualPlayer();
	}

	/// <summary>aObj is the manual player's hero.</summary>
	public static bool IsManualPlayer(AcBattleObject aObj)
	{
		AcBattleHeroControl hero = GetManualPlayer();
		// Compared by reference with the manual player's hero object.
		return aObj != null && hero != null && aObj == hero.Hero;
	}

	public static bool IsManualPlayer(int aUserId)
	{
		AcBattleHeroControl hero = GetManualPlayer();
		// Matches by user id; with no manual player it is false for every id, including 0.
		return hero != null && hero.UserId == aUserId;
	}

	public static bool IsManualPlayerCapturing()
	{
		AcBattleHeroControl hero = GetManualPlayer();
		return hero != null && hero.Hero != null && hero.Hero.IsLandCapturing();
	}

	public static int GetLocalPlayerGroupId()
	{
		// Falls back to the battle player manager's owner group when there is no manual hero or
		// its hero is not there.
		AcBattleHeroControl hero = GetManualPlayer();
		if (hero != null && hero.Hero != null)
		{
			return hero.Hero.GroupId;
		}
		return AcBattlePlayerManager.GetBattlePlayerOwnerGroupId();
	}

	public static void RemoveAllPlayerAttackTarget(AcBattleObject aTarget)
	{
		// Each non-null player control is asked to drop aTarget from its attack targets.
		List<AcBattleHeroControl> heroes = GetAllPlayer();
		for (int i = 0; i < heroes.Count; i++)
		{
			if (heroes[i] != null)
			{
				heroes[i].RemoveAttackTarget(aTarget);
			}
		}
	}

	public static void AddSkillRangeObject(AcBattleSkillRange aObj) { if (Manager != null) { Manager.AddSkillRangeObject(aObj); } }
	public static void RemoveSkillRangeObject(AcBattleSkillRange aObj) { if (Manager != null) { Manager.RemoveSkillRangeObject(aObj); } }

	//----------------------------
	// Attacks and damage
	//----------------------------
	/// <summary>Sends aAttackParam from aSender's hero to aTarget; the target's hero control applies it.</summary>
	public static void NotifyAttack(AcBattleHeroControl aSender, AcBattleObject aTarget, ref AttackParam aAttackParam, List<AcBattleObject> aHitList = null)
	{
		// A null target drops the attack without any counting.
		if (aTarget == null)
		{
			return;
		}
		// Owner and sender are filled in only when the caller left them null, so a forwarded
		// attack keeps its original owner.
		if (aSender != null && aAttackParam.owner == null)
		{
			aAttackParam.owner = aSender.Hero;
		}
		if (aSender != null && aAttackParam.sender == null)
		{
			aAttackParam.sender = aSender.Hero;
		}
		// SendAttack gets the param by reference, so any change the target makes is seen by the
		// counting below.
		aTarget.SendAttack(ref aAttackParam);
		// Only the manual player's non-heal attacks are counted, together with whether the attack
		// was a dash and whether its attribute wins against the target player's equipped
		// attribute.
		if (aSender != null && IsManualPlayer(aSender) && Manager != null && !aAttackParam.HasAttr(battle.ATK_ATTR.HEAL))
		{
			// Only player targets have an equipped attribute; for any other target, the
			// winning-attribute flag is false.
			AcBattlePlayer target = aTarget.Type == battle.TARGET_TYPE.PLAYER ? AcBattlePlayerManager.GetBattlePlayerByUserId(aTarget.Id) : null;
			Manager.AddAttackCount(aAttackParam.HasAttr(battle.ATK_ATTR.DASH), target != null && AcGameUtility.IsWinAttributeType(AcGameUtility.ConvertAtkAttrToCardAttr(aAttackParam.attr), target.GetCurrentEquipAttribute()));
		}
	}

	/// <summary>The battle-namespace form of an attack, sent as the attack it describes.</summary>
	public static void NotifyAttack(AcBattleHeroControl aSender, AcBattleObject aTarget, ref battle.AttackParam aAttackParam, List<AcBattleObject> aHitList = null)
	{
		// Only owner, sender, hit position, power, attribute and param are carried over; the rest
		// of the new attack keeps what its constructor gives.
		AttackParam param = new AttackParam();
		param.owner = aAttackParam.owner;
		param.sender = aAttackParam.sender;
		param.hit_pos = aAttackParam.hit_pos;
		param.power = aAttackParam.power;
		param.attr = aAttackParam.attr;
		param.param = aAttackParam.param;
		NotifyAttack(aSender, aTarget, ref param, aHitList);
	}

	/// <summary>A skill hit: aAttackParam goes to the objects in aTargets that the skill's target code keeps (20/50 another group than the sender hero's, 30/60 its own group, other codes all).</summary>
	public static void NotifySkillAttack(AcBattleHeroControl aSender, ref AttackParam aAttackParam, AcSkillParamGrowth aSkillParam, List<AcBattleObject> aTargets, List<AcBattleObject> aHitList = null)
	{
		// A null list, not an empty one, means the skill hits its own user; an empty list hits
		// nobody.
		if (aTargets == null)
		{
			// A skill aimed at its own user.
			if (aSender != null)
			{
				NotifyAttack(aSender, aSender.Hero, ref aAttackParam);
			}
			return;
		}
		// aSkillParam is read only after the self-target case, so self-targeted calls never use
		// it.
		int target = aSkillParam.SkillParamLink.target;
		for (int i = 0; i < aTargets.Count; i++)
		{
			// Example: with code 20 and the sender in group 1, a target in group 1 is skipped and
			// one in group 2 is hit; code 30 does the reverse.
			if (((target == 20 || target == 50) && aTargets[i].GroupId == aSender.Hero.GroupId) || ((target == 30 || target == 60) && aTargets[i].GroupId != aSender.Hero.GroupId))
			{
				continue;
			}
			// Each target goes through NotifyAttack separately, so the owner and sender filling
			// and the manual player's counting happen once per target.
			AttackParam param = aAttackParam;
			NotifyAttack(aSender, aTargets[i], ref param);
		}
	}

	/// <summary>A card skill hit: the attack is computed from the card's skill, then sent to the targets.</summary>
	public static void NotifySkillAttack(AcBattleHeroControl aSender, AcCardReal aCardReal, int aAttackCount, List<AcBattleObject> aTargets, AcBattleObject aTarget = null, List<HeroSkillTrig> aTrigSkills = null)
	{
		if (aSender == null || aCardReal == null)
		{
			return;
		}
		// The targets come from _targetsOrOne, which never returns null, so this path never takes
		// the self-target branch; with no list and no single target, nobody is hit.
		AttackParam attackParam = _createSkillAttackParam(aSender, aCardReal.SkillParamGrowth);
		NotifySkillAttack(aSender, ref attackParam, aCardReal.SkillParamGrowth, _targetsOrOne(aTargets, aTarget));
	}

	/// <summary>The hero's special skill hit.</summary>
	public static void NotifySpecialAttack(AcBattleHeroControl aSender, AcSkillParamGrowth aSkillParam, int aAttackCount, List<AcBattleObject> aTargets, AcBattleObject aTarget = null, List<HeroSkillTrig> aTrigSkills = null)
	{
		if (aSender == null || aSkillParam == null)
		{
			return;
		}
		AttackParam attackParam = _createSkillAttackParam(aSender, aSkillParam);
		// SPECIAL is added on top of SKILL, so the kill counting sees both flags for a special
		// attack.
		attackParam.attr |= battle.ATK_ATTR.SPECIAL;
		NotifySkillAttack(aSender, ref attackParam, aSkillParam, _targetsOrOne(aTargets, aTarget));
	}

	private static AttackParam _createSkillAttackParam(AcBattleHeroControl aSender, AcSkillParamGrowth aSkillParam)
	{
		AttackParam attackParam = new AttackParam();
		// Both sender and owner are the sender's hero, so NotifyAttack leaves them as they are.
		attackParam.sender = attackParam.owner = aSender.Hero;
		attackParam.param = new List<float>();
		attackParam.attr = battle.ATK_ATTR.SKILL;
		// CalcSkillPower receives the param list by reference and the SKILL attribute as its int
		// value, and its result becomes the attack's power.
		attackParam.power = AcBattleUtility.CalcSkillPower(aSender.BattlePlayer, aSkillParam.SkillParamLink, aSkillParam, 1.0f, ref attackParam.param, (int)attackParam.attr);
		attackParam.SetSkillRecordId(aSkillParam.SkillParamLink.id);
		return attackParam;
	}

	private static List<AcBattleObject> _targetsOrOne(List<AcBattleObject> aTargets, AcBattleObject aTarget)
	{
		// A non-empty list is returned as it is, not copied.
		if (aTargets != null && aTargets.Count > 0)
		{
			return aTargets;
		}
		// Otherwise the result is a new list holding only aTarget, or an empty list when aTarget
		// is null.
		List<AcBattleObject> list = new List<AcBattleObject>();
		if (aTarget != null)
		{
			list.Add(aTarget);
		}
		return list;
	}

	/// <summary>
	/// Applies an attack the receiver has accepted: heal or damage (none while invincible),
	/// then the players' score and death bookkeeping: a damage done is the receiving player's
	/// damage taken and the attacking player's damage dealt.
	/// </summary>
	public static void NotifyDamageObject(AcBattleObject aReceiver, ref AttackParam aAttackParam, bool aIsWeak, bool aIsMuteki)
	{
		if (aReceiver == null)
		{
			return;
		}
		// Hp is captured before AddHp or AddDamage change it, and goes to OnDamage with the
		// amount.
		int beforeHp = aReceiver.Hp;
		int amount = 0;
		// A heal applies even while invincible; damage does not, and then amount stays 0.
		if (aAttackParam.HasAttr(battle.ATK_ATTR.HEAL))
		{
			// amount is what AddHp returns, not the requested power.
			amount = aReceiver.AddHp(aAttackParam.power);
		}
		else if (!aIsMuteki)
		{
			// The amount AddDamage returns goes into both scores. For example, power 100 on a
			// receiver that reports 60 taken records 60 received and 60 sent.
			amount = aReceiver.AddDamage(aAttackParam.power);
			AcBattleHero receiverHero = aReceiver as AcBattleHero;
			AcBattleHero ownerHero = aAttackParam.owner as AcBattleHero;
			// Only hero receivers and hero owners are tied to players by id. Damage to a non-hero
			// object still counts as sent for the attacking player.
			AcBattleHeroControl damager = receiverHero != null ? GetPlayerHero(receiverHero.Id) : null;
			AcBattleHeroControl attacker = ownerHero != null ? GetPlayerHero(ownerHero.Id) : null;
			if (damager != null && damager.BattlePlayer != null) { damager.BattlePlayer.BattlePlayerScore.AddReceivedDamage(amount); }
			if (attacker != null && attacker.BattlePlayer != null) { attacker.BattlePlayer.BattlePlayerScore.AddSentDamage(amount); }
			// The hit's skill effects push the hero it lands on, each by its type (CalcPushParam).
			for (int i = 0; damager != null && i < aAttackParam.GetParamNum(); i++)
			{
				// Push runs only when the receiver is a player hero, and the attack's
				// GUARD_ENABLED flag is passed along.
				AcBattleUtility.CalcPushParam(damager, ref aAttackParam, aAttackParam.GetSkillParameter(i), attacker, aAttackParam.HasAttr(battle.ATK_ATTR.GUARD_ENABLED));
			}
		}
		// OnDamage runs for heals, blocked hits and damage alike; for a hit while invincible,
		// amount is 0.
		AcBattlePlayerManager.OnDamage(aReceiver, aAttackParam, amount, aIsWeak, beforeHp);
	}

	/// <summary>A hero died: the kill is recorded (players, killer, rule counters).</summary>
	public static void NotifyDeadPlayer(AcBattleHeroControl aDead, ref AttackParam aAttackParam, bool aIsWeak)
	{
		if (aDead == null)
		{
			return;
		}
		// The hero is dead until it respawns (its respawn timer runs from now).
		aDead.Dead();
		// Dead is called before the player manager's OnDeath and before the kill counting.
		AcBattlePlayerManager.OnDeath(aDead.Hero, ref aAttackParam, aIsWeak);
		AcBattleHero killerHero = aAttackParam.owner as AcBattleHero;
		AcBattleHeroControl killer = killerHero != null ? GetPlayerHero(killerHero.Id) : null;
		// A killer that is not a player hero, or no killer at all, is recorded as user id 0, and
		// AddKillCount then gets null.
		int killerId = killer != null ? killer.UserId : 0;
		if (Manager != null)
		{
			Manager.SetLastKillPlayer(aDead.UserId, killerId);
			// The skill and special flags come from the killing attack's attributes, so a special
			// attack counts as both.
			Manager.AddKillCount(killer, aAttackParam.HasAttr(battle.ATK_ATTR.SKILL), aAttackParam.HasAttr(battle.ATK_ATTR.SPECIAL));
		}
	}

	/// <summary>
	/// The local hero comes back, once its respawn time is over (at its group's respawn point, in its
	/// respawn state; the others are told online) or revived by a hero action (where it stands); the
	/// player camera follows it.
	/// </summary>
	public static void NotifyRespawnPlayer(AcBattleHeroControl aHero, bool aIsAction)
	{
		if (aHero == null)
		{
			return;
		}
		// A revival by action keeps the hero where it stands; a timed respawn takes its group's
		// respawn point by the hero's point id.
		Transform point = aIsAction ? aHero.Hero.trans : GetRespawnPoint(aHero.Hero.GroupId, aHero.RespawnPointId);
		// Without a point, for example when there is no stage, the hero is not moved, but the
		// steps below still run.
		if (point != null)
		{
			aHero.Respawn(point);
		}
		if (!aIsAction)
		{
			// The respawn state and the network message happen only for the timed respawn.
			aHero.RespawnState();
			if (IsOnline())
			{
				AcNetworkController.SendActionRespawnState(aHero.UserId);
			}
		}
		// The camera is put back only if it was following this hero, or if no owner is recorded
		// and this is the manual player.
		if (IsPlayerCameraOwner(aHero))
		{
			SetPlayerCamera(aHero.Hero.trans);
		}
	}

	/// <summary>
	/// A hit whose skill destroys the receiver's buffs (effects 670/680/690/700): the receiver's
	/// buffs are destroyed and true is returned. Otherwise false, and the hero control applies
	/// the master data's replacement of those effects.
	/// </summary>
	public static bool ProcessDestroyBuffOrDebuff(AcBattleHeroControl aReceiver, ref AttackParam aAttackParam)
	{
		// Attacks without skill parameters never destroy buffs.
		if (aReceiver == null || aReceiver.Hero == null || !aAttackParam.HasParam())
		{
			return false;
		}
		bool isDestroyed = false;
		for (int i = 0; i < aAttackParam.GetParamNum(); i++)
		{
			int effectId = aAttackParam.GetSkillId(i);
			// The effect ids are matched as they stand. A hit listing several of them runs the
			// destroy once per match, and the result is true if any run destroyed something.
			if (effectId == 670 || effectId == 680 || effectId == 690 || effectId == 700)
			{
				// Only enabled entries that are buffs are removed; debuffs stay.
				isDestroyed |= aReceiver.Hero.DestroyBuffDebuff(work => work.IsEnable && work.BuffOrDebuff == EBuffOrDebuff.Buff);
			}
		}
		return isDestroyed;
	}

	//----------------------------
	// Skills from the GUI (the manual player)
	//----------------------------
	public static void PrepareSkillFromUI(int aSlotNo)
	{
		// Slot calls all go to the manual player; without one they do nothing, and the Exec calls
		// return false.
		AcBattleHeroControl hero = GetManualPlayer();
		if (hero != null) { hero.PrepareSkill(aSlotNo); }
	}

	public static bool ExecSkillFromUI(int aSlotNo)
	{
		AcBattleHeroControl hero = GetManualPlayer();
		return hero != null && hero.SkillAttack(aSlotNo);
	}

	public static void AbortSkillFromUI(int aSlotNo)
	{
		AcBattleHeroControl hero = GetManualPlayer();
		if (hero != null) { hero.AbortSkill(aSlotNo); }
	}

	public static bool ExecHeroSkillFromUI(AcBattlePlayer aBattlePlayer)
	{
		// A given battle player uses its own linked hero control; null means the manual player.
		AcBattleHeroControl hero = aBattlePlayer != null ? aBattlePlayer.HeroControlLink : GetManualPlayer();
		return hero != null && hero.SpecialAttack();
	}

	public static void NotifyExecCardSkill(AcBattleHeroControl aHero, int aSlotNo)
	{
		AcBattleBuffDebuffManager.ExecSkill(aHero, aSlotNo);
	}

	public static void NotifyChangeEquipCardFromUI(int aSlotNo)
	{
		AcBattleHeroControl hero = GetManualPlayer();
		// Equipping happens first; the hero, the network and the attribute check are updated only
		// when EquipCard reports success.
		if (hero != null && hero.BattlePlayer != null && hero.BattlePlayer.EquipCard(aSlotNo))
		{
			NotifyChangeEquipCardPlayer(hero, aSlotNo);
		}
	}

	public static void NotifyChangeEquipCardPlayer(AcBattleHeroControl aHero, int aSlotNo)
	{
		if (aHero == null || aHero.BattlePlayer == null)
		{
			return;
		}
		// The hero changes to the attribute of the card in that slot.
		EAttributeType attr = aHero.BattlePlayer.GetCardAttribute(aSlotNo);
		aHero.ChangeEquipCard(attr);
		// Sent online for any hero changed here, not only the manual player.
		if (IsOnline())
		{
			AcNetworkController.SendActionEquipCard(aSlotNo, aHero.UserId);
		}
		// The manager checks the attribute change only for the manual player.
		if (IsManualPlayer(aHero) && Manager != null)
		{
			Manager.CheckChangeAttribute(attr);
		}
	}

	/// <summary>A special attack starts: it lasts its skill's effect time, then the hero ends it.</summary>
	public static void BeginSpecialAttack(AcBattleHeroControl aHero)
	{
		// The attacker is recorded even when aHero is null, which clears it.
		if (IsValid) { Instance.m_specialAttacker = aHero; }
		if (aHero != null) { AcBattleDeckHeroManager.ExecSkill(aHero.BattlePlayer); }
		// The end time comes from the hero's special skill effect time; with no special param, no
		// end time is set here.
		if (aHero != null && aHero.BattlePlayer != null && aHero.BattlePlayer.BattleHeroReal.HeroSpecialParamGrowth != null)
		{
			aHero.SetSpecialAttackEndTime(aHero.BattlePlayer.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.effect_time, 0f);
		}
		if (aHero != null && IsManualPlayer(aHero) && Manager != null)
		{
			Manager.AddSpSkillUseCount();
		}
	}

	public static void BeginSpecialAttackEnd(AcBattleHeroControl aHero)
	{
		// Cleared only if aHero is still the recorded attacker.
		if (IsValid && Instance.m_specialAttacker == aHero) { Instance.m_specialAttacker = null; }
	}

	public static void BeginSpecialAttackCutin(AcBattlePlayer aBattlePlayer)
	{
		if (!IsValid || aBattlePlayer == null || aBattlePlayer.HeroControlLink == null)
		{
			return;
		}
		// The cut-in owner is recorded before the camera check, so it is set even without a camera
		// manager.
		Instance.m_cutinCameraOwner = aBattlePlayer.HeroControlLink;
		if (Instance.m_cameraManager != null)
		{
			Transform owner = aBattlePlayer.HeroControlLink.Hero.trans;
			Instance.m_cameraManager.SetCutinCamera(owner, owner, null);
		}
	}

	public static void EndSpecialAttackCutin()
	{
		if (!IsValid)
		{
			return;
		}
		// Cleared first, so IsCutinCameraOwner is false for every hero from here on.
		Instance.m_cutinCameraOwner = null;
		if (Instance.m_cameraManager != null)
		{
			Instance.m_cameraManager.EndCutinCamera();
		}
	}

	//----------------------------
	// Stage and lands
	//----------------------------
	public static Transform GetRespawnPoint(int aGroupId, int aPointId)
	{
		AcStageManager stage = StageManager;
		return stage != null ? stage.GetRespawnPoint(aGroupId, aPointId) : null;
	}

	public static List<AcStageLand> GetAllLandPoint()
	{
		AcStageManager stage = StageManager;
		// A new empty list without a stage.
		return stage != null ? stage.GetLandPointList() : new List<AcStageLand>();
	}

	public static AcStageLand GetLandPoint(int aLandId)
	{
		AcStageManager stage = StageManager;
		return stage != null ? stage.GetLandPoint(aLandId) : null;
	}

	public static bool IsAllLandDestroyed(int aGroupId)
	{
		AcStageManager stage = StageManager;
		return stage != null && stage.IsAllLandDestroyed(aGroupId);
	}

	public static int GetCapturedLandNum(int aGroupId)
	{
		AcStageManager stage = StageManager;
		return stage != null ? stage.GetCapturedLandNum(aGroupId) : 0;
	}

	public static List<AcStageLand> GetEnteredBattleObjectArea(AcBattleObject aObj)
	{
		// Allocates a new list on each call; the overload below fills a caller's buffer instead.
		List<AcStageLand> list = new List<AcStageLand>();
		GetEnteredBattleObjectArea(aObj, list);
		return list;
	}

	public static void GetEnteredBattleObjectArea(AcBattleObject aObj, List<AcStageLand> aBuffer)
	{
		AcStageManager stage = StageManager;
		// With no stage, a null object or a null buffer, the buffer is left untouched.
		if (stage != null && aObj != null && aBuffer != null)
		{
			stage.GetEnteredBattleObjectArea(aObj, aBuffer);
		}
	}

	/// <summary>Takes aObj out of every land area it stands in.</summary>
	public static void LeaveEnteredBattleObjectArea(AcBattleObject aObj)
	{
		// Every land gets OnLeave, whether or not aObj was in it.
		List<AcStageLand> lands = GetAllLandPoint();
		for (int i = 0; i < lands.Count; i++)
		{
			if (lands[i] != null && aObj != null)
			{
				lands[i].OnLeave(aObj);
			}
		}
	}

	/// <summary>Takes the hero out of every land area it stands in (it died or left).</summary>
	public static void LeaveEnteredBattleObjectArea(AcBattleHeroControl aHero)
	{
		if (aHero == null)
		{
			return;
		}
		List<AcStageLand> lands = GetAllLandPoint();
		for (int i = 0; i < lands.Count; i++)
		{
			if (lands[i] != null)
			{
				lands[i].OnLeave(aHero.Hero);
				// A hero also leaves each land's capture area, which the plain object overload
				// does not do.
				lands[i].OnLeaveCaptureArea(aHero);
			}
		}
	}

	public static void ChangeStageLands(int aId)
	{
		if (StageManager != null) { StageManager.ChangeLandList(aId); }
	}

	public static void ShowAllStageLand()
	{
		if (StageManager != null) { StageManager.EnableAllLand(); }
	}

	public static void HideAllStageLand()
	{
		if (StageManager != null) { StageManager.DisableAllLand(); }
	}

	public static void EnableLiveArea()
	{
		if (StageManager != null) { StageManager.EnableLiveArea(); }
	}

	public static void NotifyChangeCaptureState(AcStageLand aLand)
	{
	}

	/// <summary>
	/// A land was captured (host): the others are told (its capturing heroes, before CaptureLand clears
	/// them), it goes to the capturer's group (its loop counts the capturing heroes), and the first
	/// capture is counted.
	/// </summary>
	public static void NotifyCompleteCapture(AcStageLand aLand, AcBattleHeroControl aCapturer)
	{
		// Without a manager nothing happens, not even the capture itself.
		if (aLand == null || Manager == null)
		{
			return;
		}
		if (aCapturer != null)
		{
			AcNetworkController.SendCaptureLand(aLand, aCapturer.Hero);
			aLand.CaptureLand(aCapturer);
		}
		// Called for every completed capture, also with a null capturer, using the land's group id
		// after CaptureLand.
		Manager.NotifyFirstLandCapture(aLand.GroupId);
		// Only the manual player's captures add to its capture count.
		if (aCapturer != null && IsManualPlayer(aCapturer))
		{
			Manager.AddLandCaptureCount();
		}
	}

	public static AcMasterDataArenaStageInfoRecord GetStageInfoRecord()
	{
		AcStageManager stage = StageManager;
		return stage != null ? stage.GetStageInfoRecord() : null;
	}

	public static AcMasterDataSoundBgmRecord GetBgmRecord()
	{
		// No manager or no game rule gives null.
		if (Manager == null || Manager.GameRule == null)
		{
			return null;
		}
		return AcMasterDataSoundBgm.GetById(Manager.GameRule.bgmId);
	}

	public static bool IsHitEffectEnabledHero(int aHeroId)
	{
		AcMasterDataHeroRecord record = AcMasterDataHero.GetById(aHeroId);
		// True for any hero id that has a master data record; no other field is checked.
		return record != null;
	}

	public static void AdatpFogDensity()
	{
		if (StageManager != null) { StageManager.AdatpFogDensity(); }
	}

	public static void AdaptBattleStartDirectionalLight(bool aIsStart)
	{
		if (StageManager == null)
		{
			return;
		}
		// The start fog density is applied only at battle start; the default light rotation is
		// applied either way.
		if (aIsStart)
		{
			StageManager.AdatpFogDensityStart();
		}
		StageManager.AdaptDirectionalLightRotationDefault();
	}

	public static void RevertDirectionalLightDefault()
	{
		if (StageManager != null) { StageManager.RevertDirectionalLightDefault(); }
	}

	//----------------------------
	// Input
	//----------------------------
	public static void EnableStickInput()
	{
		if (!IsValid) { return; }
		Instance.m_isEnableStickInput = true;
		// The flag is set even when there is no stick component.
		if (Instance.m_stickInput != null) { Instance.m_stickInput.EnableInputArea(true); }
	}

	public static void DisableStickInput()
	{
		if (!IsValid) { return; }
		Instance.m_isEnableStickInput = false;
		// Input under way on the stick and the drag area is cancelled before the area is switched
		// off.
		CancelInput();
		if (Instance.m_stickInput != null) { Instance.m_stickInput.EnableInputArea(false); }
	}

	public static void DisableStickInputArea()
	{
		// Switches off the stick's area without changing the flag or cancelling input, unlike
		// DisableStickInput.
		if (IsValid && Instance.m_stickInput != null) { Instance.m_stickInput.DisableInputArea(); }
	}

	public static bool IsInputStick()
	{
		return IsValid && Instance.m_isEnableStickInput;
	}

	public static void ShowInputStick()
	{
		if (IsValid && Instance.m_stickInput != null) { Instance.m_stickInput.Show(true); }
	}

	public static void HideInputStick()
	{
		if (IsValid && Instance.m_stickInput != null) { Instance.m_stickInput.Hide(); }
	}

	public static void CancelInput()
	{
		if (!IsValid) { return; }
		if (Instance.m_stickInput != null) { Instance.m_stickInput.CancelInput(); }
		if (Instance.m_stickDragArea != null) { Instance.m_stickDragArea.CancelInput(); }
	}

	/// <summary>
	/// These switches act only on later stick and back-step input; they do not cancel input already
	/// under way.
	/// </summary>
	public static void EnableMoveInput() { if (IsValid) { Instance.m_isEnableMoveInput = true; } }
	public static void DisableMoveInput() { if (IsValid) { Instance.m_isEnableMoveInput = false; } }
	public static void EnableDashInput() { if (IsValid) { Instance.m_isEnableDashInput = true; } }
	public static void DisableDashInput() { if (IsValid) { Instance.m_isEnableDashInput = false; } }

	//----------------------------
	// Compass and minimap
	//----------------------------
	public static void SetCompassTarget(AcBattleHeroControl aHero, AcBattleObject aTarget)
	{
		// Only the manual player's target is shown on the compass; calls for other heroes are
		// ignored.
		if (!IsValid || !IsManualPlayer(aHero)) { return; }
		if (Instance.m_compass != null) { Instance.m_compass.SetTarget(aTarget); }
	}

	public static bool IsCompassOwner(AcBattleHeroControl aHero)
	{
		return IsManualPlayer(aHero);
	}

	public static void SetIsActiveCompassTargetAI(bool aIsActive)
	{
		if (!IsValid) { return; }
		// The target AI switch goes to both the compass and the stick.
		if (Instance.m_compass != null) { Instance.m_compass.SetIsActiveTargetAI(aIsActive); }
		if (Instance.m_stickInput != null) { Instance.m_stickInput.SetIsActiveTargetAI(aIsActive); }
	}

	public static void SetMiniMapVisible(bool aIsVisible)
	{
		if (!IsValid) { return; }
		// The flag is stored even when there is no minimap.
		Instance.m_isVisibleMiniMap = aIsVisible;
		if (Instance.m_minimap != null) { Instance.m_minimap.Show(aIsVisible); }
	}

	public static bool IsVisibleMiniMap()
	{
		return IsValid && Instance.m_isVisibleMiniMap;
	}

	/// <summary>
	/// A new hero's icons on the compass and minimap. The owner's hero is made first, once the stage
	/// is loaded: the stage's lands come with it, seen from its group.
	/// </summary>
	public static void AddHeroIcon(structure.Player aPlayer, AcBattleHeroControl aHero, bool aIsOwner)
	{
		// StageManager is non-null only while the controller is valid, so the Instance reads below
		// happen only with a valid controller.
		AcStageManager stage = StageManager;
		if (stage == null)
		{
			return;
		}
		if (Instance.m_compass != null)
		{
			// Stage icons are set up only for the owner, from its group's view; every hero, owner
			// included, then adds its own icon.
			if (aIsOwner) { Instance.m_compass.SetupStageIcon(stage, aPlayer.groupId); }
			Instance.m_compass.AddHeroIcon(aPlayer, aHero);
		}
		if (Instance.m_minimap != null)
		{
			if (aIsOwner) { Instance.m_minimap.SetupStageIcon(stage, aPlayer.groupId); }
			Instance.m_minimap.AddHeroIcon(aPlayer, aHero);
		}
	}

	//----------------------------
	// Single challenge GUI
	//----------------------------
	public static void SetupGuiSingleChallengeCond(AcMasterDataSingleChallengeRecord aRecord)
	{
		if (IsValid && Instance.m_challengeCondition != null) { Instance.m_challengeCondition.Setup(aRecord); }
	}

	public static int GetGuiSingleChallengeProgress()
	{
		// 0 when there is no challenge condition GUI.
		return IsValid && Instance.m_challengeCondition != null ? Instance.m_challengeCondition.GetProgress() : 0;
	}

	public static void SetGuiSingleChallengeProgress(int aProgress)
	{
		if (IsValid && Instance.m_challengeCondition != null) { Instance.m_challengeCondition.SetProgress(aProgress); }
	}

	public static bool IsGuiSingleChallengeComplete()
	{
		return IsValid && Instance.m_challengeCondition != null && Instance.m_challengeCondition.IsChallengeComplete();
	}

	public static void SetGuiSingleChallengeComplete()
	{
		if (IsValid && Instance.m_challengeCondition != null) { Instance.m_challengeCondition.SetChallengeComplete(); }
	}

	//----------------------------
	// Camera
	//----------------------------
	private static AcCameraManager Camera { get { return IsValid ? Instance.m_cameraManager : null; } }

	/// <summary>Puts the player camera on aOwner's hero (a hero control or its transform; null: the manual player).</summary>
	public static void SetPlayerCamera(Component aOwner)
	{
		AcCameraManager cam = Camera;
		// A hero control is used as it is. Any other component is matched by transform against
		// each player's hero or control, and null means the manual player.
		AcBattleHeroControl hero = aOwner == null ? GetManualPlayer() : (aOwner as AcBattleHeroControl) ?? _findHero(aOwner.transform);
		if (cam == null || hero == null || hero.Hero == null)
		{
			return;
		}
		// The owner is recorded only after all checks pass, so a failed call keeps the previous
		// owner.
		Instance.m_playerCameraOwner = hero;
		// Any stage camera is stopped before the player camera is set.
		if (StageManager != null) { StageManager.StopCamera(); }
		cam.SetPlayerCamera(hero.Hero.trans, hero.Hero.trans, null);
		SetPlayerCameraParam(hero, hero.GetCurrentCameraParam());
		// ResetPos is the same call SkipPlyaerCameraInterporlation makes, so the camera jumps to
		// its place instead of moving there.
		cam.ResetPos();
	}

	private static AcBattleHeroControl _findHero(Transform aTrans)
	{
		List<AcBattleHeroControl> heroes = GetAllPlayer();
		for (int i = 0; i < heroes.Count; i++)
		{
			// Matches either the hero object's transform or the control's own transform; the first
			// match in player order wins.
			if (heroes[i] != null && heroes[i].Hero != null && (heroes[i].Hero.trans == aTrans || heroes[i].transform == aTrans))
			{
				return heroes[i];
			}
		}
		return null;
	}

	/// <summary>Like SetPlayerCamera, after the team's start camera: the position is not reset.</summary>
	public static void SetPlayerCameraFromTeamCamera(AcBattleHeroControl aHero = null)
	{
		AcCameraManager cam = Camera;
		AcBattleHeroControl hero = aHero != null ? aHero : GetManualPlayer();
		if (cam == null || hero == null || hero.Hero == null)
		{
			return;
		}
		// Unlike SetPlayerCamera, this neither stops the stage camera nor resets the position.
		Instance.m_playerCameraOwner = hero;
		cam.SetPlayerCamera(hero.Hero.trans, hero.Hero.trans, null);
		SetPlayerCameraParam(hero, hero.GetCurrentCameraParam());
	}

	public static void SetStageCamera(int aGroupId)
	{
		// Plays only when the stage reports a valid camera.
		if (StageManager != null && StageManager.IsValidCamera())
		{
			StageManager.PlayCamera(aGroupId);
		}
	}

	public static void SetOverheadCamera(Transform aTarget)
	{
		AcCameraManager cam = Camera;
		// The overhead camera always gets the local player's group, even when it is put on another
		// hero.
		if (cam != null) { cam.SetOverheadCamera(aTarget, GetLocalPlayerGroupId()); }
	}

	public static void SetOverheadCamera(AcBattleHeroControl aHero)
	{
		if (aHero != null && aHero.Hero != null)
		{
			// The hero is recorded as the player camera owner, so respawns and AI camera params
			// still go to it.
			Instance.m_playerCameraOwner = aHero;
			SetOverheadCamera(aHero.Hero.trans);
		}
	}

	public static void SetLiveCamera(AcBattleHeroControl aHero)
	{
		AcCameraManager cam = Camera;
		if (cam == null || aHero == null)
		{
			return;
		}
		// Any running live camera coroutine is stopped before the switch.
		StopLiveCameraCoroutine();
		Instance.m_playerCameraOwner = aHero;
		// A zero offset is passed by ref; whatever the camera manager writes to it is not used
		// here.
		Vector3 offset = Vector3.zero;
		cam.SetLiveCamera(aHero.Hero, null, ref offset, true);
	}

	public static void StopLiveCameraCoroutine()
	{
		if (IsValid && Instance.m_liveCameraCoroutine != null)
		{
			Instance.StopCoroutine(Instance.m_liveCameraCoroutine);
			Instance.m_liveCameraCoroutine = null;
		}
	}

	public static void SetTutorialCamera(Transform aTarget, float aFov, float aPosInter, float aRotInter, float aFovInter, float aAnchorPosInter)
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.SetTutorialCamera(aTarget, aFov, aPosInter, aRotInter, aFovInter, aAnchorPosInter); }
	}

	public static EBattleCameraMode GetCameraMode()
	{
		AcCameraManager cam = Camera;
		// Without a camera, this is the enum's default value.
		return cam != null ? cam.CameraMode : default(EBattleCameraMode);
	}

	public static bool IsPlayerCameraOwner(AcBattleHeroControl aHero)
	{
		// Example: with no owner recorded and aHero the manual player, this is true; with another
		// hero recorded, it is false even for the manual player.
		return IsValid && aHero != null && (Instance.m_playerCameraOwner == aHero || (Instance.m_playerCameraOwner == null && IsManualPlayer(aHero)));
	}

	public static bool IsCutinCameraOwner(AcBattleHeroControl aHero)
	{
		return IsValid && aHero != null && Instance.m_cutinCameraOwner == aHero;
	}

	public static Transform GetPlayerCameraOwner()
	{
		AcCameraManager cam = Camera;
		return cam != null ? cam.PlayerOwner : null;
	}

	public static AcMasterDataHeroCameraRecord GetCurrentPlayerCameraParam()
	{
		AcCameraManager cam = Camera;
		return cam != null ? cam.PlayerCameraParam : null;
	}

	public static void SetPlayerCameraParam(AcBattleHeroControl aHero, AcMasterDataHeroCameraRecord aRecord)
	{
		AcCameraManager cam = Camera;
		// A null record is ignored.
		if (cam != null && aRecord != null) { cam.SetPlayerCameraParam(aRecord, aHero); }
	}

	public static void SetPlayerCameraParamFromAI(AcBattleHeroControl aHero, AcMasterDataHeroCameraRecord aRecord)
	{
		// AI changes apply only to the hero the player camera follows.
		if (IsPlayerCameraOwner(aHero))
		{
			SetPlayerCameraParam(aHero, aRecord);
		}
	}

	public static void SetPlayerCameraParamFromCamera(AcMasterDataHeroCameraRecord aRecord)
	{
		// Uses the recorded owner; when none is recorded, null is passed as the hero.
		SetPlayerCameraParam(IsValid ? Instance.m_playerCameraOwner : null, aRecord);
	}

	public static void SetCutinCameraParam(AcBattleHeroControl aHero, AcMasterDataHeroCameraRecord aRecord)
	{
		AcCameraManager cam = Camera;
		// Only the current cut-in owner's record is applied.
		if (cam != null && aRecord != null && IsCutinCameraOwner(aHero)) { cam.SetCutinCameraParam(aRecord); }
	}

	public static void RevertPreCameraParamPlayerCamera()
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.RevertPreCameraParamPlayerCamera(); }
	}

	public static Reaktion.JitterMotion GetPlayerCameraJitterMotion()
	{
		AcCameraManager cam = Camera;
		return cam != null ? cam.GetPlayerJitterMotion() : null;
	}

	public static void RevertPlayerCameraJitterMotionShakeDefaultParam()
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.RevertPlayerCameraJitterMotionShakeDefaultParam(); }
	}

	public static void StopPlayerCameraAnimation()
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.StopPlayerCameraAnimation(); }
	}

	public static void SkipPlyaerCameraInterporlation()
	{
		AcCameraManager cam = Camera;
		// Interpolation is skipped by resetting the camera's position.
		if (cam != null) { cam.ResetPos(); }
	}

	public static void LookPlayerCameraDir(ref Vector3 aDir)
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.LookDir(ref aDir); }
	}

	public static void LookAtTargetPlayerCameraImmediate(Transform aTarget)
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.LookAtTargetPlayerCameraImmediate(aTarget); }
	}

	public static void RotatePlayerCamera(float aRot)
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.RotatePlayerCamera(aRot); }
	}

	public static Vector3 WorldToScreenPos(Vector3 aPos)
	{
		AcCameraManager cam = Camera;
		// Vector3.zero without a camera, which is also a valid screen position.
		return cam != null ? cam.WorldToScreenPos(ref aPos) : Vector3.zero;
	}

	public static void PlayCameraShake(float aDelay, float aDuration, float aFadeOutDuration, float aPower, bool aIsAutoDeath)
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.PlayCameraShake(aDelay, aDuration, aFadeOutDuration, aPower, aIsAutoDeath); }
	}

	public static void DestroyCameraShake(AcCameraShake aShake)
	{
		AcCameraManager cam = Camera;
		if (cam != null) { cam.DestroyCameraShake(aShake); }
	}

	public static Transform GetBattleCameraTransform()
	{
		AcCameraManager cam = Camera;
		return cam != null ? cam.PlayerCameraTrans : null;
	}

	public static Transform GetBattleCameraBaseTransform()
	{
		AcCameraManager cam = Camera;
		return cam != null ? cam.PlayerCameraBaseTrans : null;
	}

	public static Transform GetBattleAnimationCameraTransform()
	{
		AcCameraManager cam = Camera;
		return cam != null ? cam.AnimationCameraTrans : null;
	}

	public static Quaternion GetBattleCameraTargetRotation()
	{
		AcCameraManager cam = Camera;
		// Identity rotation without a camera.
		return cam != null ? cam.PlayerCameraTargetRotation : Quaternion.identity;
	}

	public static void SetBattleCameraTargetRotation(Quaternion aRotation)
	{
		AcCameraManager cam = Camera;
		// Does nothing without a camera.
		if (cam != null) { cam.PlayerCameraTargetRotation = aRotation; }
	}
}
