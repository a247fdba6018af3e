/*
 * Places a skill area in the battle world and runs it from placement to removal. Setup positions
 * it from the hero or a selected target, adds an AcBattleBuffDebuffArea and effects, builds attack
 * parameters by skill type, and registers the object with AcBattleController. Each frame, Update
 * moves it through a state machine: Prepare, Emitting, Fire, Ending, EndWait, then destruction.
 * The life type decides whether Emitting ends on a timer, fires on a timer, or fires when someone
 * enters the area. FixedUpdate eases the position toward coordinates received through
 * UpdatePositionByRemoteState. Update does nothing until Setup has linked a hero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using battle;

//------------------------------------------------------------------------
// Explanation  ：
/**
 *	スキル範囲表示クラス
*/
//------------------------------------------------------------------------

/// <summary>
/// スキル範囲表示クラス
/// </summary>
public class AcBattleSkillRange : AcBattleObject
{
    /// <summary>
    /// Update dispatches on this. Setup leaves the object in Emitting, or in Prepare when the
    /// prepare time is positive. Update has no branch for None or End, so nothing runs in those
    /// states.
    /// </summary>
    private enum EState
    {
        None,       //未使用
        Emitting,   //発動中
        Fire,       //発射
        Ending,     //消滅中
        EndWait,    //エフェクト待機中
		End,        //終了
        Prepare,    // スキル設置準備完了待ち
    }

    /// <summary>
    /// GetEffectType chooses when m_goEffect is created. Permanent and AttachPos create it in
    /// Setup, OnFire creates it in OnFire, and OnWork creates it in _updateEmitting once the area
    /// is entered. None means the skill has no effect file.
    /// </summary>
    private enum EEffectType
    {
        Unknown,
        None,
        Permanent,  //設置型・常時再生タイプ
        OnFire,     //再生開始(発動)型
        OnWork,     //効果開始型
        AttachPos,  //座標追従型
    }

    /// <summary>
    /// Decides how _updateEmitting leaves Emitting. Time goes to Ending when m_lifeTime runs out.
    /// TimerFire calls OnFire when m_lifeTime runs out. Approach fires on entry and ends on
    /// timeout. Permanent and Unknown never leave Emitting through the lifetime switch.
    /// </summary>
    private enum ELifeType
    {
        Unknown,
        Time,
        Approach,
		Permanent,
        TimerFire,
    }

    /// <summary>
    /// Taken from area_shape. Stand objects stay where they are placed and are registered with
    /// AcBattle3dRoot. All others, Unknown included, are parented under the hero in Setup.
    /// </summary>
    private enum EMoveType
    {
        Unknown,
        Stand,
        Owner,  //操作NPCに追従
    }

    #region フィールド
    /// <summary>
    /// Compared with a squared distance, so a remote position at least 5 units away (sqrt 25) is
    /// applied at once instead of being smoothed.
    /// </summary>
    private static readonly float WarpDistanceThresholdSquared = 25f;
    /// <summary>
    /// After 1 second of smoothing in UpdateLocalPosition, the object snaps to the remote position.
    /// </summary>
    private static readonly float WarpTimeThresold = 1f;
    /// <summary>
    /// Squared value, so smoothing stops within 0.1 units of the remote position.
    /// </summary>
    private static readonly float StopThresholdSquared = 0.01f;
    /// <summary>
    /// Smooth time passed to Vector3.SmoothDamp in UpdateLocalPosition.
    /// </summary>
    private static readonly float SmoothTime = 0.5f;

    private static string MARK_PREFAB_NAME = "fx_skill_set_mark";
    private static string PREPARE_PREFAB_NAME = "fx_skill_set_mark_starting";
    private static string REMOTE_SKILL_PRESAGE_PREFAB_NAME = "fx_skill_base_notice";

    /// <summary>
    /// Static, so every instance shares it. It is set again from the layer name in every Setup, and
    /// the trigger callbacks use it to pick out land area colliders.
    /// </summary>
    private static int LAYER_ID_LANDAREA;
    private AcBattleHeroControl		m_battleHeroControlLink;
    private AcSkillParamGrowth		m_skillParamGrowthLink;
    private AcSkillParamGrowth.Parameter m_SkillParam;
    private AcBattleBuffDebuffArea	m_area;
    private GameObject              m_goObj;
    private GameObject              m_goEffect;
    private GameObject              m_goMark;
    private GameObject              m_goPrepare;
    private Rigidbody               m_rigidbody;
    /// <summary>
    /// Holds the caller's parameter as it was passed to Setup. m_attackParam is the derived one
    /// that _updateFire sends through NotifyAttack, and only some skill types build it.
    /// </summary>
    private AttackParam             m_baseAttackParam;
    private AttackParam             m_attackParam;
    /// <summary>
    /// Set by NotifyRemoteFire. Only the TimerFire and Approach branches of _updateEmitting read
    /// it; there it calls OnFire.
    /// </summary>
    private bool                    m_bRemoteFire;
    private float                   m_elapsedTime;
    private float                   m_totalElapsedTime;
    /// <summary>
    /// totalElapsedTime of the last accepted remote sync. Syncs with an equal or older time are
    /// ignored.
    /// </summary>
    private float                   m_lastRemoteUpdatedTime;
    private float                   m_positionUpdateElapsedTime;
    private Vector3                 m_lastRemotePosition;
    private Vector3                 m_lastLocalPosition;
    private Vector3                 m_lastVelocity;
    /// <summary>
    /// True while FixedUpdate is still moving the object toward m_lastRemotePosition.
    /// </summary>
    private bool                    m_isRemotePositionDirty;
    private float                   m_lifeTime;
    private float                   m_damageDelay;
    private bool                    m_bChangeState;
	/// <summary>
	/// Frame countdown between turret target searches in _updateTurretTarget.
	/// </summary>
	private int						m_targetSearchFrame;
    private AcBattleSkillTurretControl m_turretCtrl;
    /// <summary>
    /// Static map shared by every instance. The shown code only clears it.
    /// </summary>
    private static Dictionary<int, int> m_mapObjIdCount = new Dictionary<int, int>();
    /// <summary>
    /// Starts as layer 0. Turret skill types set it to the Default layer. It serves as a raycast
    /// layer for target checks and, shifted into a mask, for spawn placement.
    /// </summary>
    private int LAYER_ID_BG = 0;
    private EState                  m_state;

    /// <summary>
    /// Starts true. Setup sets it false, and only the property sets it again.
    /// </summary>
    private bool m_isRecievedFirstSync = true;

    // 設置までの時間
    private float m_prepareTime;
    #endregion

    //--------------------------------------------------------------------
    // type        : method
    // explanation : オブジェクトIDを初期化します
    //--------------------------------------------------------------------
    public static void initializeObjId() {
		// Clears the shared static map, which affects all range objects at once.
		m_mapObjIdCount.Clear();
	}

    //--------------------------------------------------------------------
    // type        : property
    // explanation : 保持しているエリアオブジェクトを取得
    //--------------------------------------------------------------------
	public AcBattleBuffDebuffArea Area {
		get { return m_area; }
	}
	
	public float ExpandingAreaTimeSecondsTemp { get; set;}
    /// <summary>
    /// Counted down by _updatePrepare, so writing it during Prepare changes the remaining wait.
    /// </summary>
    public float PrepareTime {
        get { return m_prepareTime; }
        set { m_prepareTime = value; }
    }

	/// <summary>
	/// 使用者から引いた攻撃パラメータを取得
	/// </summary>
	public AttackParam BaseAttackParam
	{
		get { return m_baseAttackParam; }
	}
	
	public AcSkillParamGrowth SkillParam
	{
		get { return m_skillParamGrowthLink; }
	}

    public AcSkillParamGrowth.Parameter BaseSkillParamParameter{
        get { return m_SkillParam;}
    }

	public float LifeTime
	{
		get { return m_lifeTime; }
		set { m_lifeTime = value; }
	}

    public float ElapsedTime
    {
        get { return m_elapsedTime; }
        set { m_elapsedTime = value; }
    }
    public float TotalElapsedTime
    {
        get { return m_totalElapsedTime; }
        set { m_totalElapsedTime = value; }
    }

	public AcBattleHeroControl HeroControl {
		get { return m_battleHeroControlLink; }
	}

