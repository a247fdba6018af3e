/*
 * Runs one capture point. It tracks battle objects inside its trigger area and heroes inside its
 * inner capture area. On the host, CheckCapture decides each frame whether the owning team guards
 * it or an enemy team attacks it. Other clients copy that state from the shared LandInfo passed to
 * SyncCapture. While the point is guarded, onUpdate grows the area size. While enemies attack it
 * unopposed, onUpdate shrinks the size, and at the minimum size the host reports the capture and
 * CaptureLand hands the point to the new team. Every size change goes through UpdateAreaSize,
 * which resizes the colliders and the visual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using battle;
using structure;

public class AcStageLand : AcStageLandBase {
	[SerializeField]
	private Animator m_Animator;

	[SerializeField]
	private GameObject m_goAlive;
	[SerializeField]
	private CapsuleCollider m_postAreaColliderCapsule;
	[SerializeField]
	private BoxCollider m_postAreaColliderBox;	//!< 拠点エリアの当たり判定
	[SerializeField]
	private Transform m_postAreaTransform;
	[SerializeField]
	private Graphic[] m_teamColorUI;

	[SerializeField]
	private AcStageLandArea m_captureArea;	//!< 侵入範囲を示すトリガー

	private bool m_isCapturing;	// 攻撃
	private bool m_isGuarding;	// 防衛
	private bool m_isCapturingLand;	// 拠点エリアが攻められた

	private bool m_isUpdateEnterList;	// 侵入リストの判定を行うかどうか
	private LinkedList<AcBattleObject> m_enterObjectList = new LinkedList<AcBattleObject>();	// エリアに侵入しているオブジェクトのリスト

	private LinkedList<AcBattleHeroControl> m_enterCaptureObjectList = new LinkedList<AcBattleHeroControl>();	// 拠点エリアの範囲内に侵入しているオブジェクトのリスト

	private LinkedList<AcBattleHeroControl> m_capturingHeroList = new LinkedList<AcBattleHeroControl>();	// 今回のUpdateで通常ペイントに加算されているリスト

	/// <summary>
	/// Set to CAPTURE_BARRIER_COOLDOWN_TIME when guarding stops and counted down to zero in
	/// onUpdate. While it is above zero, CheckCapture only looks for enemies and never enters
	/// guarding.
	/// </summary>
	private AcPairFloatString m_countDownTimer = new AcPairFloatString(0f);	//!< 次にペイントされるまでのカウントダウンタイマー
	private AcPairFloatString m_areaSize = new AcPairFloatString(1f);	// 現在のリアルタイム拠点エリアの広さ

	/// <summary>
	/// Holds the same object that SyncCapture received. The host writes into it from CaptureLand,
	/// ResetCaptureLand and the grow and shrink steps, and other clients read it in UpdateSync.
	/// </summary>
	private structure.LandInfo m_syncParam;	//!< 他のクライアントのペイント情報に同期するためのパラメータ

	/// <summary>
	/// On the host this is written by CheckCapture when an enemy is found. On other clients it is
	/// copied from m_syncParam.capturingId.
	/// </summary>
	private int m_capturingGroupId = 11;	// 現在ペイント中の情報（サーバーから受け取る）
	[SerializeField]
	private float m_minAreaSize = 5f;	// 拠点エリアの広さの最低
	[SerializeField]
	private float m_maxAreaSize = 20f;	// 拠点エリアの広さの最高

	/// <summary>
	/// Growth reads only m_maxAreaUpSpeed, scaled by GetExpansionRatio. Shrink speed is lerped from
	/// m_minAreaDownSpeed up to twice m_maxAreaDownSpeed.
	/// </summary>
	private AcPairFloatString m_minAreaUpSpeed = new AcPairFloatString(0.1f);	// 最も広さが狭い時の拡張速度
	private AcPairFloatString m_maxAreaUpSpeed = new AcPairFloatString(0.1f);	// 最大レベル時の拡張速度
	private AcPairFloatString m_minAreaDownSpeed = new AcPairFloatString(1f);	// 縮小速度の最低
	private AcPairFloatString m_maxAreaDownSpeed = new AcPairFloatString(1f);	// 縮小速度の最高

	/// <summary>
	/// Weight given to fast-capturing heroes and part of the divisor in _calcCaptureRatio.
	/// </summary>
	private AcPairFloatString m_fastCaptureRate = new AcPairFloatString(1.5f);	// ふんじゃえふんじゃえの補正値

	public int LandId { get { return Id; } }

	public int GroupId { get { return m_GroupId; } set { m_GroupId = value; } }

	public GameObject Target { get { return m_goAlive; } set { m_goAlive = value; } }

	public CapsuleCollider AreaColliderCapsule { get { return m_postAreaColliderCapsule; } set { m_postAreaColliderCapsule = value; } }
	public BoxCollider AreaColliderBox { get { return m_postAreaColliderBox; } set { m_postAreaColliderBox = value; } }
	public Transform AreaTransform { get { return m_postAreaTransform; } set { m_postAreaTransform = value; } }

	public Graphic[] ColorUI { get { return m_teamColorUI; } set { m_teamColorUI = value; } }

	public AcStageLandArea CaptureArea { get { return m_captureArea; } }

	public bool IsCapturing { get { return m_isCapturing; } }
	public bool IsGuarding { get { return m_isGuarding; } }

	/// <summary>
	/// True only when enemies are inside and no live defender of the owning team is counted.
	/// </summary>
	public bool IsCapturingArea {
		get {
			return (m_isCapturing && (!m_isGuarding));
		}
	}

	public bool IsCapturingLand {
		get {
			return m_isCapturingLand;
		}
	}

	/// <summary>
	/// True when defenders are present, no enemy is counted, and layer 0 of the animator is in the
	/// On state. It dereferences animator, so animator must be set before this is read.
	/// </summary>
	public bool IsIncraseArea {
		get {
			return (m_isGuarding && (!m_isCapturing) && animator.GetCurrentAnimatorStateInfo(0).shortNameHash == OnHash);
		}
	}

	/// <summary>
	/// Unlike IsIncraseArea, this stays true when enemies are also present, as long as defenders
	/// are present and the animator is in the On state.
	/// </summary>
	public bool IsGuardingArea {
		get {
			return (m_isGuarding && animator.GetCurrentAnimatorStateInfo(0).shortNameHash == OnHash);
		}
	}

	private bool m_isCaptureAnimationRunning = false;
	/// <summary>
	/// Set by CaptureLand and cleared in onUpdate once layer 0 has left the capture-success and
	/// capture-wait states. CompleteGroupId is updated at that moment.
	/// </summary>
	public bool IsCaptureAnimationRunning {
		get {
			return m_isCaptureAnimationRunning;
		}
	}

	public float CooldownTimer { get { return m_countDownTimer.Value; } set { m_countDownTimer.Value = value; } }

	public float AreaSize { get { return m_areaSize.Value; } set { m_areaSize.Value = value; } }

	public float MinAreaUpSpeed { get { return m_minAreaUpSpeed.Value; } set { m_minAreaUpSpeed.Value = value; } }
	public float MaxAreaUpSpeed { get { return m_maxAreaUpSpeed.Value; } set { m_maxAreaUpSpeed.Value = value; } }
	public float MinAreaDownSpeed { get { return m_minAreaDownSpeed.Value; } set { m_minAreaDownSpeed.Value = value; } }
	public float MaxAreaDownSpeed { get { return m_maxAreaDownSpeed.Value; } set { m_maxAreaDownSpeed.Value = value; } }
	public float FastCaptureRate { get { return m_fastCaptureRate.Value; } set { m_fastCaptureRate.Value = value; } }

	public int CapturingGroupId { get { return m_capturingGroupId; } }

	public float MinAreaSize { get { return m_minAreaSize; } }
	public float MaxAreaSize { get { return m_maxAreaSize; } }

	/// <summary>
	/// Set when a neutral point is captured. onUpdate then fires trg_capture only after the last
	/// capturing hero has left its capture states. Until then UpdateAnimator keeps bool_on false.
	/// </summary>
	private bool m_isCaptureAnimationDelay = false;	// 拠点アニメを遅らせるフラグ

	public bool IsAreaSizeMax {
		get {
			return (MaxAreaSize <= AreaSize);
		}
	}

	public Animator AnimatorLink {
		get {
			return animator;
		}
	}

	//占拠する前に誰の拠点だったか？
	private int m_lastGroupId = 11;
	public int LastGroupId {
		get {
			return m_lastGroupId;
		}
	}

	//実際に占拠したのは誰なのか？
	private int m_completeGroupId = 11;
	public int CompleteGroupId {
		get {
			return m_completeGroupId;
		}
	}

	/// <summary>
	/// The first caller of CaptureLand(hero) sets this. Otherwise it is the first hero in
	/// m_capturingHeroList that is credited with the capture.
	/// </summary>
	private AcBattleHeroControl m_lastCapturedHeroLink = null;
	public AcBattleHeroControl LastCapturedHeroLink {
		get {
			return m_lastCapturedHeroLink;
		}
	}

	public LinkedList<AcBattleHeroControl> CapturingHeroList {
		get {
			return m_capturingHeroList;
		}
	}

	/// <summary>
	/// Reset to zero on every enter or leave of the capture area. Because of this, the distance
	/// sweep in onUpdate runs only after 30 frames pass with no such event.
	/// </summary>
	private int m_enterListCheckingFrame;	//!< m_enterCaptureObjectList のチェックを行うタイミング

	private const int ENTER_LIST_CHECK_INTERVAL = 30;	//!< m_enterCaptureObjectList のチェックを行うインターバル
	/// <summary>
	/// For example, with CaptureArea.Radius 5, a hero is dropped from the list at a distance of 6.5
	/// or more.
	/// </summary>
	private const float ENTER_LIST_CHECK_RADIUS_OFFSET = 1.5f;	//!< 拠点エリアが広くなった時に誤差のあるヒーローを削除する際の猶予距離

	private bool m_isInitializeFx = false;	// 初回のエフェクト更新
	public bool IsInitializeFx {
		get {
			return m_isInitializeFx;
		}
		set {
			m_isInitializeFx = value;
		}
	}

	private bool m_isPlayIncreaseAreaSe;	// 拠点エリア拡張SEを再生中か

	/// エリアに入った
	public void OnEnter(AcBattleObject aObj) {
		if(!m_enterObjectList.Contains(aObj)) {
			m_enterObjectList.AddLast(aObj);
		}
		m_isUpdateEnterList = true;
	}

	/// エリアから出た
	public void OnLeave(AcBattleObject aObj) {
		// The flag makes CheckCapture run once more even when this was the last object. Without
		// it, the guard and capture flags would keep their old values after the area empties.
		m_enterObjectList.Remove(aObj);
		m_isUpdateEnterList = true;
	}

	public bool IsIn(AcBattleObject aObj) {
		return m_enterObjectList.Contains(aObj);
	}

	/// <summary>
	/// Duplicates are ignored. Resetting the frame counter postpones the periodic distance sweep.
	/// </summary>
	public void OnEnterCaptureArea(AcBattleHeroControl aHero) {
		if(!m_enterCaptureObjectList.Contains(aHero)) {
			m_enterCaptureObjectList.AddLast(aHero);
		}
		m_enterListCheckingFrame = 0;
	}

	public void OnLeaveCaptureArea(AcBattleHeroControl aHero) {
		m_enterCaptureObjectList.Remove(aHero);
		m_enterListCheckingFrame = 0;
	}

	public bool IsInCaptureArea(AcBattleHeroControl aHero) {
		return m_enterCaptureObjectList.Contains(aHero);
	}

	/// <summary>
	/// Only members of the owning team can gain skill gauge, and only while the area is growing.
	/// </summary>
	public bool CanAddSkillGauge(int aBattleObjGroupId) {
		if(GroupId != aBattleObjGroupId) {
			return false;
		}

		if(!IsIncraseArea) {
			return false;
		}

		return true;
	}

	/// 拠点エリアが最大の大きさかどうか
	public bool IsMaxAreaSize() {
		return (MaxAreaSize <= AreaSize);
	}

	/// 初期化
	public void ResetCaptureLand() {
		m_isCapturing = false;
		m_isGuarding = false;
		m_lastCapturedHeroLink = null;

		if(m_syncParam != null) {
			m_syncParam.isCapturing = m_isCapturing;
			m_syncParam.isGuarding = m_isGuarding;
			m_syncParam.groupId = (int)AcBattle.eCpsProto.TEAM.NONE;
			m_syncParam.areaSize = m_minAreaSize;
			m_syncParam.timer = 0f;
		}
		m_lastGroupId = (int)AcBattle.eCpsProto.TEAM.NONE;
		m_completeGroupId = (int)AcBattle.eCpsProto.TEAM.NONE;
		GroupId = (int)AcBattle.eCpsProto.TEAM.NONE;
		m_countDownTimer.Value = 0f;
		m_areaSize.Value = m_minAreaSize;
		UpdateAreaSize();

		m_enterCaptureObjectList.Clear();
		m_enterListCheckingFrame = 0;
		m_isCaptureAnimationRunning	= false;
		m_isCaptureAnimationDelay = false;
	}

	/// 指定したヒーローのチームで拠点を占拠
	public void CaptureLand(AcBattleHeroControl aHero) {
		m_lastCapturedHeroLink = aHero;
		CaptureLand(aHero.Hero.GroupId);
	}

	/// 拠点を占拠
	private void CaptureLand(int aGroupId) {
		m_isCapturing = m_isGuarding;
		m_isGuarding = true;
		m_isUpdateEnterList = true;
		if(m_syncParam != null) {
			m_syncParam.isCapturing = m_isCapturing;
			m_syncParam.isGuarding = m_isGuarding;
			m_syncParam.groupId = aGroupId;
			m_syncParam.areaSize = m_minAreaSize;
			m_syncParam.timer = 0f;
		}

		/** Damage param */
		AttackParam atk_param = default(AttackParam);
		atk_param.attr		= ATK_ATTR.HEAL;
		atk_param.owner		= atk_param.sender = this;
		atk_param.from_pos	= trans.position;

		LinkedListNode<AcBattleHeroControl>	c = m_capturingHeroList.First;	// 占領時は最新の占領ヒーローのみが対象になる（例：ヒーローA 通常占領100%中にヒーローBが加速占領を開始し100%を超えた後にヒーローBに占領カウントが乗る）
		while(c != null) {
			AcBattleHeroControl	battle_hero = c.Value;
			// A hero is credited when it can still capture, or when it belongs to the team that
			// owned the point before this call.
			if(CanHeroCapture(battle_hero) || GroupId == battle_hero.Hero.GroupId) {
				/* 占領したので成功を通知する */
				battle_hero.SuccessCaptureLand(this);

				int hp = battle_hero.Hero.Hp;
				battle_hero.Hero.ResetDamage();
				atk_param.power		= battle_hero.Hero.MaxHp;
				atk_param.to_pos	= battle_hero.Hero.trans.position;
				battle_hero.BattlePlayer.OnDamage(atk_param, battle_hero.Hero.MaxHp, false, hp);
				if(m_lastCapturedHeroLink == null) {
					m_lastCapturedHeroLink = c.Value;
				}
			}

			c = c.Next;
		}
		// Cleared so the next shrink phase starts counting from no heroes.
		m_capturingHeroList.Clear();

		// アニメーションの同期
		if(animator != null && GroupId != aGroupId) {
			if(GroupId == (int)AcBattle.eCpsProto.TEAM.NONE) {
				m_isCaptureAnimationDelay = true;
			} else {
				trg_capture();
			}
		}

		// The owner is switched after the hero loop and the animation check, because both of them
		// compare against the previous owner.
		m_lastGroupId = GroupId;
		GroupId = aGroupId;
		m_countDownTimer.Value = 0f;
		m_areaSize.Value = m_minAreaSize;

		m_isCaptureAnimationRunning = true;
	}

	/// 加速占領状態か返す
	public bool IsFastCaptured() {
		LinkedListNode<AcBattleHeroControl> node = m_enterCaptureObjectList.First;
		if(m_enterCaptureObjectList.Count <= 0) {
			return false;
		}

		while(node != null) {
			if(node.Value.Hero.IsLandCaptureFastLooping()) {
				return true;
			}
			node = node.Next;
		}

		return false;
	}

	/// <summary>
	/// Registers this object as a LAND target under its own id and current group.
	/// </summary>
	protected override void onAwake() {
		base.onAwake();

		SetObjectInfo(TARGET_TYPE.LAND, LandId, GroupId, 0);
	}

	/// <summary>
	/// An animator set in the inspector replaces the inherited one. Without a battle controller the
	/// size is not initialised.
	/// </summary>
	protected override void onStart() {
		base.onStart();

		if(m_Animator != null) {
			animator = m_Animator;
		}

		if(false == Singleton<AcBattleController>.IsValid) { return; }

		m_areaSize.Value = m_minAreaSize;
		UpdateAreaSize();
	}

	/// <summary>
	/// Runs only on non-host clients that have received sync data. Timer drift above 2 snaps to the
	/// host value. Drift between 1 and 2 moves 0.5 toward it, and drift of 1 or less is left alone.
	/// For example, local 3.0 and host 4.5 give a drift of 1.5, so the timer becomes 3.5.
	/// </summary>
	private void UpdateSync(float dt) {
		if(m_syncParam == null) { return; }
		if(AcBattleController.IsHost()) { return; }	// ホストはスキップ

		m_capturingGroupId = m_syncParam.capturingId;

		float timer_diff = Mathf.Abs(m_countDownTimer.Value - m_syncParam.timer);
		if( timer_diff > 2f ) {
			m_countDownTimer.Value = m_syncParam.timer;
		} else if ( timer_diff > 1f ) {
			if (m_countDownTimer.Value < m_syncParam.timer ) {
				m_countDownTimer.Value += 0.5f;
			}else {
				m_countDownTimer.Value -= 0.5f;
			}
		}

		// XOR is true when either flag differs from the host's flags. The timer is then snapped
		// exactly to the host value.
		if(m_isCapturing ^ m_syncParam.isCapturing || m_isGuarding ^ m_syncParam.isGuarding) {	//!< 占拠中、拠点エリア増減中の変更があった場合の処理
			m_isCapturing = m_syncParam.isCapturing;
			m_isGuarding = m_syncParam.isGuarding;
			AcBattleController.NotifyChangeCaptureState(this);

			m_countDownTimer.Value = m_syncParam.timer;
			if(m_isGuarding) {		// 拠点エリア増加に変わった場合は相手チームが拠点エリア内にいた場合は占領を失敗させる
				for(LinkedListNode<AcBattleHeroControl>	c = m_enterCaptureObjectList.First; c != null; c = c.Next) {
					AcBattleHeroControl	battle_hero = c.Value;
					if(battle_hero.Hero.GroupId != m_syncParam.groupId) {
						battle_hero.FaildCaptureLand(this);
					}
				}
			}
		}

		//同期確認し、違うもので指示があった場合
		if( GroupId != m_syncParam.groupId) {
			m_lastGroupId = GroupId;
			GroupId = m_syncParam.groupId;
			if(animator != null) {
				trg_capture();
			}
		}

		// Accepts the host's completion only when it names the current owner and the local capture
		// animation has already finished.
		if(m_syncParam.completeGroupId == m_syncParam.groupId && CompleteGroupId != m_syncParam.completeGroupId && m_isCaptureAnimationRunning == false) {
			m_completeGroupId = GroupId;
		}

		//!< ゲーム進行中でない時は拠点エリアの速度に関わらずフィードバックさせる
		if( !AcBattleController.IsGameRunning ) {
			if( m_areaSize.Value != m_syncParam.areaSize ) {
				m_areaSize.Value = m_syncParam.areaSize;
				UpdateAreaSize();
			}
		} else if((Mathf.Abs(m_areaSize.Value - m_syncParam.areaSize) > (m_maxAreaUpSpeed.Value * dt))) {
			m_areaSize.Value = m_syncParam.areaSize;
			UpdateAreaSize();
		}
	}

	/// <summary>
	/// Called every frame, before the battle-controller check. Cooldown shows while the timer is
	/// above epsilon. Capturing shows while IsCapturingArea holds and someone is in the capture
	/// area.
	/// </summary>
	private void UpdateAnimator() {
		if(animator == null) { return; }

		bool_on = m_isGuarding && (!m_isCaptureAnimationDelay);
		bool_cooldown = CooldownTimer > Mathf.Epsilon;
		bool_capturing = IsCapturingArea && m_enterCaptureObjectList.Count > 0;
	}

	/// 今回Updateで拠点について行った処理の共有を行うために格納する
	public void SyncCapture(structure.LandInfo aInfo) {
		m_syncParam = aInfo;
	}

	/// 拠点拡張のチーム全体に適応される割合を返す
	public float GetExpansionRatio() {
		float ratio = 1f;
		for(LinkedListNode<AcBattleObject> node = m_enterObjectList.First; node != null; node = node.Next) {
			if(node.Value != null) {
				ratio = Mathf.Max(ratio, AcHeroActionWork.GetRatioForLandExpansion((node.Value.HeroActionWorks)));
			}
		}
		return ratio;
	}

	private float GetExpansionSpeed() {
		return (m_maxAreaUpSpeed.Value * GetExpansionRatio());
	}

	private bool _isCapturingState(AcBattleHeroControl aHero) {
		if(aHero.Hero.IsLandCaptureStart() || aHero.Hero.IsLandCaptureLoopStart() || aHero.Hero.IsLandCaptureLooping() || aHero.Hero.IsLandCaptureFastLooping()) {
			return true;
		}
		return false;
	}

	/// 侵入しているユーザーがポスト(拠点)を守るかどうか
	private bool CanHeroGuard(int userId) {
		AcBattlePlayer battlePlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(userId);

		//ハドソン姉が自身の必殺のスキル発動中はポスト(拠点)を守れない
		if(battlePlayer != null && battlePlayer.BattleHeroReal.HeroActionParamGrowth.SkillParamLink.id == (int)edit.SkillPrm.ID.HSR_1000000_6_3 && battlePlayer.HeroLink.IsHeroActionAfter()) {
			return false;
		}

		return true;
	}

	/// ヒーローがポスト(拠点)を占領できるかチェックする
	private bool CanHeroCapture(AcBattleHeroControl aHero) {
		return aHero.CanLandCapture(this, true);
	}

	/// ポスト(拠点)の攻撃・防衛状態をチェック
	private void CheckCapture() {
		if(!AcBattleController.IsHost()) { return; }	// ホスト以外は判定しない

		bool isCapturing = false;
		bool isGuarding = false;

		if(m_enterObjectList.Count > 0) {
			LinkedListNode<AcBattleObject> node = m_enterObjectList.First;
			int groupId = (int)AcBattle.eCpsProto.TEAM.NONE;

			// CanHeroGuard is not consulted here, and own-team objects are skipped, so a point in
			// cooldown can only switch to capturing.
			if(m_countDownTimer.Value > Mathf.Epsilon) {	//!< クールダウン中は最初に見つかった敵で処理する
				while(node != null) {
					if (node.Value.Hp > 0 && GroupId != node.Value.GroupId) {	// 敵だったら終了
						groupId = node.Value.GroupId;
						isCapturing = true;
						break;
					}
					node = node.Next;
				}
			} else {	//!< クールダウン中以外は味方がいるかどうかチェックする
				while(node != null) {
					//自チームの場所かどうかのチェック
					if (node.Value.Hp > 0) {
						if(CanHeroGuard(node.Value.Id)) {	// 守れないユーザーはカウントしない
							if(GroupId == node.Value.GroupId) {		// 自チームなら防御モード
								isGuarding = true;
							} else {		// 敵チームなら攻撃モードです。
								groupId = node.Value.GroupId;
								isCapturing = true;
							}
						}

						// Once both states are known, scanning further cannot change the result.
						if(isCapturing && isGuarding) { break; }
					}
					node = node.Next;
				}
			}

			if(isCapturing) {
				m_capturingGroupId = groupId;
			}
		}

		// A change in guarding takes priority and also rewrites m_isCapturing. Otherwise only the
		// capture flag is updated.
		if(m_isGuarding ^ isGuarding) {	//!< 拠点防衛の状態変更
			m_isGuarding = isGuarding;
			m_isCapturing = isCapturing;
			AcBattleController.NotifyChangeCaptureState(this);

			// Cooldown starts only if none is running, so an active cooldown is not extended.
			if(!isGuarding && m_countDownTimer.Value < Mathf.Epsilon) {	// 防衛が外れた時、クールダウン中でなければクールダウンを開始する
				m_countDownTimer.Value = Singleton<AcBattleParam>.Instance.CAPTURE_BARRIER_COOLDOWN_TIME;
			}

			// Only local players are told that their capture failed. Each client handles its own
			// heroes.
			if(isGuarding) {		// 守っているので占拠は解除
				LinkedListNode<AcBattleHeroControl>	c = m_enterCaptureObjectList.First;	// 拠点エリアの範囲内にいるヒーローが対象になる
				while(c != null) {
					if (c.Value.IsLocalPlayer) {
						c.Value.FaildCaptureLand(this);
					}
					c = c.Next;
				}
			}
		} else if(m_isCapturing ^ isCapturing) {	// 攻撃状態の変更
			m_isCapturing = isCapturing;
			AcBattleController.NotifyChangeCaptureState(this);

			if(!isCapturing) {		// 占拠中止
				LinkedListNode<AcBattleHeroControl>	c = m_enterCaptureObjectList.First;	// 拠点エリアの範囲内にいるヒーローが対象になる
				while(c != null) {
					if (c.Value.IsLocalPlayer) {
						c.Value.FaildCaptureLand(this);
					}
					c = c.Next;
				}
			}
		}
	}

	/// 拠点エリアのサイズ管理
	private void UpdateAreaSize() {
		if(m_postAreaColliderCapsule != null) {
			m_postAreaColliderCapsule.radius = Mathf.Max(Radius + Singleton<AcBattleParam>.Instance.CAPTURE_GUARD_AREA_SIZE_MIN, m_areaSize.Value);
		}
		if(m_postAreaColliderBox != null) {
			float size = Mathf.Max((Radius + Singleton<AcBattleParam>.Instance.CAPTURE_GUARD_AREA_SIZE_MIN), (m_areaSize.Value));
			Vector3 vc = m_postAreaColliderBox.size;
			vc.x = vc.z = size * 2f;
			m_postAreaColliderBox.size = vc;
		}
		if(m_postAreaTransform != null) {
			m_postAreaTransform.localScale = new Vector3(m_areaSize.Value * 2f, 1f, m_areaSize.Value * 2f);
		}
	}

	/// <summary>
	/// Rebuilt on every growth frame in entry order, including nulls for non-players. A skill range
	/// skips crediting its owner only if the owner was already added earlier in this pass.
	/// </summary>
	private List<AcBattlePlayer> expandingPlayers = new List<AcBattlePlayer>();	// ポスト(拠点)のエリアが拡張中の時にそのポスト(拠点)内にいるプレイヤーを記憶しておくリスト

	/// フレーム単位
	protected override void onUpdate() {
		float dt = AcGameTimer.Game.deltaTime;
		base.onUpdate();

		// Animator parameters are set before the battle-controller check, so they update even
		// without a battle.
		UpdateAnimator();

		if(!Singleton<AcBattleController>.IsValid) { return; }

		// CheckCapture runs while anything is inside, and once more on the frame after the list
		// changes.
		if(m_isUpdateEnterList || m_enterObjectList.Count > 0) {	// エリアに入っていたら
			CheckCapture();	// 占拠しているプレイヤーのチームに情報をセットする
			m_isUpdateEnterList = false;
		}

		// Runs after CheckCapture, so on clients the host's state overrides anything computed this
		// frame.
		UpdateSync(dt);	// 他クライアントの同一ポスト情報を同期

		// Snapped to exactly 0 so the above-epsilon cooldown tests elsewhere see it as finished.
		if(m_countDownTimer.Value > Mathf.Epsilon) {
			m_countDownTimer.Value -= dt;
			if(m_countDownTimer.Value <= Mathf.Epsilon) {
				m_countDownTimer.Value = 0f;
			}
		}

		// The sweep catches heroes whose leave event was missed. The next node is saved first
		// because Remove(node) unlinks the current one. Heroes that fail CanHeroCapture are kept.
		if(++m_enterListCheckingFrame >= ENTER_LIST_CHECK_INTERVAL) {
			m_enterListCheckingFrame = 0;

			LinkedListNode<AcBattleHeroControl>	c = m_enterCaptureObjectList.First;
			LinkedListNode<AcBattleHeroControl>	next;
			while(c != null) {
				next = c.Next;

				if (CanHeroCapture(c.Value)) {	//!< 一定フレームに一回、エリアから出たかチェックする
					float distance = Vector3.Distance(transform.position, c.Value.transform.position);	// キャラクターとポスト(拠点)の距離を算出
					if( distance >= CaptureArea.Radius + ENTER_LIST_CHECK_RADIUS_OFFSET ) {		// 拠点エリアが広くなった時のために猶予を追加
						m_enterCaptureObjectList.Remove(c);
					}
				}
				c = next;
			}
		}

		// Once layer 0 is in neither the success state nor the wait state, either the deferred
		// trigger fires or the finished animation records the completing team.
		if(m_isCaptureAnimationRunning && animator != null) {
			int hash =  animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
			if( hash != CaptureSucsessHash && hash != CaptureWaitHash ) {
				if(m_isCaptureAnimationDelay) {
					if( hash != CaptureSucsessHash ) {
						// While the last capturing hero is still in any capture state, the trigger
						// keeps waiting.
						if(m_lastCapturedHeroLink != null) {
							// 拠点を占拠中の場合は遅らせ続ける
							if(false == _isCapturingState(m_lastCapturedHeroLink)) {
								trg_capture();
								m_isCaptureAnimationDelay = false;
							}
						} else {
							trg_capture();
							m_isCaptureAnimationDelay = false;
						}
					}
				} else {
					m_completeGroupId = GroupId;
					m_isCaptureAnimationRunning	= false;
				}
			}
		}

		// After the game ends, growth and shrink stop and the looping growth sound is stopped.
		if(AcBattleController.IsGameEnded || AcBattleController.IsGameExit) {
			if(m_isPlayIncreaseAreaSe) {
				AcAudioManager.StopSe("se_game_key_area_add00", 0.1);
				m_isPlayIncreaseAreaSe = false;
			}
			return;
		}
		// Reset every frame and set again only by the shrink branch.
		m_isCapturingLand = false;	// 拠点エリアがこのフレームに攻められたかどうかのチェックを初期化

		// 拠点エリアの増減
		if(IsIncraseArea) {	//!< 拠点エリアが拡張中

			// The same increment is added to m_syncParam so that clients get the new size.
			if(m_areaSize.Value < m_maxAreaSize) {
				if (!m_isPlayIncreaseAreaSe) {
					AcAudioManager.PlaySe3D("se_game_key_area_add00", m_transform.position, 0f, 0f, true);
					m_isPlayIncreaseAreaSe = true;
				}

				float speed = GetExpansionSpeed();
				float diff = speed * dt;
				m_areaSize.Value += diff;
				if(m_syncParam != null) {
					m_syncParam.areaSize += diff;
				}
				// The size is clamped to the maximum and the max-size sound plays on the frame it
				// is reached.
				if(m_areaSize.Value >= m_maxAreaSize - Mathf.Epsilon) {	//!< 拠点エリアが最大まで増えた時はSEを鳴らす
					m_areaSize.Value = m_maxAreaSize;
					AcAudioManager.PlaySe3D("se_game_key_area_max00", m_transform.position, 0f, 0f, false);
				}

				UpdateAreaSize();

				//!< 拡張中はポスト内のキャラの人数により拡張時間が変わるためスピードを1秒越えたか検証し、プレイヤーに拡張エリアの計算時間を付与する
				expandingPlayers.Clear();
				// This equals dt multiplied by GetExpansionRatio. For example, with ratio 1.5 and
				// dt 0.02 it adds 0.03 to each player's temporary counter, and whole seconds are
				// then moved into the score.
				float time_sec = diff / MaxAreaUpSpeed;	//!< 拡張速度は拡張人数により変化するので経過時間を定数値(MaxAreaUpSpeed)で割ることにより何秒拡張したか時間算出を行う
				LinkedListNode<AcBattleObject> enterNode = m_enterObjectList.First;
				while(enterNode != null) {
					AcBattlePlayer player = AcBattlePlayerManager.GetBattlePlayerByUserId(enterNode.Value.Id);	//!< プレイヤーかどうか走査
					expandingPlayers.Add(player);

					if(player != null) {
						//!< 拡張時間は秒単位であるので秒以上の経過があるか判定する
						player.BattlePlayerScore.ExpandingAreaTimeSecondsTemp += time_sec;
						while(player.BattlePlayerScore.ExpandingAreaTimeSecondsTemp >= 1f) {
							player.BattlePlayerScore.ExpandingAreaTimeSecondsTemp -= 1f;
							player.BattlePlayerScore.AddExpandingAreaTimeSeconds(1f);
						}

						AcBattleController.AddLandExpand(enterNode.Value, diff);
					} else {	// スキル範囲の場合は持ち主に拡張秒数を追加
						// A skill range that changes the area credits seconds to its owner's
						// score. Its fractional part is kept on the range.
						AcBattleSkillRange skillRange = enterNode.Value as AcBattleSkillRange;
						if (skillRange != null && skillRange.GetSkillType() == (int)edit.SkillPrm.TYPE.CHANGE_AREA && skillRange.HeroControl != null) {
							if(!expandingPlayers.Contains(skillRange.HeroControl.BattlePlayer)) {
								skillRange.ExpandingAreaTimeSecondsTemp += time_sec;
								while(skillRange.ExpandingAreaTimeSecondsTemp > 1f) {
									skillRange.ExpandingAreaTimeSecondsTemp -= 1f;
									skillRange.HeroControl.BattlePlayer.BattlePlayerScore.AddExpandingAreaTimeSeconds( 1f );
								}
							}
						}
					}
					enterNode = enterNode.Next;
				}
			} else {
				if (m_isPlayIncreaseAreaSe) {
					AcAudioManager.StopSe("se_game_key_area_add00", 0.1);
					m_isPlayIncreaseAreaSe = false;
				}
			}

			// Growing means no attacker is counted, so the list is emptied.
			m_capturingHeroList.Clear();
		} else if(!m_isGuarding) {		// 守っていない場合は拠点エリアが減少している
			if (m_isPlayIncreaseAreaSe) {
				AcAudioManager.StopSe("se_game_key_area_add00", 0.1);
				m_isPlayIncreaseAreaSe = false;
			}

			float normalRatio = 0f;
			float fastRatio = 0f;

			// The first pass covers heroes in the capture area. A plain capture start counts only
			// on a neutral point. Each hero handled here is taken out of m_capturingHeroList so
			// the second pass does not count it twice.
			LinkedList<AcBattleHeroControl>	newList = new LinkedList<AcBattleHeroControl>();
			AcBattleHeroControl	representTouchHeroWork = null;
			for(LinkedListNode<AcBattleHeroControl> current = m_enterCaptureObjectList.First; current != null; current = current.Next) {
				if(CanHeroCapture(current.Value)) {
					if(current.Value.Hero.IsLandCaptureLooping()) {
						normalRatio += _getCaptureRatio(current.Value);
						if(representTouchHeroWork == null) {
							representTouchHeroWork = current.Value;
						}
					} else if(current.Value.Hero.IsLandCaptureFastLooping()) {
						fastRatio += _getCaptureRatio(current.Value);
						if(representTouchHeroWork == null) {
							representTouchHeroWork = current.Value;
						}
					} else if(current.Value.Hero.IsLandCapturing()) {
						if(GroupId == (int)AcBattle.eCpsProto.TEAM.NONE) {	// 中立の拠点のみカウントする
							normalRatio += _getCaptureRatio(current.Value);
							if(representTouchHeroWork == null) {
								representTouchHeroWork = current.Value;
							}
						}
					} else {
						// 増減の要因にならないので普通にペイントアニメーションを再生
						if(current.Value.IsLocalPlayer) {
							current.Value.CaptureLand(this);
						}
					}
					newList.AddLast(current.Value);
					m_capturingHeroList.Remove(current.Value);
				}
			}
			// Targetさせたヒーローは通常ペイントに加算されているので加算していく
			for(LinkedListNode<AcBattleHeroControl> current = m_capturingHeroList.First; current != null; current = current.Next) {
				if(CanHeroCapture(current.Value)) {
					if(current.Value.Hero.IsLandCaptureLooping()) {
						normalRatio += _getCaptureRatio(current.Value);
						if(representTouchHeroWork == null) {
							representTouchHeroWork = current.Value;
						}
						newList.AddLast(current.Value);
					} else if(current.Value.Hero.IsLandCaptureFastLooping()) {
						fastRatio += _getCaptureRatio(current.Value);
						if(representTouchHeroWork == null) {
							representTouchHeroWork = current.Value;
						}
						newList.AddLast(current.Value);
					} else if(current.Value.Hero.IsLandCapturing()) {
						if(GroupId == (int)AcBattle.eCpsProto.TEAM.NONE) {	// 中立の拠点のみカウントする
							normalRatio += _getCaptureRatio(current.Value);
							if(representTouchHeroWork == null) {
								representTouchHeroWork = current.Value;
							}
						}
						newList.AddLast(current.Value);
					}
				}
			}
			m_capturingHeroList = newList;

			// 攻撃中のユーザーがいるので拠点エリアが減少し始める
			if(normalRatio > 0f || fastRatio > 0f) {	// 状態によって速度が違うので、通常ペイントと加速ペイントの割合から速度を求める
				// Mathf.Lerp clamps the ratio to 0..1, so speed runs from the minimum up to twice
				// the maximum. With defaults, one normal capturer gives a ratio of about 0.143 and
				// a speed of about 1.14.
				float ratio = _calcCaptureRatio(normalRatio, fastRatio);
				float speed = Mathf.Lerp(m_minAreaDownSpeed.Value, (m_maxAreaDownSpeed.Value * 2f), ratio);
				float diff = speed * dt;
				m_areaSize.Value -= diff;
				if(m_syncParam != null) {
					m_syncParam.areaSize -= diff;
				}

				// Every client clamps the size, but only the host reports completion. The first
				// hero that contributed is passed along as the capturer.
				if(m_areaSize.Value <= m_minAreaSize + Mathf.Epsilon) {	// 拠点を占領完了させるためにエリアサイズを最小にし、報告を行う
					m_areaSize.Value = m_minAreaSize;

					if(AcBattleController.IsHost()) {
						AcBattleController.NotifyCompleteCapture(this, representTouchHeroWork);
					}
				}
				m_isCapturingLand = true;

				UpdateAreaSize();
			}
		} else {		// 守っている場合
			m_capturingHeroList.Clear();
			if (m_isPlayIncreaseAreaSe) {
				AcAudioManager.StopSe("se_game_key_area_add00", 0.1);
				m_isPlayIncreaseAreaSe = false;
			}
		}
	}

	/// 指定したヒーローの現在のペイント割合を求める
	private float _getCaptureRatio(AcBattleHeroControl aHero) {
		// プレイヤーの場合は割合換算
		if(aHero == null || aHero.BattlePlayer == null || aHero.BattlePlayer.BattleHeroReal == null) {
			return 1f;
		}
		if(aHero.Hero.IsFreezeDebuff()) {
			return 0f;
		}
		return AcBattleUtility.CalcBuffDebuffParam(aHero.BattlePlayer.BattleHeroReal.TotalCaptureSpeedRatio, aHero.Hero.GetBuffDebuffList(), EBuffDebuffPotencyType.Capture);
	}

	/// ふんじゃえふんじゃえの補正値を加味した現在の速度割合を求める
	private float _calcCaptureRatio(float normalRatio, float fastRatio) {
		// 通常ペイントをN[人]ペイントした時の速度 + 加速ペイントをM[人]ペイントした時の速度で割合を求める
		float ratio = normalRatio + fastRatio * m_fastCaptureRate.Value;
		ratio /= (m_fastCaptureRate.Value * 3f - 1f);
		ratio /= 2f;
		return ratio;
	}
}
