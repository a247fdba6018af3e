/*
 * Holds the per-hero battle control state and exposes it as properties that read the private
 * fields or pass through to the linked AcBattleHero and AcBattlePlayer. CanLandCapture gates land
 * capture on hero state, on input and on belt conveyor motion. Skill range object ids come from a
 * counter that received values can only raise, backed by a 20-entry ring cache of seen ids.
 * SetBattlePlayer links the player and sizes the attack collider. Initialize then reads HeroReal
 * through that player, so SetBattlePlayer must run before it; Initialize adds per-skill
 * components, wires buff/debuff effect subscriptions and seeds the sequence counter.
 */
#pragma warning disable 0219
#pragma warning disable 0168


using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using PulseMeter;
using UnityEngine.UI;
using UniRx;
using fbsEnum;

[RequireComponent(typeof(AcBattleHero))]
public partial class AcBattleHeroControl : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
	public bool IsReceivedFirstSync { get { return m_isReceivedFirstSync; } set { m_isReceivedFirstSync = value; } }
	public bool IsReceivedFirstSyncBuff { get { return m_isReceivedFirstSyncBuff; } set { m_isReceivedFirstSyncBuff = value; } }
	public bool IsReceivedFirstAction { get; set; }
	public AcBattleHero Hero { get { return m_hero; } }
	public AcBattlePlayer BattlePlayer{ get { return m_battlePlayer; } }
	public AcBattleHeroEffect Effect { get { return m_effect; } }
	/// <summary>
	/// Goes through BattlePlayer, so reading it before SetBattlePlayer dereferences a null
	/// m_battlePlayer; HeroId, PlayerIndex, UserId and RespawnPointId share that dependency.
	/// </summary>
	public AcBattleHeroReal HeroReal { get { return BattlePlayer.BattleHeroReal; } }
	public AcBattleHeroParam HeroParam { get { return m_heroParam; } }
	public int HeroId { get { return BattlePlayer.PlayerInfoLink.heroInfo.heroId; } }
	public int PlayerIndex { get { return BattlePlayer.PlayerInfoLink.playerIndex; } }
	public int UserId { get { return BattlePlayer.PlayerInfoLink.user.userId; } }
	public bool IsInputMove { get { return m_isInputMove; } }
	public bool IsInputDash { get { return m_isInputDash; } }

	public int TargetGenerateCount { get { return m_TargetGenerateCount.Value; } set { m_TargetGenerateCount.Value = value; } }
	public AcBattleObject TargetObj { get { return m_targetObj; } }
	public AcBattleObject AttackTargetObj { get { return m_attackTarget; } }
	public Vector3 TargetPos { get { return m_targetPos; } }
	public AcBattleObject SkillTargetObj { get { return m_skillTarget; } }
	public AcBattleObject KillerObj { get { return m_killerObj; } set { m_killerObj = value; } }
	public AcBattleObject KilledObj { get { return m_killedObj; } set { m_killedObj = value; } }
	public int RespawnPointId { get { return BattlePlayer.PlayerInfoLink.groupIndex; } }
	public bool IsDead { get { return m_isDead; } }
	/// <summary>
	/// True for owner and CPU heroes, but false for every hero while a replay or spectate session
	/// is running.
	/// </summary>
	public bool IsLocalPlayer { get { return ((BattlePlayer.UserType == EUserType.Owner || BattlePlayer.UserType == EUserType.Cpu) && !AcBattleController.IsReplayOrSpectate()); } }
	/// <summary>
	/// Uses Epsilon rather than zero, so a timer that counted down to exactly 0 or slightly below
	/// reads as not in unleash.
	/// </summary>
	public bool IsInUnleash { get { return m_UnleashTimer > Mathf.Epsilon; } }
	public bool IsInCapturing { get { return m_hero.IsLandCapturing(); } }
	public bool IsOnBeltConveyor { get { return m_isOnBeltConveyor; } set { m_isOnBeltConveyor = value; } }
	/// <summary>
	/// The getter also returns true while the hero is in the after-phase of a hero action, so
	/// setting false does not make it read false in that phase.
	/// </summary>
	public bool IsRemoteJump { get { return m_isRemoteJump || Hero.IsHeroActionAfter(); } set { m_isRemoteJump = value; } }
	public bool IsSendSyncHeroBuff { get { return m_isSendSyncHeroBuff; } set { m_isSendSyncHeroBuff = value; } }
	/// <summary>
	/// Falls back to a neutral rate of 1 while the hero is missing or not yet ready.
	/// </summary>
	public float ReceivePushRate { get { return ((m_hero != null && m_hero.IsReady()) ? m_hero.ReceivePushRate : 1f); } }
	/// <summary>
	/// With no current state record, large damage is allowed; CanSkillAttack below takes the
	/// opposite default and refuses with no state.
	/// </summary>
	public bool CanLargeDamage { get { return (m_curState == null || m_curState.can_ldamage); } }
	/// <summary>
	/// Attack rigidity blocks movement even when the current state allows it.
	/// </summary>
	public bool CanMove { get { return (!m_isAttackRigid && (m_curState == null || m_curState.can_move)); } }
	public AcBattleHeroAIBt BattleHeroAIBt { get { return m_battleHeroAIBt; } }
	public LinkedList<structure.Stick> StickInputBuffer { get { return m_stickInputList; } }
	public Vector3 DashDir { get { return m_dashDir; } set { m_dashDir = value; } }
	public bool CanSkillAttack { get { return m_curState != null && m_curState.can_skill; } }
	/// <summary>
	/// A slot of -1 means no request; a pending entry in the reserved execution queue also counts
	/// as skill input.
	/// </summary>
	public bool IsInputSkillAttack { get { return m_requestCardSlot >= 0 || m_reservedExecCardSlotQueue.Count > 0; } }
	public bool IsInputSpecialAttack { get { return m_trgSpecialAttack; } }
	public int PassiveSkillId { get { return BattlePlayer.BattleHeroReal.HeroPassiveParamGrowth.SkillParamLink.id; } }
	public Transform AgentTransform { get { return m_agentTrans; } }
	public AcBattleHeroTargetUI TargetUI { get { return m_targetUi; } }
	public List<AcHeroAction> HeroActions { get { return m_heroActions; } }
	public bool IsHeroActionEnabled { get { return m_isHeroActionEnabled; } set { m_isHeroActionEnabled = value; } }
	/// <summary>
	/// A null list reads as not charged, while an empty list reads as charged because the loop
	/// finds no uncharged action.
	/// </summary>
	public bool IsHeroActionCharged
	{
		get
		{
			if(HeroActions != null)
			{
				for(int i = 0; i < HeroActions.Count; ++i)
				{
					if(!HeroActions[i].IsChargeComplete)
						return false;
				}
				return true;
			}
			return false;
		}
	}
	public bool IsHeroActionForceCancelForAI { get; set; }

	/// <summary>
	/// Reports only the first hero action's elapsed time, or 0 when there are none.
	/// </summary>
	public float HeroActionLocalTotalElapsedTime
	{
		get
		{
			if(HeroActions != null && HeroActions.Count > 0)
			{
				return HeroActions[0].LocalTotalElapsedTime;
			}
			return 0.0f;
		}
	}

	public List<ISynchronizableHeroComponent> SynchronizableHeroComponents
	{
		get{ return synchronizableHeroComponents; }
	}

	public Vector3 PreBeltConveyorSpeed
	{
		get { return m_preBeltConveyorSpeed; }
	}

	public float SyncedRandomValue
	{
		get { return syncedRandomValue; }
	}

	public List<AcStageLiveCameraSetting> EnteredLiveAreaSettingList
	{
		get { return m_enteredLiveAreaSettingList; }
	}

	[SerializeField] float m_dischargePower = 0.3f;
	[SerializeField] private UnityEngine.CapsuleCollider m_dischargeArea;
	[SerializeField] private UnityEngine.CapsuleCollider m_colliderDamage;
	[SerializeField] private UnityEngine.CapsuleCollider m_colliderAttack;
	[SerializeField] private NavMeshAgent m_agent;
	/// <summary>
	/// Fraction of the attack area length used to shift the attack collider forward and to size its
	/// back part in SetBattlePlayer.
	/// </summary>
	[SerializeField] private float m_attackAreaOffsetRate = 0.5f;
	Vector3 m_moveDir = Vector3.zero;

	[SerializeField] private float m_stopDistanceAtHero;
	[SerializeField] private float m_ignoreAgentDist = 8.0f;
	[SerializeField] private float m_stopDistanceAtFriendLand = 3.0f;
	[SerializeField] private AcBattleHeroTargetUI m_targetUi;


	private Transform m_agentTrans;
	private Transform m_attackAreaTrans;

	private AcBattleHero m_hero;
	private AcBattleObject m_targetObj;
	private AcBattleObject m_enteredCapturingLand;
	private AcBattleObject m_forecastTargetObj;
	private AcBattleObject m_attackTarget;
	private AcBattleObject m_remoteAttackTarget;
	private AcBattleObject m_skillTarget;
	private int m_skillTargetSearchFrame = 0;
	private int m_forecastTargetSearchFrame = 0;
	private const int m_skillTargetSearchInterval = 5;
	private const int m_forecastTargetSearchInterval = 5;
	private bool m_isTargetObjLock = false;
	private AcPairIntString m_TargetGenerateCount = new AcPairIntString(0);
	private List<AcBattleObject> m_attackTargetList = new List<AcBattleObject>();
	private AcBattleObject m_killerObj;
	private AcBattleObject m_killedObj;
	private LastDamage m_lastDamage = new LastDamage();

	private AcBattleHeroEffect m_effect;
	private AcBattleHeroCustom m_custom;
	private AcBattlePlayer m_battlePlayer;
	private AcBattleHeroParam m_heroParam;

	private Vector3 m_targetPos = new Vector3();

	/// <summary>
	/// Card slot fields use -1 for no slot; callers test them with &gt;= 0.
	/// </summary>
	private int m_prepareCardSlot = -1;
	private int m_prePrepareCardSlot = -1;
	private int m_requestCardSlot = -1;
	private Queue<int> m_reservedExecCardSlotQueue = new Queue<int>();	//スキル発動待ち行列
	private int m_execCardSlot = -1;
	
	private GameObject m_goDashFx = null;
	private ParticleSystem[] m_paticleDashFx;

	private AcBattleSkillRange m_passiveSkillRange;
	private bool m_bExecPassiveSkill = false;

	private bool m_isAffectPassiveSkill;

	private int m_skillSequenceNo = 0;

	/// <summary>
	/// Last issued skill range object id; starts from the base set in InitializeSkillSequenceNo and
	/// only moves upward.
	/// </summary>
	private int m_skillRangeObjectId = 0;
	private int m_skillRangeObjectIdCacheIndex = 0;
	private const int MAX_SKILL_RANGE_OBJECT_ID_CACHE_COUNT = 20;
	/// <summary>
	/// Ring buffer of recently seen skill range object ids, capped at
	/// MAX_SKILL_RANGE_OBJECT_ID_CACHE_COUNT; m_skillRangeObjectIdCacheIndex points at the next
	/// slot to overwrite once full.
	/// </summary>
	private List<int> m_skillRangeObjectIdCache = new List<int>();

	private AcMasterDataHeroStateRecord m_curState;
	private AcMasterDataHeroMoveRecord m_curMove;
	private bool m_canSkillCancel;

	private bool m_isInputMove = false;
	private bool m_trgSpecialAttack = false;
	private bool m_trgSpecialAttackEnd = false;
	private bool m_trgLandCapture = false;
	private bool m_trgBackStep = false;
	private bool m_isInputDash = false;
	private bool m_hasDash = false;
	private bool m_isAttacking = false;
	private bool m_isAttackRigid = false;
	private Vector3 m_dashDir = Vector3.forward;
	private bool m_trgDashAttaking = false;
	private bool m_trgDashSkillJump = false;

	private bool m_isDead = false;
	private bool m_syncDead = false;

	private bool m_isAutoTarget = false;
	private int m_attackCount = 0;
	private int m_continuousAttackCount = 0;
	private float m_RespawnTimer = 0;
	private HashSet<AcBattleObject> m_hitObjects = new HashSet<AcBattleObject>();
	private HashSet<AcBattleBuffDebuffArea> m_enteredBuffDebuffArea = new HashSet<AcBattleBuffDebuffArea>();
	private bool m_trgLargeDamage = false;
	private Vector3 m_remotePos = Vector3.zero;
	private float m_remoteRotY = 0.0f;
	private bool m_isSyncPosSlide = false;
	private float m_UnleashTimer = 0.0f;

	/// <summary>
	/// 必殺スキル特殊処理用：終了する為の限界時間
	/// </summary>
	private float m_specialSkillEndTimer = 0.0f;
	/// <summary>
	/// 必殺スキル特殊処理用：メッシュを戻す時間
	/// </summary>
	private float m_specialSkillRestoreMeshTime = 0.0f;
	private System.IDisposable m_specialSkillEndSubscription;

	private float m_captureLandRadius = 0.0f;
	private Vector3 m_captureLandPos = Vector3.zero;
	private int m_captureLandId = 0;

	private int m_nearObjUpdateCounter = 0;

	private bool m_isEnableSpecialSkillTimer = false;

	private float m_guardPushRate = 1.0f;

	private float[] m_hitstopTimeTable;
	private float[] m_hitstopRateTable;

	private Vector3 m_restrictedParam = Vector3.zero;
	//いったん、移動させるときのバッファー
	private List<float> paramsBufferForReplacement = new List<float>();
	private List<float> paramsBufferForAttackBuffDebuff = new List<float>();

	/// <summary>
	/// 移動値用
	/// </summary>
	private Vector3 m_PrevPosition = Vector3.zero;
	private Vector3 m_Velocity = Vector3.zero;

	private List<PushWork> m_pushList = new List<PushWork>();
	private Vector3 m_dischargeVec = Vector3.zero;
	private List<AcBeltConveyor> m_beltConveyorList = new List<AcBeltConveyor>();
	private Vector3 m_preBeltConveyorSpeed = Vector3.zero;
	public List<MoveSlideInfo> m_MoveSlideInfos = new List<MoveSlideInfo>();

	private bool m_isOnBeltConveyor = false;
	private bool m_isRemoteJump = false;
	private bool m_isSendSyncHeroBuff;

	private bool m_isPulling = false;
	private float m_pullTimer;
	private Vector3 m_pullPos = Vector3.zero;
	private battle.PULL_PRIORITY m_pullPriority;

	private structure.Stick m_curInput;

	private HideTargetUIFlag m_hideTargetUIFlag = 0;

	private bool m_trigAttacked = false;
	private int m_atkAttr = 0;

	private Dictionary<int, System.Action<float>> m_dicActionFunc = null;

	private LinkedList<structure.Stick> m_stickInputList = new LinkedList<structure.Stick>();
	/// <summary>
	/// Both first-sync flags start true, so a hero counts as synced until something clears them.
	/// </summary>
	private bool m_isReceivedFirstSync = true, m_isReceivedFirstSyncBuff = true;

	float m_atkRate = 1.0f;
	List<HeroSkillTrig> m_trigSkills = new List<HeroSkillTrig>();
	private bool m_ignoreMoveAction = false;

	private AcBattleHeroAIBt m_battleHeroAIBt;

	private AcMasterDataHeroCameraRecord m_prevCameraRecord;

	private float m_dashingTimer;

	private AcBattleFxGuard guardEffectSetting;

	private bool m_isPreDash = false;//ダッシュ入力がされたスクリプトのスピードが遅すぎて、一フレーム止めるかどうか

	private List<AcStageLiveCameraSetting> m_enteredLiveAreaSettingList = new List<AcStageLiveCameraSetting>();

	/// <summary>
	/// 回避スキルワープ後の押し出し処理を１フレーム無視するか
	/// </summary>
	private bool m_ignorePullAndPushOneFrameOnWarp;

	private UnityEngine.Vector3 m_lastPosition;

	private List<ISynchronizableHeroComponent> synchronizableHeroComponents = new List<ISynchronizableHeroComponent>() { };
	private EAttributeType m_prevAttribute;

	private int LAYER_ID_DEFAULT;
	private int LAYER_ID_KILLEROBJ;
	private int LAYER_ID_LANDAREA;
	private int LAYER_ID_CAPTUREAREA;
	private int LAYER_ID_HIDEAREA;
	private int LAYER_ID_BATTLE_OBJ;
	private int LAYER_ID_BG;
	private int LAYER_ID_DISCHARGE;
	private int LAYER_ID_ATTACK;
	private int LAYER_ID_BUFFDEBUFFAREA;
	private int LAYER_ID_BULLETOBJ;
	private int LAYER_ID_LIVEAREA;
	private int LAYER_MASK_BG;

	List<ForceAttackInfo> m_ForceAttackInfos = new List<ForceAttackInfo>();
	private List<AcBattleObject> m_arroundRangeTargetListBuffer = new List<AcBattleObject>();
	/// <summary>
	/// Preallocated hit buffer of 32 so area queries can fill it without allocating each call.
	/// </summary>
	private RaycastHit[] m_arroundRangeTargetHitsBuffer = new RaycastHit[32];

	private List<AcHeroAction> m_heroActions;
	private bool m_isHeroActionEnabled;
	private bool m_isHeroActionEnabledLast;
	public const float HeroActionTargetPositionOffestLength = 10.0f;

	private NavMeshPath tempPath;

	#region BerserkHeroSample

	private float berserkFindTargetTime = 0;

	#endregion

	#region NewHeroSample

	private float syncedRandomValue = 0;

	#endregion

	#region ChargeHeroSample

	private bool dashSkillJumpEnabled = false;
	private float dashSkillJumpForce;

	#endregion

	#region MultiCDTestHero
	private List<UnityEngine.Vector3> m_wallList = new List<Vector3>();
	private UnityEngine.Vector3[] m_safePositionList = new Vector3[2];

	private int m_stickInputIndex;

	private bool m_isInWall = false;
	private float m_inWallTime = 0;

	private bool m_isWarpOutWall = false;
	#endregion

	/// <summary>
	/// Returns true only when the hero is alive, the land belongs to another group, no blocking
	/// state is active, input allows it, and no hero-skill belt conveyor is moving the hero.
	/// dashCheck = false lets a dashing player pass the dash test.
	/// </summary>
	public bool CanLandCapture(AcStageLand aLand, bool dashCheck = true)
	{
		// Any damage, stun, freeze, attack, skill, special or hero-action state rules out capture.
		if (m_hero.Hp <= 0 || aLand.GroupId == m_hero.GroupId || m_hero.IsFreezeTimeBuff() || m_hero.IsLargeDamage() || m_hero.IsMidDamage()
			|| m_hero.IsUpperDamage() || m_hero.IsDashDamaging() || m_hero.IsStanDebuff() || m_hero.IsLandCaptureFailed() || m_hero.IsAttacking()
			|| m_hero.IsDashAttacking() || m_hero.IsSkillAttacking() || m_hero.IsSpecialAttaking() || m_hero.IsHeroAction() || m_hero.IsHeroActionAfter()
			|| m_hero.IsSpecialAttackEnding() || m_hero.IsDashSkillJumping() || (m_hero.IsStanDebuff() && !m_hero.IsMuteki()))
		{
			return false;
		}

		// AI heroes are limited only by their current target, which must be none or this land.
		if (IsEnableAI())
		{
			if (TargetObj != null && TargetObj != aLand)
			{
				return false;
			}
		}
		else if ((TargetObj != null && TargetObj != aLand)
			|| (!m_hero.IsLandCaptureStart() && IsInputMove && !IsInputDash)
			|| (dashCheck && m_hero.IsDashing()))
		{
			return false;
		}

		// A local player with a pending special attack, card request or queued skill cannot start
		// a capture this frame.
		if (IsLocalPlayer)
		{
			if (m_trgSpecialAttack || m_trgSpecialAttackEnd)
			{
				return false;
			}
			if (m_requestCardSlot >= 0)
			{
				return false;
			}
			if (m_reservedExecCardSlotQueue.Count > 0)
			{
				return false;
			}
		}

		// Only conveyors of HERO_SKILL priority count. Vertical speed is dropped, so velocity
		// (0.005, 5, 0.008) gives sqrMagnitude 0.000089, under 0.0001, and still allows capture.
		for (int i = 0; i < m_beltConveyorList.Count; i++)
		{
			AcBeltConveyor beltConveyor = m_beltConveyorList[i];
			if (beltConveyor.priority != battle.PULL_PRIORITY.HERO_SKILL)
			{
				continue;
			}
			float threshold = 0.01f;
			Vector3 velocity = m_Velocity;
			velocity.y = 0f;
			if (velocity.sqrMagnitude > threshold * threshold)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Camera record for the current state's camera type, or null when there is no state.
	/// </summary>
	public AcMasterDataHeroCameraRecord GetCurrentCameraParam()
	{
		if (m_curState == null)
		{
			return null;
		}
		return AcMasterDataHeroCamera.GetById(m_curState.CameraType);
	}

	/// <summary>
	/// A finish_camera_type of 0 means no finish camera and returns null instead of a lookup.
	/// </summary>
	public AcMasterDataHeroCameraRecord GetFinishCameraParam()
	{
		if (m_curState == null)
		{
			return null;
		}
		if (m_curState.finish_camera_type == 0)
		{
			return null;
		}
		return AcMasterDataHeroCamera.GetById(m_curState.finish_camera_type);
	}

	public AcMasterDataHeroCameraRecord GetPrevCameraParam()
	{
		return m_prevCameraRecord;
	}

	/// <summary>
	/// Pre-increments, so the first call after InitializeSkillSequenceNo returns base + 1, and the
	/// sequence number is moved to the same value.
	/// </summary>
	public int GetSkillRangeObjectId()
	{
		m_skillRangeObjectId++;
		m_skillSequenceNo = m_skillRangeObjectId;
		return m_skillRangeObjectId;
	}

	/// <summary>
	/// Only raises the counter, so ids issued later by this hero stay above any received id, and an
	/// older or duplicate value has no effect.
	/// </summary>
	public void SyncSkillRangeObjectId(int aNum)
	{
		if (m_skillRangeObjectId < aNum)
		{
			m_skillRangeObjectId = aNum;
		}
	}

	public int GetSkillSequenceNo()
	{
		return m_skillSequenceNo;
	}

	/// <summary>
	/// Same raise-only rule as SyncSkillRangeObjectId, applied to the sequence number alone.
	/// </summary>
	public void SyncSkillSequenceNo(int aNum)
	{
		if (aNum > m_skillSequenceNo)
		{
			m_skillSequenceNo = aNum;
		}
	}

	/// <summary>
	/// Duplicates are ignored. The first 20 ids are appended; after that each new id overwrites the
	/// slot at the index. The index advances on both paths, so after 20 adds it wraps to 0 and the
	/// 21st id replaces the oldest.
	/// </summary>
	public void AddSkillRangeObjectId(int aObjId)
	{
		if (m_skillRangeObjectIdCache.Contains(aObjId))
		{
			return;
		}
		if (m_skillRangeObjectIdCache.Count < MAX_SKILL_RANGE_OBJECT_ID_CACHE_COUNT)
		{
			m_skillRangeObjectIdCache.Add(aObjId);
		}
		else
		{
			m_skillRangeObjectIdCache[m_skillRangeObjectIdCacheIndex] = aObjId;
		}
		m_skillRangeObjectIdCacheIndex = (m_skillRangeObjectIdCacheIndex + 1) % MAX_SKILL_RANGE_OBJECT_ID_CACHE_COUNT;
	}

	/// <summary>
	/// Linear search over at most 20 entries.
	/// </summary>
	public bool ContainSkillRangeObjectIdInCache(int aObjId)
	{
		return m_skillRangeObjectIdCache.Contains(aObjId);
	}

	/// <summary>
	/// Checks each of the three special skill slots, 0 to 2, for an id that needs an extra
	/// component.
	/// </summary>
	public void InitializeSpecialSkill()
	{
		InitializeSpecialSkillBySkillId(HeroReal.HeroSpecialParamGrowth.SkillParamLink.id, HeroReal.HeroSpecialParamGrowth.GetSkillId(0), 0);
		InitializeSpecialSkillBySkillId(HeroReal.HeroSpecialParamGrowth.SkillParamLink.id, HeroReal.HeroSpecialParamGrowth.GetSkillId(1), 1);
		InitializeSpecialSkillBySkillId(HeroReal.HeroSpecialParamGrowth.SkillParamLink.id, HeroReal.HeroSpecialParamGrowth.GetSkillId(2), 2);
	}

	/// <summary>
	/// Ids without a case do nothing. Each case adds its component only if none exists, so a
	/// repeated call or the same id in two slots keeps the first slot's parameters. Only the
	/// component from the first case is added to synchronizableHeroComponents.
	/// </summary>
	private void InitializeSpecialSkillBySkillId(int skillRecordId,int id,int skillIndex)
	{
		switch (id)
		{
		case 10110:
			{
				AcBattleSkillTeslaCoilHero component = base.GetComponent<AcBattleSkillTeslaCoilHero>();
				if (component == null)
				{
					component = base.gameObject.AddComponent<AcBattleSkillTeslaCoilHero>();
					int skillNo = 0;
					float discharge_stamina = 0f;
					float discharge_val = 0f;
					float damage_increase_rate = 0f;
					float area_param2 = 0f;
					// GetSkillParam fills the locals through ref for the given slot index; the
					// zero initial values only satisfy definite assignment.
					HeroReal.HeroSpecialParamGrowth.GetSkillParam(skillIndex, ref skillNo, ref discharge_stamina, ref discharge_val, ref damage_increase_rate, ref area_param2);
					component.SetParameters(discharge_stamina, damage_increase_rate, area_param2, HeroReal.HeroSpecialParamGrowth.AreaRange, HeroReal.HeroSpecialParamGrowth.SkillParamLink.area_param2);
					synchronizableHeroComponents.Add(component);
				}
			}
			break;
		case 10130:
			{
				AcBattleSkillHealAuraHero component = base.GetComponent<AcBattleSkillHealAuraHero>();
				if (component == null)
				{
					component = base.gameObject.AddComponent<AcBattleSkillHealAuraHero>();
					int skillNo = 0;
					float func_f1 = 0f;
					float func_f2 = 0f;
					float area_param1 = 0f;
					float area_param2 = 0f;
					HeroReal.HeroSpecialParamGrowth.GetSkillParam(skillIndex, ref skillNo, ref func_f1, ref func_f2, ref area_param1, ref area_param2);
					component.Initialize(this, skillRecordId, func_f1, func_f2, area_param1, HeroReal.HeroSpecialParamGrowth.AreaRange);
				}
			}
			break;
		case 10150:
			{
				AcBattleSkillWitheringAuraHero component = base.GetComponent<AcBattleSkillWitheringAuraHero>();
				if (component == null)
				{
					component = base.gameObject.AddComponent<AcBattleSkillWitheringAuraHero>();
					int skillNo = 0;
					float func_f1 = 0f;
					float func_f2 = 0f;
					float area_param1 = 0f;
					float area_param2 = 0f;
					HeroReal.HeroSpecialParamGrowth.GetSkillParam(skillIndex, ref skillNo, ref func_f1, ref func_f2, ref area_param1, ref area_param2);
					component.Initialize(this, HeroReal.HeroSpecialParamGrowth.AreaRange, func_f1, func_f2, area_param1, area_param2);
				}
			}
			break;
		}
	}

	/// <summary>
	/// The guard effect is optional. With no AcBattleFxGuard among the children, guardEffectSetting
	/// stays null and the buff-added handler skips the guard effect.
	/// </summary>
	private void InitializeGuardEffectComponent()
	{
		guardEffectSetting = this.GetComponentInChildren<AcBattleFxGuard>();
		if (guardEffectSetting != null)
		{
			guardEffectSetting.Initialize();
		}
	}

	/// <summary>
	/// Hooks the hero's buff/debuff and freeze streams to visual effects; entries whose skill has
	/// skill_filter_type 50 get the guard effects.
	/// </summary>
	private void InitializeBuffDebuffSubscriptions()
	{
		// On add, a filter-50 entry sends the configured guard effect when a setting exists; every
		// added entry, filtered or not, then goes to TryShowHitDebuffEffect.
		Hero.OnBuffDebuffAdded.Subscribe<AcBattleObjectBuffDebuff>(work =>
		{
			if (work.ParamLink != null && work.ParamLink.SkillParamLink != null)
			{
				if (work.ParamLink.SkillParamLink.skill_filter_type == 50)
				{
					if (guardEffectSetting != null)
					{
						m_effect.SendSkillEffect(guardEffectSetting.BaseBone, guardEffectSetting.EffectName, ref guardEffectSetting.PositionOffset, ref guardEffectSetting.RotationOffset,
							ref guardEffectSetting.ScaleOffset, guardEffectSetting.ParticleScale, guardEffectSetting.IsAttach, guardEffectSetting.AttachType, EAttributeType.None, work.ParamLink, 0, false);
					}
				}
			}
			TryShowHitDebuffEffect(work);
		});
		Hero.OnBuffDebuffEnabled.Subscribe<AcBattleObjectBuffDebuff>(work =>
		{
			TryShowHitDebuffEffect(work);
		});
		// On removal, only filter-50 entries play the default guard-out effect; other removals
		// show nothing here.
		Hero.OnBuffDebuffRemoved.Subscribe<AcBattleObjectBuffDebuff>(work =>
		{
			if (work.ParamLink != null && work.ParamLink.SkillParamLink != null)
			{
				if (work.ParamLink.SkillParamLink.skill_filter_type == 50)
				{
					m_effect.PlayDefaultGuardOutEffect(work.ParamLink.SkillParamLink.id);
				}
			}
		});
		// One batch can hold many entries: each filter-50 entry plays its own break effect, but
		// entries of any other type together create a single reset effect.
		Hero.OnBuffDebuffDestroyed.Subscribe<List<AcBattleObjectBuffDebuff>>(works =>
		{
			bool isBreakOther = false;

			var len = works.Count;
			for (int i = 0; i < len; i++)
			{
				var work = works[i];
				if (work.ParamLink != null && work.ParamLink.SkillParamLink != null)
				{
					if (work.ParamLink.SkillParamLink.skill_filter_type == 50)
					{
						m_effect.PlayBreakGuardOutEffect(work.ParamLink.SkillParamLink.id);
					}
					else
					{
						isBreakOther = true;
					}
				}
			}
			if (isBreakOther)
			{
				// Attaches to the Character1_Reference child when found, else to the hero root
				// transform.
				var heroReference = m_hero.trans.FindDeepChild("Character1_Reference") ?? m_hero.trans;
				Singleton<AcBattleFactory>.Instance.CreateEffect("fx_reset_02", Vector3.zero, Quaternion.identity, Vector3.one, 1.0f, heroReference);
			}
		});
		// Freezing turns on the color change and a tracked effect under the key "freeze".
		Hero.OnFreezeStatusChanged.Subscribe<bool>(isFreeze =>
		{
			if (m_custom.HeroColorChange != null)
			{
				m_custom.HeroColorChange.SetFreezeEnabled(isFreeze);
			}

			if (isFreeze)
			{
				m_effect.CreateTrackableEffect("freeze", "fx_ig00_ice_coffin01", Vector3.zero, Quaternion.identity, Vector3.one, null, true, true);
			}
			else
			{
				// A break effect is spawned only if a tracked freeze effect was removed; the dead
				// variant is chosen when HP is at or below 0 or death is reserved.
				if (m_effect.RemoveTrackableEffect("freeze"))
				{
					if (Hero.Hp <= 0 || Hero.IsDeadReserve())
					{
						Singleton<AcBattleFactory>.Instance.CreateEffect("fx_ig00_ice_break01", Hero.trans.position, Hero.trans.rotation, Vector3.one);
					}
					else
					{
						Singleton<AcBattleFactory>.Instance.CreateEffect("fx_ig00_ice_break02", Hero.trans.position, Hero.trans.rotation, Vector3.one);
					}
				}
			}
		});
	}

	/// <summary>
	/// Calls Initialize with the hero id and costume number on each IHeroComponent attached to this
	/// GameObject.
	/// </summary>
	private void InitializeLateComponents()
	{
		ExecuteEvents.Execute<IHeroComponent>(gameObject, null, delegate (IHeroComponent target, BaseEventData args)
		{
			target.Initialize(HeroReal.HeroRealLink.HeroInfo.heroId, HeroReal.HeroRealLink.HeroInfo.costumeNo);
		});
	}

	/// <summary>
	/// Gives each group and player its own id range: group 2, player 3 gives 23,000,000, so the
	/// first GetSkillRangeObjectId returns 23,000,001. Ranges stay apart while PlayerIndex is below
	/// 10 and a player issues fewer than 1,000,000 ids.
	/// </summary>
	private void InitializeSkillSequenceNo()
	{
		int groupDigit = 10000000;
		int playerDigit = 1000000;
		m_skillSequenceNo = Hero.GroupId * groupDigit + PlayerIndex * playerDigit;
		m_skillRangeObjectId = m_skillSequenceNo;
	}

	/// <summary>
	/// Links player and control to each other, passes player info and total life to the hero, sets
	/// up effects for the hero's group, and then sizes the attack collider.
	/// </summary>
	public void SetBattlePlayer(AcBattlePlayer aBattlePlayer)
	{
		m_battlePlayer = aBattlePlayer;
		m_battlePlayer.LinkHeroControl(this);

		m_hero.SetPlayerInfo(aBattlePlayer.PlayerInfoLink);
		m_hero.SetBattleParam(aBattlePlayer.BattleHeroReal.TotalLife);

		m_effect.SetupInfo(this, (EGroupId)Hero.GroupId);

		var areaW = HeroReal.TotalAttackRangeRatio;
		var areaH = HeroReal.HeroRecordLink.at_area_search;

		// デフォルト数値を使いたかったので、最後にコライダーに対して必要な範囲を計算
		var forward = areaW * areaH;                //正面
		var center = forward * m_attackAreaOffsetRate;    //ずらし量
		var hBack = areaW * m_attackAreaOffsetRate;
		
		var abs = Mathf.Abs(areaH);
		// A height factor below 1 in magnitude shrinks the back part. With areaW 4 and areaH 0.5:
		// forward 2, hBack max(0, 2 - 2 × 0.5) = 1, final forward 1, center 1.
		if (abs < 1.0f)
		{
			hBack = Mathf.Max(0, hBack - (forward * (1.0f - abs)));
		}

		// Clamped at 0 so a back part longer than the front cannot give a negative length.
		forward = Mathf.Max(0, forward - hBack);

		m_colliderAttack.radius = Mathf.Abs(forward);

		m_targetUi.SetSearchRangeUISize(forward, center);

		m_attackAreaTrans.localPosition = new Vector3( 0, 0, center);
	}

	/// <summary>
	/// Runs after SetBattlePlayer because the special-skill and component steps read HeroReal.
	/// Guard effect setup comes before the subscriptions that use guardEffectSetting, and
	/// m_custom's lazy setup runs last.
	/// </summary>
	public void Initialize()
	{
		InitializeSpecialSkill();
		InitializeHeroAction();
		InitializeGuardEffectComponent();
		InitializeBuffDebuffSubscriptions();
		InitializeLateComponents();
		InitializeSkillSequenceNo();
		m_custom.LazyInitialize();
	}
}