	public AcBattleObject TurretTarget
	{
		get
		{
			// Only turret skill types create a turret controller; every other type returns null
			// here.
			if (m_turretCtrl != null)
			{
				return m_turretCtrl.TargetObject;
			}
			return null;
		}
	}

    //--------------------------------------------------------------------
    // type        : method
    // explanation : 操作プレイヤーかを判定
    //--------------------------------------------------------------------
    public bool IsLocalPlayer() {
        // Returns false when no hero is linked, for example before Setup or after OnDestroy.
        if (m_battleHeroControlLink != null && m_battleHeroControlLink.IsLocalPlayer) {
           return true;
        }else {
           return false;
        }
    }

    public bool IsNeedSyncPos() {
		// Only world-placed (Stand) areas need position sync; the other move types are parented
		// under the hero in Setup.
		return GetMoveType() == EMoveType.Stand;
    }

    /// <summary>
    /// エリア表示処理が有効状態であるかを返す
    /// </summary>
    public bool IsEnable() {
        // Returns false when there is no area, before Setup or after a failed Setup.
        if (m_area == null) {
            return false;
        }
        return m_area.IsEnable;
    }

    /// <summary>
    /// エリア表示処理を有効にする
    /// </summary>
    public void SetEnable(bool aIsEnable) {
        if (m_area != null) {
            m_area.SetEnable(aIsEnable);
        }
    }

    #region AcBattleObject継承メソッド
    void Start() {
    }
    #endregion

    /// <summary>
    /// m_goObj is hidden in OnFire and destroyed in _destroy and in the turret branches of
    /// _updateEnding.
    /// </summary>
    public void SetEffectObject(string aPrefabName) {
        m_goObj = _createEffect(aPrefabName, this.transform, true);
    }

    public void SetDamageDelay(float aDelay) {
        m_damageDelay = aDelay;
    }

    public void SetRigidbody(Vector3 aVelocity, bool freezeRotation = false) {
        // Each call adds a new Rigidbody component. ForceMode.VelocityChange sets the velocity at
        // once regardless of mass, and interpolation smooths its rendered motion between physics
        // steps.
        m_rigidbody = this.gameObject.AddComponent<Rigidbody>();
        m_rigidbody.mass = 1f;
        m_rigidbody.drag = 0f;
        m_rigidbody.angularDrag = 0.05f;
        m_rigidbody.freezeRotation = freezeRotation;
        m_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

        Vector3 aFireVelodity = aVelocity;
        m_rigidbody.AddForce(aFireVelodity, ForceMode.VelocityChange);
    }

    // クライアントから発動要求送信時場合は初回同期を受けられるまで、非同期はfalseにしない。
    // また、フラグが立つまで通常処理は行わない。
    public bool IsRecievedFirstSync { 
        get { return m_isRecievedFirstSync; }
        set { m_isRecievedFirstSync = value; }
    }

