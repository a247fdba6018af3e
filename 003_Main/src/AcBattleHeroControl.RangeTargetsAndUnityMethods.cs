/*
 * Drives one battle hero on the Unity side: it gathers targets for skills, area attacks and
 * auto-aim, switches passive capture skills on and off, and runs the per-frame and
 * per-physics-step loops. Awake caches components and builds the action table, and Reset fills
 * serialized references in the editor. The Start coroutine sets up colliders, master-data limits
 * and layer ids, then waits until the hero is ready. FixedUpdate moves and pushes the hero and
 * clears per-step contact lists, Update runs AI, state, damage and actions, and LateUpdate
 * refreshes the target UI. The range queries share m_arroundRangeTargetListBuffer and
 * m_arroundRangeTargetHitsBuffer, so each returned list is valid only until the next query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using battle;

/// <summary>
/// ヒーローのControllerです。
/// </summary>
public partial class AcBattleHeroControl : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
	/// <summary>
	/// 武器の攻撃範囲内にいるターゲットを取得します。
	/// </summary>
	/// <param name="aSkillParam">スキルパラメータ</param>
	/// <param name="forward">攻撃方向</param>
	/// <param name="isArround">周囲攻撃フラグ</param>
	/// <returns>ターゲットリスト</returns>
	public List<AcBattleObject> GetSkillRangeTargetObject( AcSkillParamGrowth aSkillParam, ref Vector3 forward, bool isArround, MASTER_CARD_ID target )
	{
		// The returned list is the shared member buffer, not a new list: every early return hands
		// back this same instance, and the next call to this method or GetArroundRangeTargetObject
		// clears it.
		m_arroundRangeTargetListBuffer.Clear();

		// スキルの効果対象が味方の時（発動者が対象の時は例外）、効果種別が回復以外、範囲タイプが後方を範囲に含む時は早期リターン
		if ( target == MASTER_CARD_ID.TARGET_ME || aSkillParam.SkillParamLink.effect_type != 10 || aSkillParam.SkillParamLink.area_shape == 40 || aSkillParam.SkillParamLink.area_shape == 60 )
		{
			return m_arroundRangeTargetListBuffer;
		}

		// 範囲タイプが「発動者優先」or「味方全体」or「味方ステージ範囲」の場合も早期リターン
		if ( aSkillParam.SkillParamLink.area_shape == 120 || aSkillParam.SkillParamLink.area_shape == 100 || aSkillParam.SkillParamLink.area_shape == 110 )
		{
			return m_arroundRangeTargetListBuffer;
		}

		// 範囲タイプが「バディ込み味方全体」の場合は特殊処理
		if ( aSkillParam.SkillParamLink.area_shape == 80 )
		{
			// Collects the Hero of every player whose GroupId matches this hero's, so this hero is
			// included too; no physics query is made.
			List<AcBattleHeroControl> heroes = AcBattleController.GetAllPlayer();
			for ( int i = 0; i < heroes.Count; ++i )
			{
				if ( heroes[i].Hero.GroupId == Hero.GroupId )
				{
					m_arroundRangeTargetListBuffer.Add( heroes[i].Hero );
				}
			}
			return m_arroundRangeTargetListBuffer;
		}

		// 範囲タイプが「バディ込み敵全体」の場合も特殊処理
		if ( aSkillParam.SkillParamLink.area_shape == 90 )
		{
			// Same as the previous branch with the group test inverted, so only players of other
			// groups are added.
			List<AcBattleHeroControl> heroes = AcBattleController.GetAllPlayer();
			for ( int i = 0; i < heroes.Count; ++i )
			{
				if ( heroes[i].Hero.GroupId != Hero.GroupId )
				{
					m_arroundRangeTargetListBuffer.Add( heroes[i].Hero );
				}
			}
			return m_arroundRangeTargetListBuffer;
		}

		// 範囲タイプが「相手陣地全体（攻撃対象）」の場合も特殊処理
		if ( aSkillParam.SkillParamLink.area_shape == 140 )
		{
			// Land points are added by group alone, with no distance, height or invincibility
			// check.
			List<AcStageLand> landPoints = AcBattleController.GetAllLandPoint();
			for ( int i = 0; i < landPoints.Count; ++i )
			{
				if ( landPoints[ i ].GroupId != Hero.GroupId )
				{
					m_arroundRangeTargetListBuffer.Add( landPoints[ i ] );
				}
			}
			return m_arroundRangeTargetListBuffer;
		}

		// 範囲タイプが「自陣地全体（回復対象）」の場合も特殊処理
		if ( aSkillParam.SkillParamLink.area_shape == 130 )
		{
			List<AcStageLand> landPoints = AcBattleController.GetAllLandPoint();
			for ( int i = 0; i < landPoints.Count; ++i )
			{
				if ( landPoints[i].GroupId == Hero.GroupId )
				{
					m_arroundRangeTargetListBuffer.Add( landPoints[ i ] );
				}
			}
			return m_arroundRangeTargetListBuffer;
		}

		// 範囲タイプが「全陣地（攻撃対象）」の場合も特殊処理
		if ( aSkillParam.SkillParamLink.area_shape == 150 )
		{
			// Every land point is added whatever its group.
			List<AcStageLand> landPoints = AcBattleController.GetAllLandPoint();
			for ( int i = 0; i < landPoints.Count; ++i )
			{
				m_arroundRangeTargetListBuffer.Add( landPoints[ i ] );
			}
			return m_arroundRangeTargetListBuffer;
		}

		// 範囲タイプが「攻撃時に起動し、周囲にいるキャラクター（攻撃対象）」の場合も特殊処理
		if ( aSkillParam.SkillParamLink.area_shape == 160 )
		{
			// Every player's Hero is added, including this hero and allies, with no range, HP or
			// invincibility filter.
			List<AcBattleHeroControl> heroes = AcBattleController.GetAllPlayer();
			for ( int i = 0; i < heroes.Count; ++i )
			{
				m_arroundRangeTargetListBuffer.Add( heroes[ i ].Hero );
			}
			return m_arroundRangeTargetListBuffer;
		}

		// Only shapes not handled above reach this point and use a physics capsule sweep.
		float aRange		= aSkillParam.AreaRange;
		float height		= m_hero.Height;

		Vector3 top			= m_hero.trans.position;
		// The capsule's first point is at the hero's feet and the second is raised by the hero's
		// Height.
		Vector3 bottom		= top;
		bottom.y += height;

		if ( !isArround )
		{
			// 敵がいるときはその方向に固定
			if ( m_targetObj != null )
			{
				// Because forward is passed by ref, the caller's vector is overwritten with the
				// unit direction to the current target.
				forward = m_targetObj.trans.position - m_hero.trans.position;
				forward.Normalize();
			}

			// 直線スキルの対応
			switch ( aSkillParam.SkillParamLink.area_shape )
			{
			case 20:
				// Slides the capsule along forward so it covers a strip instead of a circle.
				// Example: AreaRange 10 and area_param2 4 put the first point 2 ahead and the
				// second 8 ahead, with radius 2, so the hits reach from 0 to 10 along forward and
				// 2 to each side.
				top		+= forward * aSkillParam.SkillParamLink.area_param2 * 0.5f;
				bottom	+= forward * ( aRange - aSkillParam.SkillParamLink.area_param2 * 0.5f );

				aRange = aSkillParam.SkillParamLink.area_param2 * 0.5f;
				break;
			}
		}

		// LAYER_ID_BATTLE_OBJ is assigned in Start, so the mask is only meaningful after Start has
		// run.
		int layerId			= 1 << LAYER_ID_BATTLE_OBJ;

		// The capsule is swept upward by its own height. Only as many hits as
		// m_arroundRangeTargetHitsBuffer holds are reported, and later ones are dropped.
		int hitCount = Physics.CapsuleCastNonAlloc( top, bottom, aRange, Vector3.up, m_arroundRangeTargetHitsBuffer, height, layerId );

		float playerHeight = m_hero.trans.position.y;

		for ( int i = 0; i < hitCount; ++i )
		{
			// Unlike GetArroundRangeTargetObject, this loop does not skip the hero itself.
			AcBattleObject obj = m_arroundRangeTargetHitsBuffer[ i ].collider.gameObject.GetComponent< AcBattleObject >();
			
			// Allies are kept even while invincible. Only invincible objects of another group are
			// skipped.
			if ( obj == null ||		// コンポーネントが無い
			   ( obj.GroupId != m_hero.GroupId && obj.IsMuteki() ) )		// 味方以外で無敵である
			{
				continue;
			}

			// 高さがスキル範囲外のオブジェクトが無効かどうか判定する
			float height_diff = obj.trans.position.y - playerHeight;
			if ( obj.CheckHeight( height_diff ) )
			{
				m_arroundRangeTargetListBuffer.Add( obj );
			}
		}

		return m_arroundRangeTargetListBuffer;
	}

	/// <summary>
	/// 近くにいるターゲットを取得します。
	/// </summary>
	/// <returns>ターゲットオブジェクト</returns>
	public AcBattleObject GetNearTargetObject()
	{
		// The search radius comes from param1 of the HR_SEARCH_AREA master record.
		AcMasterDataAllRecord searchArea = AcMasterDataAll.GetById( "HR_SEARCH_AREA" );
		// The list is the shared buffer filled by GetArroundRangeTargetObject, which already
		// leaves out the hero itself.
		List< AcBattleObject > list = GetArroundRangeTargetObject( searchArea.param1 );

		int targetCount = list.Count;
		if ( targetCount <= 0 ) { return null; }

		Vector3 position = m_hero.trans.position;

		// キャラクター
		AcBattleObject closeObj = null;
		// Holds a squared distance, so it is compared with sqrMagnitude values and never takes a
		// square root.
		float closeDistance = float.MaxValue;

		// 遠いほど優遇される最大の距離
		const float preferFarDistance = 25.0f;
		// The hero's current facing is used as the preferred direction.
		Vector3 forward = m_hero.trans.forward;

		for ( int i = 0; i < targetCount; ++i ) 
		{
			AcBattleObject obj = list[ i ];

			// プレイヤー以外
			if ( obj.Type != TARGET_TYPE.PLAYER ) {
				continue;
			}

			// 味方
			if ( obj.GroupId == m_hero.GroupId ) {
				continue;
			}

			// しんでる
			if ( obj.Hp <= 0 ) {
				continue;
			}

			// 距離が近い方
			Vector3 distance = obj.trans.position - position;
			// Squared distances are compared so no square root is needed.
			float distanceSq = distance.sqrMagnitude;

			// キャラの向いている方向と差分ベクトルの方向が近い方が選ばれやすい
			if ( Vector3.Dot( forward, distance ) < Mathf.Epsilon ) {
				// Targets level with or behind the hero get a flat 25 added to their squared
				// distance. Example: one in front at 6 scores 36 and one behind at 3 scores
				// 9+25=34, so the one behind still wins; at 5 in front (25) against 3 behind (34),
				// the front one wins.
				distanceSq += preferFarDistance;
			}

			// The comparison is strict, so among equal scores the earliest in the list is kept.
			if ( distanceSq < closeDistance ) {
				closeObj = obj;
				closeDistance = distanceSq;
			}
		}

		// Returns null when no living enemy player is in range.
		return closeObj;
	}

	/// <summary>
	/// 周囲攻撃を受ける対象を取得します。
	/// </summary>
	/// <param name="aRange">周囲攻撃の範囲</param>
	/// <returns>対象リスト(自分自身は入って無い)</returns>
	public List< AcBattleObject > GetArroundRangeTargetObject( float aRange )
	{
		float radius		= aRange;
		// The height comes from the damage collider, not from m_hero.Height as in
		// GetSkillRangeTargetObject.
		float height		= m_colliderDamage.height;
		Vector3 top			= m_hero.trans.position;
		Vector3 bottom		= top;
		bottom.y += height;

		int layerId			= 1 << LAYER_ID_BATTLE_OBJ;

		// Sweeps upward in the same way as GetSkillRangeTargetObject but with the plain radius and
		// no shape handling.
		int hitCount = Physics.CapsuleCastNonAlloc( top, bottom, radius, Vector3.up, m_arroundRangeTargetHitsBuffer, height, layerId );

		m_arroundRangeTargetListBuffer.Clear();
		if ( hitCount <= 0 ) {
			return m_arroundRangeTargetListBuffer;
		}

		for ( int i = 0; i < hitCount; ++i )
		{
			AcBattleObject obj = m_arroundRangeTargetHitsBuffer[ i ].collider.gameObject.GetComponent< AcBattleObject >();
			// Colliders without an AcBattleObject and the hero's own collider are skipped. Allies,
			// dead and invincible objects stay in the list.
			if ( obj == null || obj == m_hero ) {
				continue;
			}

			m_arroundRangeTargetListBuffer.Add( obj );
		}

		return m_arroundRangeTargetListBuffer;
	}
	
	/// <summary>
	/// 制圧スキルを起動しているかを判定します。
	/// </summary>
	/// <returns>true:起動している,false:起動していない</returns>
	public bool IsAffectingPassiveSkill()
	{
		// Each passive skill id is checked in one of three ways: by a buff or debuff carrying that
		// id on the hero, by the m_isAffectPassiveSkill flag, or by whether the placed range
		// object exists and is enabled. Any unlisted id reports false.
		switch ( PassiveSkillId )
		{
		case 6000:
		case 6080:
		case 6090:
		case 6100:
		case 6110:
		case 6120:
		case 6130:
		case 6150:
		case 6180:
		case 6190:
		case 6200:
		case 6240:
		case 6250:
		case 6260:
		case 6270:
		case 6280:
			return Hero.IsContainBuffDebuffBySkillId( PassiveSkillId );
		case 6020:
		case 6040:
		case 6060:
		case 6070:
		case 6170:
			return m_isAffectPassiveSkill;
		case 6010:
		case 6030:
		case 6050:
		case 6140:
			return m_passiveSkillRange != null && m_passiveSkillRange.IsEnable();
		case 6160: // マルフェスの場合は判定に使わないのでtrueでもfalseでもどっちでも良い
		default:
			return false;
		}
	}
	
	/// <summary>
	/// パッシブ制圧スキルの有効無効を切り替えます。
	/// </summary>
	/// <param name="flag">切り替え</param>
	public void SetEnablePassiveSkill( bool flag )
	{
		// The groups here do not match those in IsAffectingPassiveSkill one to one. For example,
		// 6150 and 6250 are switched by the flag here but reported from buffs there.
		switch ( PassiveSkillId )
		{
		case 6000:
		case 6190:
			// These ids run ExecPassiveSkill on every call with true, even if it has already run.
			if ( flag ) { ExecPassiveSkill(); }
			m_isAffectPassiveSkill = flag;
			break;
		case 6020:
		case 6040:
		case 6060:
		case 6070:
		case 6150:
		case 6170:
		case 6250:
			// m_bExecPassiveSkill is set at the end of ExecPassiveSkill, so these ids run it only
			// on the first enable, and later calls only change the flag.
			if ( flag && !m_bExecPassiveSkill ) { ExecPassiveSkill(); }
			m_isAffectPassiveSkill = flag;
			break;
		case 6010:
		case 6030:
		case 6050:
		case 6140:
			// A range object is created only when none exists. ExecPassiveSkill assigns one only
			// for the local player and a mount-type skill; otherwise the field stays null, and
			// each call with true runs ExecPassiveSkill again.
			if ( flag && m_passiveSkillRange == null ) { ExecPassiveSkill(); }
			if ( m_passiveSkillRange != null )	{ m_passiveSkillRange.SetEnable( flag ); }
			break;
		case 6080: // 一人の敵に対して一定時間ごとにダメージを与え続ける設置系
			// Disabling removes the hero's buffs and debuffs carrying this skill id instead of
			// toggling a flag.
			if ( flag ) { ExecPassiveSkill(); } else { Hero.RemoveBuffDebuffBySkillId( PassiveSkillId ); }
			break;
		case 6090:
		case 6100:
		case 6110:
		case 6120:
		case 6130:
		case 6180:
		case 6200:
		case 6240:
		case 6260:
		case 6270:
		case 6280:
			// The skill runs only while no buff with its id is on the hero, and a false call does
			// nothing.
			if ( flag && !IsAffectingPassiveSkill() ) { ExecPassiveSkill(); }
			break;
		case 6160: // ミルフェスの場合はISPの継続ダメージ
		default:
			break;
		}
	}

	/// <summary>
	/// パッシブスキルを実行します。
	/// </summary>
	private void ExecPassiveSkill()
	{
		// The passive parameters always come from BattlePlayer's real hero data, whatever
		// PassiveSkillId is.
		AcSkillParamGrowth skillParam		= BattlePlayer.BattleHeroReal.HeroPassiveParamGrowth;

		AttackParam attackParam			= new AttackParam();
		attackParam.sender				= attackParam.owner = m_hero;
		attackParam.param				= new List< float >();
		// CalcSkillPower returns the power and fills attackParam.param through the ref argument,
		// so the list must exist before the call.
		attackParam.power				= AcBattleUtility.CalcSkillPower( BattlePlayer, skillParam.SkillParamLink, skillParam, 1.0f, ref attackParam.param );

		if ( skillParam.SkillParamLink.target == 40 && skillParam.SkillParamLink.area_shape == 30 ) {
			// 自身が対象の直線
			AcBattleController.NotifySkillAttack( this, ref attackParam, skillParam, null, null );
		} else if ( skillParam.SkillParamLink.area_shape == 60 || skillParam.SkillParamLink.area_shape == 40 || skillParam.SkillParamLink.area_shape == 70 || skillParam.SkillParamLink.area_shape == 50 ) {
			// 味方前方・全体とか
			AcBattleBuffDebuffManager.ExecSkill( this, skillParam.SkillParamLink, skillParam );
		} else {
			// 0は本来skillParam.GetSkillIdを参照したほうが良いが互換性がなくなるので変更しない
			for ( int i = 0; i == 0; ++i ) {
				// The loop body runs once, for index 0 only. A skill id of 0 means no skill and
				// nothing is executed.
				int skillId = skillParam.GetSkillId( i );
				if ( skillId == 0 ) {
					continue;
				}

				if ( AcBattleUtility.IsMountTypeBuffDebuff( skillId ) ) {
					// Only the local player creates the range object, so on other clients
					// m_passiveSkillRange stays null for these skills.
					if (IsLocalPlayer) {
						GameObject skillRangeObject = new GameObject("PassiveSkill");
						AcBattleSkillRange skillRangeComponent = skillRangeObject.AddComponent<AcBattleSkillRange>();
						AcSkillParamGrowth.Parameter param = default( AcSkillParamGrowth.Parameter );
						skillParam.GetSkillParam(0, ref param);
						int objectId = GetSkillRangeObjectId();
						// The new range component is set up from parameter slot 0 and a fresh
						// object id from GetSkillRangeObjectId.
						skillRangeComponent.Setup(this, ref attackParam, skillParam, param, objectId, 0, null);
						m_passiveSkillRange = skillRangeComponent;
					}
				} else {
					List<AcBattleObject> attackRangeObject = GetSkillAttackRangeObject(skillParam, m_hero.trans.forward);
					// Walks the list backward so that RemoveAt does not shift entries that have
					// not been checked yet. Dead objects and the hero itself are removed.
					for (int count = attackRangeObject.Count - 1; count >= 0; --count) {
						if (attackRangeObject[count].Hp <= 0 || attackRangeObject[count].Id == this.Hero.Id) {
							attackRangeObject.RemoveAt(count);
						}
					}
					AcBattleController.NotifySkillAttack(this, ref attackParam, skillParam, attackRangeObject, null);
				}
			}
		}

		// Set after every branch, including when the skill id was 0 and nothing ran.
		m_bExecPassiveSkill = true;
	}

	#region Unity methods
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		m_hero				= GetComponent< AcBattleHero >();
		m_heroParam			= GetComponent< AcBattleHeroParam >();
		m_effect			= gameObject.GetComponent< AcBattleHeroEffect >();
		m_custom			= LcUtility.GetOrAddComponent<AcBattleHeroCustom>( gameObject );
		// m_agent and m_colliderAttack are serialized references, normally filled by Reset. They
		// must already be set when Awake runs, or these lines throw.
		m_agentTrans		= m_agent.transform;
		m_attackAreaTrans	= m_colliderAttack.transform;

		// Maps the hash values defined in AcBattleHeroBase to the handler for each action. Each
		// handler takes a float argument.
		m_dicActionFunc = new Dictionary< int, Action<float> >()
		{
			 { AcBattleHeroBase.DeadHash,				ActionDead				}
			,{ AcBattleHeroBase.CaptureHash,			ActionCaptureLand		}
			,{ AcBattleHeroBase.StanHash,				ActionStan				}
			,{ AcBattleHeroBase.MidDamageHash,			ActionMidDamage			}
			,{ AcBattleHeroBase.LargeDamageHash,		ActionLargeDamage		}
			,{ AcBattleHeroBase.DashDamageHash,			ActionDashDamage		}
			,{ AcBattleHeroBase.GameStartHash,			ActionWaitStartGame		}
			,{ AcBattleHeroBase.SpecialSkillHash,		ActionSpecialAttack		}
			,{ AcBattleHeroBase.SpecialSkill_EndHash,	ActionSpecialSkillEnd	}
			,{ AcBattleHeroBase.SkillHash,				ActionSkillAttack		}
			,{ AcBattleHeroBase.AttackHash,				ActionAttack			}
			,{ AcBattleHeroBase.DashAttackHash,			ActionDashAttack		}
			,{ AcBattleHeroBase.RespawnHash,			ActionRespawn			}
			,{ AcBattleHeroBase.HeroActionHash,			ActionHeroAction		}
			,{ AcBattleHeroBase.HeroActionAfterHash,	ActionHeroActionAfter	}
			,{ AcBattleHeroBase.DashSkillJumpHash,		ActionDashSkillJump		}
		};
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	private void Reset()
	{
		// Reset runs in the editor when the component is added or reset, and fills the serialized
		// references from the object's own hierarchy.
		m_agent				= gameObject.GetComponentInChildren< NavMeshAgent >();
		m_colliderDamage	= gameObject.GetComponent< CapsuleCollider >();

		// HACK: 子CapsuleColliderは固定のオブジェクト名で探している
		Transform myTrans	= transform;

		// チャージエリア
		Transform child		= myTrans.FindChild("DischageArea");

		// If a named child is missing, the matching field keeps its previous value.
		if (child != null)
		{
			m_dischargeArea = child.gameObject.GetComponent< CapsuleCollider >();
		}

		// 攻撃エリア
		child				= myTrans.FindChild( "AttackArea" );

		if ( child != null )
		{
			m_colliderAttack = child.gameObject.GetComponent< CapsuleCollider >();
		}

		// ターゲットUI
		child				= myTrans.FindChild( "Shadow" );

		if ( child != null )
		{
			m_targetUi = child.gameObject.GetComponent< AcBattleHeroTargetUI >();
		}
	}
	#endregion // Unity methods
	
	#region AiBattleHeroEventReceiver methods
	/// <summary>
	/// Start this instance.
	/// </summary>
	private IEnumerator Start()
	{
		// Init must come first: the steps below read m_hero.trans and the radii it stores.
		m_hero.Init( this, this );

		// NavMeshAgentは自分自身とは別オブジェクトでいてもらいたいので解放する
		// HACK: 開放した先が同じ親だと良くないのでバトルエリア直下に置く
		// WARNING: NavMeshAgent初期化前に設定
		m_agentTrans.SetParent( m_hero.trans.parent );

		// The local target and the remote position both start at the spawn point, so neither moves
		// the hero on the first frame.
		m_targetPos = m_remotePos = transform.position;
		m_remoteRotY = transform.eulerAngles.y;

		// The damage collider and the discharge area belong to the same hero and must not collide
		// with each other.
		Physics.IgnoreCollision( m_colliderDamage, m_dischargeArea );

		// The smaller of the two radii becomes the hero radius and the larger the discharge
		// radius. Example: discharge 0.5 and damage 0.8 give radius 0.5 and discharge radius 0.8.
		if ( m_dischargeArea.radius < m_colliderDamage.radius )
		{
			m_hero.SetRadius( m_dischargeArea.radius );
			m_hero.SetDischargeRadius( m_colliderDamage.radius );
		} else
		{
			m_hero.SetRadius( m_colliderDamage.radius );
			m_hero.SetDischargeRadius( m_dischargeArea.radius );
		}

		AcMasterDataAllRecord restrictedParamData = AcMasterDataAll.GetById( "HR_RESTRICTED_PARAM" );
		if ( restrictedParamData != null )
		{
			// y is the lowest allowed height, and x and z are the largest allowed absolute x and z
			// used by the out-of-bounds check in Update.
			m_restrictedParam.y = restrictedParamData.param1;
			m_restrictedParam.x = restrictedParamData.param2;
			m_restrictedParam.z = restrictedParamData.param3;
		} else
		{
			// Without the master record the limits are set so that the out-of-bounds check in
			// Update can never trigger.
			m_restrictedParam.y = float.MinValue;
			m_restrictedParam.x = float.MaxValue;
			m_restrictedParam.z = float.MaxValue;
		} 

		AcMasterDataAllRecord guardData = AcMasterDataAll.GetById( "HR_BRAKE_POWER" );
		if ( guardData != null ) {
			m_guardPushRate = guardData.param1;
		}

		AcMasterDataAllRecord hitstopTimeData	= AcMasterDataAll.GetById( "HR_HITSTOP_TIME" );
		// Both hitstop tables take six entries from their records, which are read without a null
		// check.
		m_hitstopTimeTable						= new float[]{ hitstopTimeData.param1, hitstopTimeData.param2, hitstopTimeData.param3, hitstopTimeData.param4, hitstopTimeData.param5, hitstopTimeData.param6 };

		AcMasterDataAllRecord hitstopRateData	= AcMasterDataAll.GetById( "HR_HITSTOP_RATIO" );
		m_hitstopRateTable						= new float[]{ hitstopRateData.param1, hitstopRateData.param2, hitstopRateData.param3, hitstopRateData.param4, hitstopRateData.param5, hitstopRateData.param6 };

		if ( AcBattleController.IsReplayOrSpectate() || !AcBattleController.IsManualPlayer( this ) ) {
			SetHideTargetUIFlag( HideTargetUIFlag.Remote );
		}

		m_targetUi.SetPivot( m_hero.trans );

		LAYER_ID_LANDAREA		= LayerMask.NameToLayer( "LandArea" );
		LAYER_ID_CAPTUREAREA	= LayerMask.NameToLayer( "CaptureArea" );
		LAYER_ID_HIDEAREA		= LayerMask.NameToLayer( "HideArea" );
		LAYER_ID_BATTLE_OBJ		= LayerMask.NameToLayer( "BattleObj" );
		LAYER_ID_DEFAULT		= LayerMask.NameToLayer( "Default" );
		LAYER_ID_BG				= LayerMask.NameToLayer( "StageCollider" );
		LAYER_ID_KILLEROBJ		= LayerMask.NameToLayer( "KillerObj" );
		LAYER_ID_DISCHARGE		= LayerMask.NameToLayer( "DischargeArea" );
		LAYER_ID_ATTACK			= LayerMask.NameToLayer( "Attack" );
		LAYER_ID_BUFFDEBUFFAREA	= LayerMask.NameToLayer( "BuffDebuffArea" );
		LAYER_ID_BULLETOBJ		= LayerMask.NameToLayer( "BulletObj" );
		LAYER_ID_LIVEAREA		= LayerMask.NameToLayer( "LiveArea" );
		// The background mask combines the Default and StageCollider layers.
		LAYER_MASK_BG			= 1 << LAYER_ID_DEFAULT | 1 << LAYER_ID_BG;

		StartCoroutine( StateStart() );

		while (!m_hero.IsReady())
		{
			yield return null;
		}
		// Waits one more frame after the hero reports ready before reading dash capability and
		// seeding state.
		yield return null;
		m_hasDash = m_hero.HasDash();
		// Every slot of the safe-position history starts at the spawn position, so no slot holds a
		// stale value.
		for (int i = 0; i < m_safePositionList.Length; i++)
		{
			m_safePositionList[i] = m_hero.trans.position;
		}
		bool isManualPlayer = AcBattleController.IsManualPlayer(this);
		// Only the manually controlled hero is set to always update its rendering and animation.
		m_hero.SetRenderUpdateAlways(isManualPlayer);
		m_hero.SetAnimationUpdateAlways(isManualPlayer);
	}

	/// <summary>
	/// ゲーム開始前状態です。
	/// </summary>
	/// <returns>コルーチン</returns>
	private IEnumerator StateStart()
	{
		// NOTE: このタイミングで向きをほどほどに補正して空中に浮いたりしないようにだけしておく
		// ゲーム開始前なのでヒーロー演出はない
		UpdateLook( 0.0f );

		yield break;
	}

	private void FixedUpdate()
	{
		{
			Vector3 position = Hero.trans.position;
			// The velocity is the displacement over one physics step and is not divided by time.
			m_Velocity = position - m_PrevPosition;
			m_PrevPosition = position;
		}

		if ( m_hero.IsReady() ) {
			// The hero's local time scale slows or speeds its movement independently of the global
			// step.
			float deltaTime = Time.fixedDeltaTime * m_hero.localTimeScale;
			UpdatePush( deltaTime );
			UpdateMove( deltaTime );
		}

		// メンバ変数クリア
		m_wallList.Clear();
		// These per-step collections are emptied after movement, so each physics step starts from
		// empty.
		m_attackTargetList.Clear();
		m_enteredCapturingLand	= null;
		m_enteredBuffDebuffArea.Clear();
		m_beltConveyorList.Clear();

		if ( !m_isInWall ) {
			// Shifts the history one slot toward the end and puts the newest position at index 0.
			// Example with three slots: [a,b,c] becomes [now,a,b]. Positions are recorded only
			// while the hero was not in a wall during this step.
			for ( int i = m_safePositionList.Length - 1; i >= 1; --i ) {
				m_safePositionList[ i ] = m_safePositionList[ i - 1 ];
			}
			m_safePositionList[ 0 ] = m_hero.trans.position;
		}
		// Cleared each step, so it must be set again during the next step to keep blocking the
		// history.
		m_isInWall = false;

		m_enteredLiveAreaSettingList.Clear();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if ( !m_hero.IsReady() ) { return; }

		float deltaTime = m_hero.deltaTime;

		if ( !IsLocalPlayer ) {
			// A remote hero follows only a living player target.
			if ( m_targetObj != null && m_targetObj.Type == TARGET_TYPE.PLAYER && m_targetObj.Hp > 0 ) {
				m_targetPos = m_targetObj.trans.position;
				SetDestination( ref m_targetPos );
			}
		} else {
			if ( IsEnableAI() == false || IsNonControllableAI() == true ) {
				if ( m_targetObj != null ) {
					// A local hero without active AI keeps chasing non-player targets and living
					// players.
					if ( m_targetObj.Type != TARGET_TYPE.PLAYER || m_targetObj.Hp > 0 ) {
						m_targetPos = m_targetObj.trans.position;
						SetDestination( ref m_targetPos );
					}
				}
			}

			if ( m_hero.Hp > 0 )
			{
				Vector3 position = m_hero.trans.position;
				// Leaving the allowed volume kills the hero with a FALL attack equal to its MaxHp.
				// Example: with a limit of -10 on y, a height of -12 triggers it.
				if ( position.y < m_restrictedParam.y || Mathf.Abs( position.x ) > m_restrictedParam.x || Mathf.Abs( position.z ) > m_restrictedParam.z )
				{
					AttackParam attackParam	= new AttackParam();
					attackParam.owner		= attackParam.sender = m_hero;
					attackParam.power		= m_hero.MaxHp;
					attackParam.attr		= battle.ATK_ATTR.FALL;

					m_hero.SendAttack( ref attackParam );
				}
			}
		}

		if ( Singleton< AcBattleTimeScaleManager >.IsValid 
			&& Singleton< AcBattleTimeScaleManager >.Instance.IsFreezeTime() ) {
			if ( m_hero.Hp <= 0 ) {
				// During frozen time, a dead hero's model goes to the Default layer and a living
				// one's to KillerObj.
				m_hero.ChangeModelLayer( LAYER_ID_DEFAULT );
			} else {
				m_hero.ChangeModelLayer( LAYER_ID_KILLEROBJ );
			}
		}

		ApplyBuffDebuff();
		UpdatePassiveSkill();

		UpdateTarget();

		if ( IsLocalPlayer ) {
			// The attack target takes precedence over the current target, and 0 means there is
			// neither.
			if ( m_attackTarget != null ) {
				TargetGenerateCount = m_attackTarget.GenerateCount;
			} else if ( m_targetObj != null ) {
				TargetGenerateCount = m_targetObj.GenerateCount;
			} else {
				TargetGenerateCount = 0;
			}
		}
		
		UpdateState( deltaTime );
		UpdateDamage();


		if ( AcBattleController.IsManualPlayer( this ) ) {
			++m_nearObjUpdateCounter;
			const int UPDATE_INTERVAL = 10;
			// When the counter reaches UPDATE_INTERVAL, the NearObj link is cleared on both sides
			// if the other hero points back. The counter is not reset in this method.
			if ( m_nearObjUpdateCounter >= UPDATE_INTERVAL ) {
				if ( m_hero.NearObj != null ) {
					AcBattleHero battleHero = m_hero.NearObj as AcBattleHero;
					if ( battleHero != null ) {
						if ( battleHero.NearObj == m_hero ) {
							battleHero.NearObj = null;
						}
					}
					m_hero.NearObj = null;
				}
			}
		}

		// アクションの切り替えを最初に処理しておく
		CheckActionBranch();

		// Runs after CheckActionBranch so that an action switched this frame is updated in the
		// same frame.
		UpdateAction( deltaTime );
		UpdateLook( deltaTime );

		// 実行が終わったらフラグ解除
		if ( m_UnleashTimer > Mathf.Epsilon )
		{
			// 覚醒フリーズタイマー更新
			m_UnleashTimer -= deltaTime;
			if ( m_UnleashTimer <= Mathf.Epsilon ) { m_UnleashTimer = 0.0f; }
		}
		
		// ヒーロー固有スキル終了待機時間を更新
		if ( m_specialSkillEndTimer > 0.0f )
		{
			// This timer uses the game timer's deltaTime rather than the hero's scaled deltaTime.
			m_specialSkillEndTimer -= AcGameTimer.Game.deltaTime;
			if( m_specialSkillEndTimer <= Mathf.Epsilon ) { m_specialSkillEndTimer = 0.0f; }
		}

		// These one-frame triggers are cleared only after state, damage and action have read them
		// this frame.
		m_trigAttacked				= false;
		m_trigSkills.Clear();
		m_trgBackStep				= false;
		m_ignorePullAndPushOneFrameOnWarp = false;

		UpdateMovingDistance();
	}

	/// <summary>
	/// Raises the late update event.
	/// </summary>
	private void LateUpdate()
	{
		// Runs after every Update, so the UI follows the hero's final position for the frame.
		UpdateTargetUI();
	}
	#endregion // AiBattleHeroEventReceiver methods
}