    /// <summary>
    /// 設定
    /// </summary>
    public void Setup(AcBattleHeroControl aBattleHeroControl, ref AttackParam aAttackParam, AcSkillParamGrowth aSkillParamGrowth,
                       AcSkillParamGrowth.Parameter aSkillParam, int aObjId, float aPrepareTime = 3.0f, AcBattleObject selectedTarget = null) {
        // Runs before the null check, so even a Setup that fails refreshes the shared static layer
        // id.
        LAYER_ID_LANDAREA = LayerMask.NameToLayer("LandArea");

        // Destroy(this) removes only this component. It returns before registration, so the
        // controller never sees the object.
        if (aBattleHeroControl == null || aSkillParamGrowth == null) {
            Destroy(this);
            return;
        }

		// パラメータ保持
		m_battleHeroControlLink = aBattleHeroControl;
		m_skillParamGrowthLink	= aSkillParamGrowth;
        m_SkillParam            = aSkillParam;
		m_elapsedTime = 0f;
        m_totalElapsedTime = 0f;
        m_lastRemoteUpdatedTime = 0f;
        m_positionUpdateElapsedTime = 0f;
        m_isRemotePositionDirty = false;
		// Default state; the prepare check below can replace it with Prepare.
		m_state = EState.Emitting;
        // Cleared here; only the IsRecievedFirstSync setter raises it again.
        m_isRecievedFirstSync = false;
        m_damageDelay = 0f;
        m_bChangeState = false;
		m_targetSearchFrame = 0;
        m_prepareTime = aPrepareTime;
        ExpandingAreaTimeSecondsTemp = 0f;
		m_baseAttackParam = aAttackParam;
		int objId = aObjId;
		// The hero records the object id, and SetObjectInfo tags this object as a range object
		// with the hero's group and index. GroupId, used throughout, comes from this call.
		aBattleHeroControl.AddSkillRangeObjectId(aObjId);
		SetObjectInfo(TARGET_TYPE.RANGEOBJECT, objId, aBattleHeroControl.Hero.GroupId, aBattleHeroControl.Hero.Index);
        SetObjectGaugeParam(1);

        // 座標を設定
        transform.position = (selectedTarget != null) ? selectedTarget.trans.position : GetPosition(aBattleHeroControl);
        // The position above comes from the selected target when one is given, otherwise from
        // GetPosition, which depends on the skill type and move type. The rotation copies the
        // hero's.
        transform.rotation = aBattleHeroControl.transform.rotation;

        // BUFF/DEBUFFエリアを作成
        m_area = this.gameObject.AddComponent<AcBattleBuffDebuffArea>();
        // The area is set up and enabled at once; the Prepare branch below disables it again until
        // the countdown ends.
        m_area.Setup(aBattleHeroControl, aSkillParamGrowth, m_SkillParam);
        m_area.SetEnable(true);

		// エフェクトを作成
        if (GetEffectType() == EEffectType.Permanent) {
            // Parented with local placement, so the effect moves with this object.
            m_goEffect = _createEffect(_getEffectName(), this.transform, true);
        } else if (GetEffectType() == EEffectType.AttachPos) {
			// Created with no parent; the AcAttachPosition component, given this transform, keeps
			// the effect tied to the object.
			m_goEffect = _createEffect(_getEffectName(), null, false);
            var c = m_goEffect.AddComponent<AcAttachPosition>();
			c.AttachTransform = this.trans;
		}

        // Prepareが設定されていたらprepare状態に
        if (m_prepareTime > Mathf.Epsilon) {
            // A prepare time of 0 counts as none, because of the Epsilon check. The Setup default
            // of 3.0 gives a 3-second wait with the area disabled.
            m_state = EState.Prepare;
            m_area.SetDisable();
        }

        // Normally the own group. Skills with target 20 or 50 switch to the opposite group, and
        // ExecSkill receives that group below.
        int targetGroupId = GroupId;
		if(aSkillParamGrowth.SkillParamLink.target == 20 ||
			aSkillParamGrowth.SkillParamLink.target == 50) {
			targetGroupId = (int)AcBattleUtility.GetGroupIdInverse((EGroupId)GroupId);
		}

        const int SKILL_TYPE_IGNITION = 720;
        // Ignition gets lifetime 0; its life type is Permanent, so the lifetime is never checked.
        // For other types param1 is the lifetime in seconds, for example 10 before the set-time
        // scaling applied in the switch below.
        if (m_SkillParam.skillType == SKILL_TYPE_IGNITION) {
            m_lifeTime = 0f;
        }else {
            m_lifeTime = m_SkillParam.param1;
        }

        // Types 760, 770 and 780 with a positive lifetime get the notice effect, and IsNeedMark is
        // never consulted for them.
        if (m_SkillParam.skillType == 760 || m_SkillParam.skillType == 770 || m_SkillParam.skillType == 780) {
            if (m_lifeTime > 0f) {
                m_goPrepare = _createEffect(REMOTE_SKILL_PRESAGE_PREFAB_NAME, this.transform, true);
            }
        } else if (IsNeedMark()) {
			// With a prepare time, the prepare effect is shown and the mark stays hidden;
			// _updatePrepare turns the mark back on.
			m_goMark = _createEffect(MARK_PREFAB_NAME, this.transform, true);
            if (m_prepareTime > Mathf.Epsilon) {
                m_goPrepare = _createEffect(PREPARE_PREFAB_NAME, this.transform, true);
                m_goMark.SetActive(false);
            }
        }

		// 特殊処理
        const int SKILL_TYPE_HERO_TRIGGER_RANGE					 = 10080;
        const int SKILL_TYPE_RANGE_SHOOTING_TURRET               = 10090;
        const int SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE           = 10210;

		const int SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE	 = 350;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE	     = 360;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE	 = 370;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI		 = 390;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI		 = 400;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI	 = 410;
		const int SKILL_TYPE_RANGE_DAMAGE_HP_SINGLE			     = 380;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_SINGLE			 = 430;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_CONTINUING		 = 440;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_HOLD				 = 450;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_SINGLE		 = 460;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_CONTINUING	 = 470;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_HOLD		 = 480;
		const int SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_SINGLE	 = 490;
		const int SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_CONTINUING= 500;
		const int SKILL_TYPE_RANGE_BUFF_TARGET_TRANSPARENCY		 = 710;
		const int SKILL_TYPE_RANGE_DEBUFF_STATUS_SINGLE			 = 760;
        const int SKILL_TYPE_RANGE_DEBUFF_STATUS_CONTINUING      = 770;
        const int SKILL_TYPE_RANGE_DEBUFF_STATUS_HOLD            = 780;
        const int SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR        = 420;

        // Builds the per-type attack data. Trap and debuff types, the hero-trigger range and some
        // buff types store m_attackParam for _updateFire; the HP-damage and buff types run their
        // effect at once through ExecSkill.
        switch (m_SkillParam.skillType) {
        case SKILL_TYPE_HERO_TRIGGER_RANGE:
			{
	            battle.ATK_ATTR attr = battle.ATK_ATTR.SKILL;
				// The attack parameter is built now, with the current position as from_pos, and
				// used later when _updateFire calls NotifyAttack.
				m_attackParam = _createAttackParamBase(ref aAttackParam, attr);
				m_attackParam.AddParam(560);
                m_attackParam.SetSkillRecordId(aSkillParamGrowth.SkillParamLink.id);
			}
			break;

        case SKILL_TYPE_RANGE_SHOOTING_TURRET:
			{
                // Precondition: the created effect object carries AcBattleSkillTurretControl,
                // because the lines below use it without a null check.
                this.SetEffectObject("fx_fg00_special_01");
                m_turretCtrl = m_goObj.GetComponent<AcBattleSkillTurretControl>();
                m_turretCtrl.GroupId = (EGroupId)aBattleHeroControl.Hero.GroupId;
                // param3 is the attack interval and param2 multiplies the hero's total attack. For
                // example, TotalAttack 200 and param2 1.5 give basePower 300 before buff/debuff
                // scaling.
                m_turretCtrl.AttackInterval = m_SkillParam.param3;
                m_turretCtrl.PrepareFrame = 45f;

				battle.ATK_ATTR attr = battle.ATK_ATTR.SPECIAL;
                float basePower = aBattleHeroControl.HeroReal.TotalAttack * m_SkillParam.param2;
				AttackParam atkParam = _createAttackParam(aBattleHeroControl, ref aAttackParam, basePower, attr);
                
                m_turretCtrl.SetAttackParam(ref atkParam);

                // _updateTurretTarget uses this layer for raycast and target-search checks.
                LAYER_ID_BG = LayerMask.NameToLayer("Default");

                // Zero starting velocity and frozen rotation; gravity keeps Unity's default.
                SetRigidbody(Vector3.zero, true);

                this.gameObject.GetOrAddComponent<AcConveyableObject>();
			}
			break;

        case SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE:
			{
                this.SetEffectObject("fx_re00_special_01");
                m_turretCtrl = m_goObj.GetComponent<AcBattleSkillTurretControl>();
                m_turretCtrl.GroupId = (EGroupId)aBattleHeroControl.Hero.GroupId;
                m_turretCtrl.AttackInterval = m_SkillParam.param3;
                m_turretCtrl.PrepareFrame = 20f;
                battle.ATK_ATTR attr = battle.ATK_ATTR.SPECIAL;
                float basePower = aBattleHeroControl.HeroReal.TotalAttack * m_SkillParam.param2;
                // Same as the standing turret, except that the extra attack params come from the
                // skill parameters rather than from the caller's param list.
                AttackParam atkParam = _createAttackParamTurret(aBattleHeroControl, ref aSkillParamGrowth, ref aAttackParam, basePower, attr);

                m_turretCtrl.SetAttackParam(ref atkParam);

                LAYER_ID_BG = LayerMask.NameToLayer("Default");

                this.gameObject.GetOrAddComponent<AcConveyableObject>();
			}
			break;

		case SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI:
		case SKILL_TYPE_RANGE_DEBUFF_STATUS_SINGLE:
        case SKILL_TYPE_RANGE_DEBUFF_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_DEBUFF_STATUS_HOLD:
			{
                // 時間依存のエリアは効果終了タイミングの調整
                m_lifeTime *= this.GetSetTimeRatio(aBattleHeroControl.Hero);

				battle.ATK_ATTR attr = battle.ATK_ATTR.DAMAGE_SKILL;
                float basePower = aBattleHeroControl.HeroReal.TotalAttack * m_SkillParam.param2;
				// Stored for _updateFire, which delivers it when the trap fires.
				m_attackParam = _createAttackParam(aBattleHeroControl, ref aAttackParam, basePower, attr);
			}
			break;

		case SKILL_TYPE_RANGE_DAMAGE_HP_SINGLE:
			{
                // 時間依存のエリアは効果終了タイミングの調整
                m_lifeTime *= this.GetSetTimeRatio(aBattleHeroControl.Hero);

				// Applied at setup rather than on fire. The attribute is overwritten entirely, not
				// combined with the base attribute, and power is copied unscaled from the caller.
				AttackParam atkParam = _createAttackParamBase(ref aAttackParam, battle.ATK_ATTR.NONE);
				atkParam.attr = battle.ATK_ATTR.SKILL | battle.ATK_ATTR.DAMAGE_HP_PER | battle.ATK_ATTR.DOT;
				atkParam.power = aAttackParam.power;
				atkParam.AddParam(0, m_SkillParam.param2);
				atkParam.SetSkillRecordId(aAttackParam.GetSkillRecordId());
                AcBattleBuffDebuffManager.ExecSkill(aBattleHeroControl, aSkillParamGrowth, targetGroupId, m_area, ref atkParam, false);
			}
			break;

		case SKILL_TYPE_RANGE_BUFF_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_BUFF_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_BUFF_STATUS_HOLD:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_HOLD:
		case SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_CONTINUING:
        case SKILL_TYPE_RANGE_BUFF_TARGET_TRANSPARENCY:
        case SKILL_TYPE_IGNITION: {
                // 時間依存のエリアは効果終了タイミングの調整
                m_lifeTime *= this.GetSetTimeRatio(aBattleHeroControl.Hero);

                //設定位置固定のスキルエリアかどうか
                bool isAreaFixedSkill = GetMoveType() == EMoveType.Owner && aSkillParamGrowth.SkillParamLink.id != 6140; // 突然の洗脳(対象=敵単体)は使用者に追尾してしまう暫定対応。

				// 通常BUFF/DEBUFF
				AttackParam atkParam = new AttackParam();
				// A fresh parameter carrying only the card id from the caller.
				atkParam.card_id = aAttackParam.card_id;
                AcBattleBuffDebuffManager.ExecSkill(aBattleHeroControl, aSkillParamGrowth, targetGroupId, m_area, ref atkParam, isAreaFixedSkill);
			}
			break;

        case SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR:
			{
                // 時間依存のエリアは効果終了タイミングの調整
                m_lifeTime *= this.GetSetTimeRatio(aBattleHeroControl.Hero);

                // Zero velocity, frozen rotation and no gravity, so the body moves only through
                // physics contact or MovePosition.
                SetRigidbody(Vector3.zero);
                m_rigidbody.freezeRotation = true;
                m_rigidbody.useGravity = false;
			}
			break;
		}

        // Stand objects are registered with the 3D root and stay in world space. Every other move
        // type is parented to the hero, so it moves with the hero.
        if (this.GetMoveType() == EMoveType.Stand) {
            AcBattle3dRoot.Regist(this.transform, true);
        }else {
            if (m_SkillParam.skillType == SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE) {
                // そのまま hero にくっつけてしまうと、ClickableBasePartsが衝突対象になってしまうため
                // 一旦 hero の子にして、その井hero に x_effect_hero_attach_child にコンポーネントが設置されている object をくっつける
                GameObject heroSkillContainer = new GameObject("HeroSkillContainer");
                heroSkillContainer.AddComponent<AcDestroyAllChildDead>();
                heroSkillContainer.transform.SetParent(aBattleHeroControl.transform);
                gameObject.transform.SetParent(heroSkillContainer.transform);
            } else {
                gameObject.transform.SetParent(aBattleHeroControl.transform);
            }
        }

        // Runs last, so record-specific changes apply on top of the skill-type setup and can
        // modify m_attackParam.
        PostProcessBySkillRecordId();

        // Starts the sync baselines at the placed position, so the first UpdateLocalPosition has
        // no stale offset.
        m_lastRemotePosition = trans.position;
        m_lastLocalPosition = trans.position;
        m_lastVelocity = Vector3.zero;

        // Registered with the controller here; _updateEnding and _destroy remove it again.
        AcBattleController.AddSkillRangeObject(this);
	}

    void PostProcessBySkillRecordId() {
        // スキルレコードIDかスキルアクションIDでも良いと思うが、
        // エフェクトリンク用のスキルもあるようなので、
        // スキルレコードIDでやってみる。
        int recordId = m_skillParamGrowthLink.SkillParamLink.id;
        switch (recordId) {
            case 6030: // ソードパイル(扇形)
            case 7030: // ソードパイル(扇形)道中
                {
                    SetEffectObject("fx_cg00_passive_03"); //３秒で消滅
                    // Launch velocity is the hero's speed plus the conveyor speed with y forced to
                    // 7, so the object is thrown upward. The damage delay of 20/30 s (about 0.67
                    // s) is counted down in _updateFire.
                    Vector3 velocity = HeroControl.Hero.Speed + HeroControl.PreBeltConveyorSpeed;
                    velocity.y = 7f;
                    SetRigidbody(velocity);
                    SetDamageDelay(20f/30f);
                    this.gameObject.GetOrAddComponent<AcConveyableObject>();

                    // Only record 7030 adds the HERO_ACTION attribute to the stored attack.
                    if (m_skillParamGrowthLink.SkillParamLink.id == 7030) {
                        // 道中限定
                        m_attackParam.attr |= battle.ATK_ATTR.HERO_ACTION;
                    }
                }
                break;
        }
    }

	//--------------------------------------------------------------------
	/// <summary>
	/// 発動を要求する
	/// </summary>
	public void OnFire()
	{
        // Switches the area to its damage range and enters Fire, so _updateEmitting stops calling
        // this. The object is hidden, the body is stopped with gravity off so it stays where it
        // fired, and the OnFire effect and sound start. Callers are the TimerFire and Approach
        // branches, each for local and remote triggers.
        m_area.SetDamageRange();
        m_state = EState.Fire;
        if (m_goObj != null) {
            m_goObj.SetActive(false);
        }
        if (m_rigidbody != null) {
            m_rigidbody.velocity = Vector3.zero;
            m_rigidbody.angularVelocity = Vector3.zero;
            m_rigidbody.useGravity = false;
        }
        if (GetEffectType() == EEffectType.OnFire) {
            m_goEffect = _createEffect(_getEffectName(), this.transform, true);
        }
        // Record 6030 plays no trigger sound here.
        if(m_skillParamGrowthLink.SkillParamLink.id != 6030) { // ソードパイル(扇形)
            PlayTriggeredSe();
        }
	}

    //--------------------------------------------------------------------
    /// <summary>
    /// リモート側へのFire処理
    /// </summary>
    public void NotifyRemoteFire()
    {
        // Only sets the flag. It takes effect only for TimerFire and Approach life types, on the
        // next Emitting update.
        m_bRemoteFire = true;
    }

    public int GetSkillType() {
        return m_SkillParam.skillType;
    }

    /// <summary>
    /// Maps the skill type to how Emitting ends. Any type not listed returns Unknown, and Emitting
    /// then never ends on time.
    /// </summary>
    private ELifeType GetLifeType() {
        const int SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE	 = 350;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE	     = 360;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE	 = 370;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI		 = 390;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI		 = 400;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI	 = 410;
		const int SKILL_TYPE_RANGE_DAMAGE_HP_SINGLE			     = 380;
		const int SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR		 = 420;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_SINGLE			 = 430;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_CONTINUING		 = 440;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_HOLD				 = 450;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_SINGLE		 = 460;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_CONTINUING	 = 470;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_HOLD		 = 480;
		const int SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_SINGLE	 = 490;
		const int SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_CONTINUING= 500;
		const int SKILL_TYPE_RANGE_BUFF_TARGET_TRANSPARENCY		 = 710;
		const int SKILL_TYPE_IGNITION						     = 720;
		const int SKILL_TYPE_RANGE_DEBUFF_STATUS_SINGLE			 = 760;
        const int SKILL_TYPE_RANGE_DEBUFF_STATUS_CONTINUING      = 770;
        const int SKILL_TYPE_RANGE_DEBUFF_STATUS_HOLD            = 780;
        const int SKILL_TYPE_HERO_TRIGGER_RANGE                  = 10080;
        const int SKILL_TYPE_SHOOTING_TURRET                     = 10090;
        const int SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE           = 10210;

		switch(m_SkillParam.skillType)
		{
		case SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE:
			// 接近型トラップ
			return ELifeType.Approach;

        case SKILL_TYPE_SHOOTING_TURRET:
        case SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE:
			// 時間経過型
            return ELifeType.Time;

        case SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI:
        case SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI:
        case SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI:
        case SKILL_TYPE_RANGE_DEBUFF_STATUS_SINGLE:
        case SKILL_TYPE_RANGE_DEBUFF_STATUS_CONTINUING:
        case SKILL_TYPE_RANGE_DEBUFF_STATUS_HOLD:
        case SKILL_TYPE_HERO_TRIGGER_RANGE:
            // 時間経過でFireする
            return ELifeType.TimerFire;

		case SKILL_TYPE_RANGE_DAMAGE_HP_SINGLE:
		case SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR:
		case SKILL_TYPE_RANGE_BUFF_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_BUFF_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_BUFF_STATUS_HOLD:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_HOLD:
		case SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_BUFF_TARGET_TRANSPARENCY:
			// param1 decides: for example 8 gives a timed area, while 0 gives a Permanent area
			// that only ends through other paths.
			if(m_SkillParam.param1 > float.Epsilon)
			{
				// 時間依存
				return ELifeType.Time;
			}
			else
			{
				// 永続
				return ELifeType.Permanent;
			}

		case SKILL_TYPE_IGNITION:
			// 永続
			return ELifeType.Permanent;

		default:
			break;
		}

		return ELifeType.Unknown;
	}
	
	private EMoveType GetMoveType()
	{
		// Shapes 100 to 150 are placed in the world (Stand), shapes 10 to 30 follow the hero
		// (Owner), and any other shape gives Unknown.
		switch(m_skillParamGrowthLink.SkillParamLink.area_shape)
		{
			//作動地点依存
			case 100: //円
			case 110: //長方形
			case 120: //ひし形
			case 130: //階段
			case 140: //文字式
			case 150: //ファイアーウォール
				return EMoveType.Stand;
			//操作NPC依存
			case 10: //円
			case 20: //長方形
			case 30: //ひし形
				return EMoveType.Owner;
			default:
				break;
		}
		
		return EMoveType.Unknown;
	}
	
	private EEffectType GetEffectType()
	{
		// An empty effect file returns None before the type checks. Below that, the first matching
		// switch wins, so 10080 is always AttachPos.
		if(string.IsNullOrEmpty(m_skillParamGrowthLink.SkillParamLink.file))
		{
			return EEffectType.None;
		}

        const int SKILL_TYPE_SKILL_FOLLOW_OWNER      = 10080;
        const int SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE = 350;
        const int SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE = 360;
        const int SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE = 370;
        const int SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI = 390;
        const int SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI = 400;
        const int SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI = 410;
        const int SKILL_TYPE_RANGE_BUFF_STATUS_SINGLE = 430;
        const int SKILL_TYPE_RANGE_BUFF_STATUS_CONTINUING = 440;
        const int SKILL_TYPE_RANGE_BUFF_STATUS_HOLD = 450;
        const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_SINGLE = 460;
        const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_CONTINUING = 470;
        const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_HOLD = 480;
        const int SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_SINGLE = 490;
        const int SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_CONTINUING = 500;
        const int SKILL_TYPE_RANGE_BUFF_TARGET_TRANSPARENCY = 710;
        const int SKILL_TYPE_IGNITION = 720;
        const int SKILL_TYPE_RANGE_DEBUFF_STATUS_SINGLE = 760;
        const int SKILL_TYPE_RANGE_DEBUFF_STATUS_CONTINUING = 770;
        const int SKILL_TYPE_RANGE_DEBUFF_STATUS_HOLD = 780;
        const int SKILL_TYPE_RANGE_DAMAGE_HP_SINGLE = 380;
        const int SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR = 420;
        const int SKILL_TYPE_SHOOTING_TURRET             = 10090;
        const int SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE   = 10210;

        // 座標追従型エフェクト
        switch (GetSkillType()) {
            case SKILL_TYPE_SKILL_FOLLOW_OWNER:
                return EEffectType.AttachPos;
        }

        // 発動時型エフェクト
        switch (GetSkillType()) {
            case SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE:
            case SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE:
            case SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE:
            case SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI:
            case SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI:
            case SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI:
            case SKILL_TYPE_RANGE_DEBUFF_STATUS_SINGLE:
            case SKILL_TYPE_RANGE_DEBUFF_STATUS_CONTINUING:
            case SKILL_TYPE_RANGE_DEBUFF_STATUS_HOLD:
                return EEffectType.OnFire;
        }

		// 常時稼動型エフェクト
		switch(GetSkillType())
		{
            case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_CONTINUING:
            case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_HOLD:
            case SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_SINGLE:
            case SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_CONTINUING:
            case SKILL_TYPE_RANGE_BUFF_TARGET_TRANSPARENCY:
            case SKILL_TYPE_IGNITION:
				return EEffectType.Permanent;
		}

		// 効果開始型エフェクト
		switch(GetSkillType())
		{
            case SKILL_TYPE_RANGE_DAMAGE_HP_SINGLE:
            case SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR:
            case SKILL_TYPE_RANGE_BUFF_STATUS_SINGLE:
            case SKILL_TYPE_RANGE_BUFF_STATUS_CONTINUING:
            case SKILL_TYPE_RANGE_BUFF_STATUS_HOLD:
            case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_SINGLE:
				return EEffectType.OnWork;
		}

        // 設置型・常時再生タイプ
        switch (GetSkillType()) {
            case SKILL_TYPE_SHOOTING_TURRET:
            case SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE:
                return EEffectType.Permanent;
        }

		return EEffectType.Unknown;
	}

    /// <summary>
    /// マーク用エフェクトを出すかを判定
    /// </summary>
    private bool IsNeedMark() {
        //自チームじゃないならだめ
        if (GroupId != AcBattleController.GetLocalPlayerGroupId()) {
            return false;
        }
        // Needs all three conditions: own team, a Stand move type and a marked skill type.
        return GetMoveType() == EMoveType.Stand && _isNeedMark();
    }

	private bool _isNeedMark() {
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE	 = 350;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE	     = 360;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE	 = 370;
		const int SKILL_TYPE_RANGE_DAMAGE_HP_SINGLE			     = 380;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI		 = 390;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI		 = 400;
		const int SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI	 = 410;
		const int SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR		 = 420;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_SINGLE			 = 430;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_CONTINUING		 = 440;
		const int SKILL_TYPE_RANGE_BUFF_STATUS_HOLD				 = 450;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_SINGLE		 = 460;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_CONTINUING	 = 470;
		const int SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_HOLD		 = 480;
		const int SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_SINGLE	 = 490;
		const int SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_CONTINUING= 500;
		const int SKILL_TYPE_RANGE_BUFF_TARGET_TRANSPARENCY		 = 710;

        // These ids return false before the type check, whatever their skill type.
        if(m_skillParamGrowthLink.SkillParamLink.id == 6030 || // ソードパイル(扇形)
           m_skillParamGrowthLink.SkillParamLink.id == 7030 || // ソードパイル(扇形)道中
            m_skillParamGrowthLink.SkillParamLink.id == 10090 ||
            m_skillParamGrowthLink.SkillParamLink.id == 10210) {
            return false;                         
        }

		// Types 760 to 780, Ignition and the turret types are not listed, so they get no mark
		// through this method.
		switch(GetSkillType())
		{
		case SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE:
		case SKILL_TYPE_RANGE_DAMAGE_HP_SINGLE:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI:
		case SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI:
		case SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR:
		case SKILL_TYPE_RANGE_BUFF_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_BUFF_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_BUFF_STATUS_HOLD:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_BUFF_MULTI_STATUS_HOLD:
		case SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_SINGLE:
		case SKILL_TYPE_RANGE_DEBUFF_MULTI_STATUS_CONTINUING:
		case SKILL_TYPE_RANGE_BUFF_TARGET_TRANSPARENCY:
			return true;
		default:
			break;
		}

		return false;
	}

	/// <summary>
	/// 攻撃パラメータを作成
	/// </summary>
	private AttackParam _createAttackParam(AcBattleHeroControl aHero, ref AttackParam aBaseParam, float aBasePower, battle.ATK_ATTR aAttr)
	{
		// Copies the base, then sets power to the base power scaled by the hero's attack buffs for
		// this attribute, truncated to int (300 scaled by 1.1 gives 330). Finally it appends the
		// caller's params.
		AttackParam atkParam = _createAttackParamBase(ref aBaseParam, aAttr);
		atkParam.power = (int)AcBattleUtility.CalcBuffDebuffParam(aBasePower, aHero.Hero.GetBuffDebuffList(),
			EBuffDebuffPotencyType.Attack | EBuffDebuffPotencyType.AttrAttack, (int)atkParam.attr);
		atkParam.param.AddRange(aBaseParam.param);
		return atkParam;
	}

    /// <summary>
    /// 攻撃パラメータを作成(砲台のみ発動者に依存しない)
    /// </summary>
    private AttackParam _createAttackParamTurret(AcBattleHeroControl aHero, ref AcSkillParamGrowth aParamGrowth, ref AttackParam aBaseParam, float aBasePower, battle.ATK_ATTR aAttr) {
        // Two trigger entries, indexes 1 and 2 with rate 1, feed CreateAttackParamFromSkillParam.
        // Only the params of that result are used; power still comes from the hero's buffs below.
        List<HeroSkillTrig> elmList = new List<HeroSkillTrig>();
        elmList.Add(new HeroSkillTrig { index = 1, atk_rate = 1f, atk_attr = 0 });
        elmList.Add(new HeroSkillTrig { index = 2, atk_rate = 1f, atk_attr = 0 });
        AttackParam skillAttackParam = AcBattleUtility.CreateAttackParamFromSkillParam(aHero, aParamGrowth, 0, elmList);
        AttackParam atkParam = _createAttackParamBase(ref aBaseParam, aAttr);
        atkParam.power = (int)AcBattleUtility.CalcBuffDebuffParam(aBasePower, aHero.Hero.GetBuffDebuffList(),
            EBuffDebuffPotencyType.Attack | EBuffDebuffPotencyType.AttrAttack, (int)atkParam.attr);
        atkParam.param.AddRange(skillAttackParam.param);
        return atkParam;
    }

	/// <summary>
	/// 攻撃パラメータ基底を作成
	/// </summary>
	private AttackParam _createAttackParamBase(ref AttackParam aBaseParam, battle.ATK_ATTR aAttr)
	{
		// from_pos reads the current position when this is called, so Setup sets the position
		// before building any attack parameter. Power starts at 0 and params start empty; callers
		// fill them in.
		AttackParam atkParam = new AttackParam();
		atkParam.owner			= aBaseParam.owner;
		atkParam.sender			= aBaseParam.sender;
		atkParam.attr_ratio		= aBaseParam.attr_ratio;
		atkParam.attr			= aBaseParam.attr | aAttr;
		atkParam.power			= 0;
		atkParam.ClearParam();
		atkParam.card_id		= aBaseParam.card_id;
        atkParam.from_pos       = this.trans.position;
		return atkParam;
	}

	/// <summary>
	/// エフェクト名を取得
	/// </summary>
	private string _getEffectName()
	{
        // A file starting with "fx_" is used as is; otherwise it is wrapped, so "abc" becomes
        // "fx_skill_abc_01". With a linked hero, GetSkillEffectName then adjusts the name using
        // the hero.
        string basename = m_skillParamGrowthLink.SkillParamLink.file;
        if(!basename.StartsWith("fx_"))
        {
            basename = "fx_skill_" + m_skillParamGrowthLink.SkillParamLink.file + "_01";
        }
		if(m_battleHeroControlLink == null)
		{
            return basename;
		}

        return AcBattleUtility.GetSkillEffectName(basename, m_skillParamGrowthLink.SkillParamLink, m_battleHeroControlLink);
	}

	/// <summary>
	/// エフェクトを作る
	/// </summary>
	private GameObject _createEffect(string aPrefabName, Transform aParent, bool aIsLocal = false)
	{
        // Returns null for an empty name, so the effect fields may stay null; later uses check for
        // null or go through Destroy.
        if (string.IsNullOrEmpty(aPrefabName)) {
            return null;
        }

		var effect = Singleton<AcBattleFactory>.Instance.CreateEffect(aPrefabName, Vector3.zero, Quaternion.identity, Vector3.one, 1f, aParent, aIsLocal);
        // Team colour is set through ExecuteEvents on the effect's handler components, and only
        // for Blue and Red; other groups are left as created.
        switch (GroupId) {
            case (int)EGroupId.Blue:
                ExecuteEvents.Execute<ITeamColorEffectHandler>(effect, null, (target, _) => target.SetTeamColor(EGroupId.Blue));
                break;
            case (int)EGroupId.Red:
                ExecuteEvents.Execute<ITeamColorEffectHandler>(effect, null, (target, _) => target.SetTeamColor(EGroupId.Red));
                break;
        }
		return effect;
	}

    /// <summary>
    /// 座標を取得する
    /// </summary>
    private Vector3 _getPosition(Vector3 aBasePos, Vector3 aOffsetDir, float aOffsetDist)
    {
        var pos = aBasePos;
        var dist = aOffsetDist;

        RaycastHit hit;
        // Casts along the offset direction with 0.5 extra reach. A hit moves the point to the hit
        // distance, so a wall 0.4 ahead places the area at 0.4; with no hit it goes the full
        // offset.
        if (Physics.Raycast(aBasePos, aOffsetDir, out hit, aOffsetDist + 0.5f)) {
            dist = hit.distance;
        }

        pos += aOffsetDir * dist;

        return pos;
    }

    /// <summary>
    /// 座標を取得する
    /// </summary>
    private Vector3 GetPosition(AcBattleHeroControl aOwner)
    {
        // The turret spawns through the hero's spawn helper, using the current LAYER_ID_BG as its
        // mask. The moving turret sits one hero height above the hero's position.
        if (GetSkillType() == 10090) { // 砲台
            return aOwner.transform.GetObjectSpawnPositionForHero(Vector3.right, aOwner.Hero.Height * 0.5f, 0.5f, 1 << LAYER_ID_BG);
        } else if (GetSkillType() == 10210) { // フォートレスタレット
            return aOwner.transform.position + new Vector3(0f, aOwner.Hero.Height, 0f);
        }

        if (m_skillParamGrowthLink != null && m_skillParamGrowthLink.SkillParamLink != null &&
            m_skillParamGrowthLink.SkillParamLink.id == 7030) { // ソードパイル(扇形)道中
            return aOwner.transform.position;
        }

        // Stand areas go 0.7 ahead of the hero, but stop short at any obstacle. Other move types
        // use the hero's position, since Setup parents them to the hero.
        if (GetMoveType() == EMoveType.Stand) {
            return _getPosition(aOwner.transform.position, aOwner.transform.forward, 0.7f);
        } else {
            return aOwner.transform.position;
        }
    }

	//--------------------------------------------------------------------
	/// <summary>
	/// 破棄されるときに呼ばれる
	/// </summary>
	protected void OnDestroy()
	{
        // Clearing the hero link makes any remaining Update return at once. The area component's
        // game object and the effect objects are destroyed with it.
        m_battleHeroControlLink = null;
        m_skillParamGrowthLink = null;
        if (m_area != null) {
            Destroy(m_area.gameObject);
        }
        Destroy(m_goEffect);
        Destroy(m_goMark);
        Destroy(m_goPrepare);
	}
	
    //--------------------------------------------------------------------
    // type        : method
    // explanation : AcBattleObject
    //--------------------------------------------------------------------
	private void Update()
	{
		// A null link means Setup never completed or OnDestroy has run.
		if(m_battleHeroControlLink == null)
		{
			// 削除待ち
			return;
		}

		switch(m_state)
		{
			case EState.Emitting:
				//発動中
				_updateEmitting();
				break;
			case EState.Fire:
				//消えるところまで
				_updateFire();
				break;
			case EState.Ending:
				//消えるところまで
				_updateEnding();
				break;
			case EState.EndWait:
				_updateEndWait();
				break;
            case EState.Prepare:
                _updatePrepare();
                break;
		}

        // Accumulated after the state step in every state, Prepare included, using game time.
        m_totalElapsedTime += AcGameTimer.Game.deltaTime;
	}

    void FixedUpdate() {
        // Preparing中にTriggerEnterに入った場合の初動の判定とか
        // TriggerEnter繰り返し判定ではScript的にはまずい(?)のでFixedUpdateでやっておく

        if (m_area != null) {
            // Clears the area's record of entered heroes every physics step, so entry checks see
            // only the current step.
            m_area.ClearEnterdHero();
        }

        // A sleeping body would stop trigger contacts, so the rigidbody is kept awake.
        if (m_rigidbody != null && m_rigidbody.IsSleeping()) {
            m_rigidbody.WakeUp();
        }

        UpdateLocalPosition();
    }

    void _updatePrepare() {
        // With the default 3.0, the area switches on after about 3 seconds of game time, and the
        // mark appears at that moment.
        m_prepareTime -= AcGameTimer.Game.deltaTime;
        if (m_prepareTime <= 0f) {
            m_state = EState.Emitting;
            if (m_goMark != null)
            {
                m_goMark.SetActive(true);
            }
            m_area.SetEnable(true);
        }
    }

	/// <summary>
	/// Order per frame: skill-type work first, then the lifetime check, then the OnWork effect.
	/// Returning early from the first part skips the rest.
	/// </summary>
	private void _updateEmitting()
	{
        const int SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR = 420;
        const int SKILL_TYPE_HERO_TRIGGER_RANGE           = 10080;
        const int SKILL_TYPE_SHOOTING_TURRET              = 10090;
        const int SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE    = 10210;

        switch (GetSkillType()) { 
            case SKILL_TYPE_MOVE_DIRECTION_BELT_CONVEYOR:
                {
                    // This break leaves only the skill-type switch; the lifetime handling below
                    // still runs.
                    if(m_goEffect != null && 
                       m_battleHeroControlLink != null && 
                       !m_battleHeroControlLink.BattlePlayer.CanAddSkillGauge()) {

                        // エフェクト再生中はゲージが満たされないので何もしない
                        break;
                    }

                    float addGaugeRatio = 0f;
                    bool isAnyLandAreas = false;
                    bool isAnyGroupIndependentRangeOverlapped = false;

                    // Looks at every land the conveyor currently overlaps.
                    var enteredRanges = AcBattleController.GetEnteredBattleObjectArea(this);
                    if(!LcUtility.IsNullOrEmpty(enteredRanges)) {
                        var masterBeltConveyorOnLand = AcMasterDataAll.GetById("BATTLE_ADD_SKILLGAUGE_RATIO");
                            for(int i = 0; i < enteredRanges.Count; ++i) {
                                var stageLand = enteredRanges[i];
                                if(stageLand.GroupId == 1 || stageLand.GroupId == 2) {
                                    isAnyGroupIndependentRangeOverlapped = true;
                                }

                                // Uses the highest ratio among lands that accept gauge for this
                                // group and do not contain the hero: param2 for max-size lands,
                                // param1 otherwise. For 0.5 and 1.0 it picks 1.0. A land that
                                // contains the hero still counts as a land but adds no ratio, so
                                // the gauge call can get a ratio of 0.
                                if(stageLand.CanAddSkillGauge(GroupId)) {
                                    if(m_battleHeroControlLink != null && !stageLand.IsIn(m_battleHeroControlLink.Hero)) {
                                        float thisLandRatio = stageLand.IsMaxAreaSize() ? masterBeltConveyorOnLand.param2 : masterBeltConveyorOnLand.param1;
                                        addGaugeRatio = Mathf.Max(addGaugeRatio, thisLandRatio);
                                    }
                                    isAnyLandAreas = true;
                                }
                            }
                    }

                    // Created once, on the first overlap with a land in group 1 or 2. The mark
                    // then plays out.
                    if(isAnyGroupIndependentRangeOverlapped && m_goEffect == null) {
                        m_goEffect = _createEffect(_getEffectName(), this.transform, true);
                        if (m_goMark != null)
                        {
                            PlayOutEffect(m_goMark);
                        }
                    }

                    if(isAnyLandAreas && 
                       m_battleHeroControlLink != null && 
                       m_battleHeroControlLink.BattlePlayer.CanAddSkillGauge()) {
                        // 速度から加算値を出すほどの精度はいらないため
                        float fixedDeltaTime = AcGameTimer.Game.deltaTime;
                        m_battleHeroControlLink.BattlePlayer.AddSkillGauge(fixedDeltaTime, addGaugeRatio);
                    }
                }
                break;
        case SKILL_TYPE_HERO_TRIGGER_RANGE: 
            // Game end removes the object immediately, with no fire.
            if (AcBattleController.IsGameEnded) {
                // ゲーム終了後
                _destroy();
                return;
            }else {
                AcBattleHero owner = m_attackParam.sender as AcBattleHero;
                // The sender must still be a living hero; otherwise the area is removed.
                if (owner == null || owner.IsDeading() || owner.IsDeadWaiting()) {
                    _destroy();
                    return;
                }
                // 攻撃モーション再生後終わる
                if (!m_bChangeState && m_elapsedTime >= m_SkillParam.param2) {
                    if (m_battleHeroControlLink != null) {
                        if (!m_battleHeroControlLink.Hero.IsSkillAttacking()) {
                            m_battleHeroControlLink.Hero.trg_sp_skill_end();
                        }
                    }
                    m_bChangeState = true;
                }
            }
            break;
        case SKILL_TYPE_HERO_TRIGGER_MOVING_RANGE:
            if (AcBattleController.IsGameEnded) {
                // ゲーム終了後
                _destroy();
                return;
            }else {
                // For the moving turret, the owner is the linked hero rather than the attack
                // sender.
                AcBattleHero owner = (m_battleHeroControlLink != null) ? m_battleHeroControlLink.Hero : null;
                if (owner == null ||owner.IsDeading() || owner.IsDeadWaiting()) {
                    _destroy();
                    return;
                }
                _updateTurretTarget();
            }
            break;
        case SKILL_TYPE_SHOOTING_TURRET:
            // The standing turret has no owner or game-end checks; it ends only through its
            // lifetime.
            _updateTurretTarget();
            break;
        }

        ELifeType lifeType = GetLifeType();


        switch (lifeType) {
        case ELifeType.Time:
            {
                // 時間動作型
                m_elapsedTime += AcGameTimer.Game.deltaTime;
                // A lifetime of 0 ends the area on its first Emitting frame.
                if (m_elapsedTime >= m_lifeTime) {
                    m_state = EState.Ending;
                }
            }
            break;

        case ELifeType.TimerFire:
            {
                m_elapsedTime += AcGameTimer.Game.deltaTime;
                // Only the local player's object with a nonzero Id sends the fire to the network.
                // Remote copies fire when m_bRemoteFire is set.
                if (m_elapsedTime >= m_lifeTime) {
                    // 自動発動時間きれ
                    this.OnFire();
                    if (m_battleHeroControlLink != null && m_battleHeroControlLink.IsLocalPlayer && Id != 0) {
                        AcNetworkController.SendActionSkillRangeExec(Id, 0);
                    }
                }else if (m_bRemoteFire) {
                    // リモートFire処理
                    this.OnFire();
                }
            }
            break;

        case ELifeType.Approach:
            {
                // 接近動作型
                m_elapsedTime += AcGameTimer.Game.deltaTime;
                // The entry check still runs on the timeout frame. An entry then calls OnFire,
                // which overwrites Ending with Fire.
                if (m_elapsedTime >= m_lifeTime) {
                    // 時間切れ
                    m_state = EState.Ending;
                }
                if (m_area.IsEntered(GroupId, true) == true) {
                    // 発動条件あり
                    // 発射
                    this.OnFire();
                    // Unlike TimerFire, this sends whenever Id is nonzero, without checking for
                    // the local player.
                    if (Id != 0) {
                        AcNetworkController.SendActionSkillRangeExec(Id, 0);
                    }
                }else if (m_bRemoteFire) {
                    // リモートFire受け取った
                    this.OnFire();
                }
            }
            break;
        }

		EEffectType effectType = GetEffectType();
		switch(effectType)
		{
			// Created once: the effect is skipped while one exists. Only skills with target 20 or
			// 50 create it, and only when the area reports an entry for the own group.
			case EEffectType.OnWork:
				// 効果型エフェクト
				if(m_goEffect != null)
				{
					break;
				}
				if(m_area == null)
				{
					break;
				}
				{
                    // 自プレイヤー用の場合は、入っているかどうかで決定する
					if(m_skillParamGrowthLink.SkillParamLink.target != 20 &&
						m_skillParamGrowthLink.SkillParamLink.target != 50) {
                        break;
					}

					if(m_area.IsEntered(GroupId, false))
					{
						// エフェクト再生
						m_goEffect = _createEffect(_getEffectName(), this.transform, true);
                        PlayTriggeredSe();
					}
				}
				break;
            default:
                break;
		}
	}

    private void _updateTurretTarget()
    {
		// Only the local player's object picks targets; remote copies receive them through
		// UpdateTurretTarget.
		if(!IsLocalPlayer()) {
			return;
		}

        AcBattleObject t = m_turretCtrl.TargetObject;

        if (t != null) {
			m_targetSearchFrame = 0;
            // Keeps a target only while it has HP, stays in the area and passes the raycast check.
            // A valid target resets the countdown to 0, so the frame after losing it searches at
            // once.
            if (t.Hp <= 0 || !m_area.IsEntered(t)) {
                // 破棄されていておる、範囲内にいない場合はnullに
                t = null;
            }else {
				float d = Vector3.Distance(trans.position, t.trans.position);
				if(!AcBattleUtility.CheckRaycastTarget(this, t, d, LAYER_ID_BG)) {
					t = null;
				}
            }
        }

        if (t == null) {
			int SEARCH_INTERVAL = 5;
			// Counts 0, then -1 (search, reset to 5), then 4, 3, 2, 1, 0, then -1 again. A
			// fruitless search therefore repeats every sixth frame.
			if(--m_targetSearchFrame < 0) {
				m_targetSearchFrame = SEARCH_INTERVAL; // フレーム

				t = m_area.GetTargetHero(this, LAYER_ID_BG);
			}
        }
        // Written every frame, so a lost target clears the turret's target even on frames without
        // a search.
        m_turretCtrl.TargetObject = t;
    }

	private void _updateFire()
	{
        // Damage types wait for m_damageDelay before delivering m_attackParam once; a delay of 0
        // hits on the first Fire frame. All other types go straight to Ending.
        switch (GetSkillType()) {
            case 350: // SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_SINGLE,
            case 360: // SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_SINGLE,
            case 370: // SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_SINGLE,
            case 390: // SKILL_TYPE_RANGE_TRAP_ATTACK_MAGIC_MULTI,
            case 400: // SKILL_TYPE_RANGE_TRAP_ATTACK_NORMAL_MULTI,
            case 410: // SKILL_TYPE_RANGE_TRAP_ATTACK_PHYSICAL_MULTI
            case 760: // SKILL_TYPE_RANGE_DEBUFF_STATUS_SINGLE
            case 770: // SKILL_TYPE_RANGE_DEBUFF_STATUS_CONTINUING
            case 780: // SKILL_TYPE_RANGE_DEBUFF_STATUS_HOLD
            case 10080: // SKILL_TYPE_HERO_TRIGGER_RANGE
                m_damageDelay -= AcGameTimer.Game.deltaTime;
                if (m_damageDelay <= 0) {
                    m_area.NotifyAttack(ref m_attackParam);
                    m_state = EState.Ending;
                }
                break;
            default:
                m_state = EState.Ending;
                break;
        }
	}

	private void _updateEnding()
	{
        // Runs once. It plays out the effects, unregisters from the controller and disables the
        // area, then waits in EndWait.
        PlayOutEffect(m_goEffect);
        PlayOutEffect(m_goMark);
        PlayOutEffect(m_goPrepare);
        AcBattleController.LeaveEnteredBattleObjectArea(this);
        AcBattleController.RemoveSkillRangeObject(this);
        m_area.SetDisable();

        // Turrets destroy their object and play an end effect. It becomes m_goEffect, so EndWait
        // waits for it to finish.
        if (GetSkillType() == 10090) { // 砲台
			Destroy(m_goObj);
			m_goEffect = _createEffect("fx_fg00_special_04", this.transform, true);
            AcAudioManager.PlaySe3D("se_fg00_skill_original00_end", trans.position);
        }else if (GetSkillType() == 10210) { // フォートレスタレット
			Destroy(m_goObj);
			m_goEffect = _createEffect("fx_re00_pack_appear", this.transform, true);
        }
		m_state = EState.EndWait;
	}
	
	private void _updateEndWait()
	{
		// Waits while the main effect is still active.
		if(m_goEffect != null && m_goEffect.activeSelf == true)
		{
			return;
		}

		// Destroys once the mark is gone or inactive; while the mark is still active, EndWait runs
		// again next frame.
		if((m_goMark == null) || (m_goMark.activeSelf == false))
		{
            _destroy();
			return;
		}
	}

	private void _destroy()
	{
        // The moving turret sends no removal notice of its own, so the hero is told directly here.
        if (GetSkillType() == 10210) { // フォートレスタレット
            // 自分からは破棄通知を送らないので
            // 回収しておく
            m_battleHeroControlLink.EndSkillTurretMoveMySelf();
        }
        AcBattleController.LeaveEnteredBattleObjectArea(this);
        AcBattleController.RemoveSkillRangeObject(this);
		Destroy(m_goObj);
        // Destroy takes effect at the end of the frame, so the state assignment after it still
        // runs.
        Destroy(this);
        m_state = EState.End;
	}

	private void OnTriggerEnter(Collider aOther)
	{
        // Only the conveyor type reacts, and only to colliders on the LandArea layer that carry
        // AcStageLandArea.
        if (GetSkillType() == 420) { // ベルトコンベア
            if (aOther.gameObject.layer != LAYER_ID_LANDAREA) {
                return;
            }
            var area = aOther.gameObject.GetComponent<AcStageLandArea>();
            if (area != null) {
                area.Land.OnEnter(this);
            }
        }
	}

    void OnTriggerStay(Collider aOther) {
    }

    void OnTriggerExit(Collider aOther) {
        // Mirrors OnTriggerEnter, so every land the conveyor entered also gets a leave call.
        if (aOther.gameObject.layer != LAYER_ID_LANDAREA) {
            return;
        }

        if (GetSkillType() != 420) { // ベルトコンベア
            return;
        }

        var area = aOther.gameObject.GetComponent<AcStageLandArea>();
        if (area != null) {
            area.Land.OnLeave(this);
        }
    }

    private float GetSetTimeRatio(AcBattleObject ownerBattleObject) {
        // Buff calculation with a base of 1.0 gives a plain multiplier; with no SkillSetTime buffs
        // the lifetime is unchanged.
        return AcBattleUtility.CalcBuffDebuffParam(1.0f, ownerBattleObject.GetBuffDebuffList(), EBuffDebuffPotencyType.SkillSetTime, 0);
    }

    private void PlayOutEffect(GameObject targetGameObject)
    {
        // A null object is ignored, so callers can pass effects that were never created.
        if(targetGameObject == null)
        {
            return;
        }
        // Sends PlayOut to IInOutEffectHandler components on the object.
        ExecuteEvents.Execute<IInOutEffectHandler>(targetGameObject, null, (target, _) => target.PlayOut(true, 0));
    }

    private void PlayTriggeredSe() {
        // The explosion sound is used when any of the three skill ids is a single-target trap
        // type.
        if (IsExplosiveSkill()) {
            AcAudioManager.PlaySe3D("se_game_skill_trap_on_explosion", trans.position);
        }else {
             AcAudioManager.PlaySe3D("se_game_skill_trap_on", trans.position);
        }
    }

    private bool IsExplosiveSkill() {
        return IsExplosiveSkillId(m_skillParamGrowthLink.GetSkillId(0)) ||
               IsExplosiveSkillId(m_skillParamGrowthLink.GetSkillId(1)) ||
               IsExplosiveSkillId(m_skillParamGrowthLink.GetSkillId(2));
    }

    /// <summary>
    /// True only for 350, 360 and 370.
    /// </summary>
    private bool IsExplosiveSkillId(int skillId) {
        switch (skillId) {
            case 350:
            case 370:
            case 360:
                return true;
        }
        return false;
    }

    public void UpdatePositionByRemoteState(structure.SyncSkillObjInfo objInfo, bool isFirstSync) {
        float totalElapsedTime = objInfo.totalElapsedTime;
        // Drops out-of-order or repeated syncs by comparing their time with the last accepted one.
        if (m_lastRemoteUpdatedTime >= totalElapsedTime) {
            return;
        }

        var pos = AcProtoHelper.ToUnityStructure(objInfo.pos);
        // From (0,0,0), a remote point at (3,0,4) has squared distance 25 and is applied at once.
        // A point at (3,0,0) has 9 and is handed to smoothing.
        if ((trans.position - pos).sqrMagnitude >= WarpDistanceThresholdSquared) {
            trans.position = pos;
            m_isRemotePositionDirty = false;
        }else {
            m_isRemotePositionDirty = true;
        }

        // Resets the smoothing timer and velocity, so each accepted sync starts a new ease of at
        // most 1 second.
        m_positionUpdateElapsedTime = 0f;
        m_lastRemotePosition = pos;
        m_lastRemoteUpdatedTime = totalElapsedTime;
        m_lastLocalPosition = trans.position;
        m_lastVelocity = Vector3.zero;
    }

    public void UpdateTurretTarget(AcBattleObject target) {
        // Only remote copies take a target from outside; the local player's object picks its own.
        if (!IsLocalPlayer() && m_turretCtrl != null) {
            m_turretCtrl.TargetObject = target;
        }
    }

    void UpdateLocalPosition() {
        if (!m_isRemotePositionDirty) {
            return;
        } 

        m_positionUpdateElapsedTime += Time.deltaTime;

        // A negative dot product means the object has moved past the remote point, compared with
        // where smoothing started, so it is placed on the point and smoothing ends.
        if (Vector3.Dot(m_lastLocalPosition - m_lastRemotePosition, trans.position - m_lastRemotePosition) < 0f) {
            ChangePosition(m_lastRemotePosition - trans.position);
            m_isRemotePositionDirty = false;
        }else {
            var next_pos = Vector3.SmoothDamp(trans.position, m_lastRemotePosition, ref m_lastVelocity, SmoothTime);
            ChangePosition(next_pos - trans.position);

            // Smoothing ends within 0.1 units or after 1 second, whichever comes first, and the
            // object is then placed exactly on the remote point.
            if ((m_lastRemotePosition - trans.position).sqrMagnitude <= StopThresholdSquared || 
                 m_positionUpdateElapsedTime >= WarpTimeThresold) {
                trans.position = m_lastRemotePosition;
                m_isRemotePositionDirty = false;
            }
        }
    }

    void ChangePosition(Vector3 delta) {
        // With a Rigidbody, MovePosition moves it through physics with interpolation; otherwise
        // the transform is moved directly.
        if (m_rigidbody != null) {
            m_rigidbody.MovePosition(trans.position + delta);
        }else {
            trans.position += delta;
        }
    }
}
