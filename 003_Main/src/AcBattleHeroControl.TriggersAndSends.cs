/*
 * Drives a hero's per-frame dash-attack, back-step and move states, and handles the physics
 * callbacks, animation events and push forces that feed them. When the state tag changes, each
 * action first calls ResetStateFlag, which clears per-state triggers and, for the local player,
 * reports the end of an attack over the network. Trigger and collision callbacks fill shared
 * lists: attack targets, buff/debuff areas, live-area settings, wall normals and belt conveyors.
 * Animation events set m_trigAttacked, m_atkRate and m_atkAttr through SendAttack, and
 * ActionDashAttack reads them to build the hit. UpdateState loads move and camera parameters from
 * master data, and UpdatePush turns the queued pushes into a force.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using battle;
using AcMasterDataParam = AcMasterDataAllRecord;

/// <summary>
/// ヒーローのコントローラ
/// </summary>
public partial class AcBattleHeroControl : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
	/// <summary>
	/// ダッシュ攻撃
	/// </summary>
	/// <param name="dt"></param>
	private void ActionDashAttack(float dt)
	{
		// On the first frame of a new state tag, per-state flags are cleared and the current
		// compass target is latched as the attack target, so later target changes do not redirect
		// this dash hit.
		if (m_hero.TrigChangeStateTag() == true)
		{
			ResetStateFlag();
			m_trgDashAttaking = false;

			// 攻撃対象確定
			m_attackTarget = m_targetObj;

			if (IsLocalPlayer == true)
			{
				// Only the local player sends the dash start. With no target, the end point is one
				// unit along the hero's forward vector, and type NONE with id 0 is sent. The
				// stored GenerateCount is copied into the hit parameters later.
				TargetGenerateCount = (m_targetObj != null) ? m_targetObj.GenerateCount : 0;

				Vector3 start_pos = m_hero.trans.position;
				Vector3 end_pos = (m_targetObj != null) ? m_targetObj.trans.position : start_pos + m_hero.trans.forward;

				battle.TARGET_TYPE target_type = (m_targetObj != null) ? m_targetObj.Type : battle.TARGET_TYPE.NONE;
				int target_id = (m_targetObj != null) ? m_targetObj.Id : 0;

				AcNetworkController.SendActionDashAttack(target_type, target_id, TargetGenerateCount, ref start_pos, ref end_pos, UserId);
			}
		}

		if (Hero.IsFreezeDebuff())
		{
			// FREEZEになったらターゲットを解除し以降のContactを無視する。
			m_attackTarget = null;
		}

		// The trigger is set by SendAttack from an animation event, which also stores the rate and
		// attribute bits used below. A hit is built only while a latched target remains; freezing
		// or RemoveAttackTarget can null it first.
		if (IsTrigAttacked() == true)
		{
			if (m_attackTarget != null)
			{
				//実際にContactしたObjの表示用に", lastAttackを消さない
				m_hitObjects.Clear();

				AttackParam param = new AttackParam();

				param.owner = m_hero;
				param.sender = m_hero;
				param.targetGenerateCount = TargetGenerateCount;
				param.from_pos = m_hero.trans.position;
				param.to_pos = m_attackTarget.trans.position;
				param.hit_pos = AcBattleUtility.CalcAttackHitPosition(m_hero, m_attackTarget);

				param.id = BattlePlayer.GetRoleType();
				// Pre-increment, so each hit built here gets a fresh id; starting from a count of
				// 0, the first id is 1.
				param.object_id = ++m_attackCount;
				param.attr_ratio = m_battlePlayer.BattleHeroReal.TotalAttributeRatio;
				if (BattlePlayer.BattleHeroReal.EquipCardRealLink != null)
				{
					param.attr = AcGameUtility.ConvertCardAttrToAtkAttr((EAttributeType)BattlePlayer.BattleHeroReal.EquipCardRealLink.MdCardRecordLink.attr_type);
				}
				else
				{
					param.attr = battle.ATK_ATTR.NONE;
				}
				// Attribute bits accumulate by OR: the card attribute or NONE, UNLEASH while
				// unleashed, DASH always, then the raw bits passed to SendAttack.
				if (IsInUnleash == true)
				{
					param.attr |= battle.ATK_ATTR.UNLEASH;
				}
				param.attr |= battle.ATK_ATTR.DASH;
				param.attr |= (battle.ATK_ATTR)m_atkAttr;

				// Both size checks can match, and then two parameter sets are added, each carrying
				// the hero's dash push and push time. Either match also sets DAMAGE_SKILL.
				if (AcBattleUtility.HasAttackAttribute((ATK_ATTR)m_atkAttr, ATK_ATTR.DAMAGE_LARGE) == true)
				{
					param.AddParam(11, 0.0f, HeroReal.TotalDashAttackPush, HeroReal.HeroRecordLink.at_push_time, 0.0f);
					param.attr |= ATK_ATTR.DAMAGE_SKILL;
				}
				if (AcBattleUtility.HasAttackAttribute((ATK_ATTR)m_atkAttr, ATK_ATTR.DAMAGE_MIDIUM) == true)
				{
					param.AddParam(13, 0.0f, HeroReal.TotalDashAttackPush, HeroReal.HeroRecordLink.at_push_time, 0.0f);
					param.attr |= ATK_ATTR.DAMAGE_SKILL;
				}

				param.SetSkillRecordId(BattlePlayer.BattleHeroReal.HeroActionParamGrowth.SkillParamLink.id);

				// Example: TotalAttack 100, DashAttackPowerRate 1.5 and m_atkRate 2 give 300.
				// While unleashed it is multiplied by the HR_JUSTHIT param2, so 1.2 would give
				// 360. Buffs and debuffs are then applied, filtered by the final attribute bits.
				float power = m_battlePlayer.BattleHeroReal.TotalAttack * m_battlePlayer.BattleHeroReal.HeroRecordLink.DashAttackPowerRate * m_atkRate;

				if (IsInUnleash == true)
				{
					AcMasterDataParam master = AcMasterDataAll.GetById("HR_JUSTHIT");
					power *= master.param2;
				}

				power = AcBattleUtility.CalcBuffDebuffParam(power, Hero.GetBuffDebuffList(), EBuffDebuffPotencyType.Attack | EBuffDebuffPotencyType.AttrAttack, (int)param.attr);

				// Truncated to int and never below 1: a buffed value of 0.4 still deals 1 damage.
				param.power = (int)Mathf.Max(power, 1);

				// param goes by ref, so HitStop reads the power as NotifyAttack left it.
				AcBattleController.NotifyAttack(this, m_attackTarget, ref param);

				HitStop(param.power);

				//通常攻撃にパッシブがかかる
				{
					// Only one passive id adds an extra effect here. It builds a second
					// AttackParam that shares the owner and the positions of the dash hit, fills
					// it from up to three of the passive's parameter sets, and sends it as a skill
					// attack on the single latched target.
					AcSkillParamGrowth growth = BattlePlayer.BattleHeroReal.HeroPassiveParamGrowth;
					switch (growth.SkillParamLink.id)
					{
						case 6160:
							{
								AttackParam sub_param = new AttackParam();
								sub_param.owner = param.owner;
								sub_param.sender = param.sender;
								sub_param.from_pos = param.from_pos;
								sub_param.to_pos = param.to_pos;
								sub_param.hit_pos = param.hit_pos;

								AcSkillParamGrowth.Parameter skill_param = new AcSkillParamGrowth.Parameter();
								for (int i = 0; i < 3; i++)
								{
									growth.GetSkillParam(i, ref skill_param);
									sub_param.AddParam(skill_param);
									// After each set is added, a trailing entry that leaves the
									// count one above a multiple of five is removed; for example,
									// a count of 6 drops to 5.
									if (sub_param.param.Count % 5 == 1)
									{
										sub_param.param.RemoveAt(sub_param.param.Count - 1);
									}
								}

								sub_param.SetSkillRecordId(growth.SkillParamLink.id);

								List<AcBattleObject> attack_targets = new List<AcBattleObject>() { m_attackTarget };
								AcBattleController.NotifySkillAttack(this, ref sub_param, growth, attack_targets);
							}
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// バックステップ
	/// </summary>
	/// <param name="dt"></param>
	private void ActionBackStep(float dt)
	{
		// The back step is sent to the network once, on state entry, by the local player. The nav
		// destination is refreshed every frame.
		if (m_hero.TrigChangeStateTag() == true)
		{
			ResetStateFlag();

			if (IsLocalPlayer == true)
			{
				AcNetworkController.SendActionBackStep(UserId);
			}
		}

		SetDestination(ref m_targetPos);
	}

	/// <summary>
	/// 移動
	/// </summary>
	/// <param name="dt"></param>
	private void ActionMove(float dt)
	{
		// On entering a dash, the dash-attack trigger is cleared, and the target UI is hidden
		// through the Dash bit when the threshold check fails. Entering a dash skill jump clears
		// that trigger.
		if (m_hero.TrigChangeStateTag() == true)
		{
			ResetStateFlag();

			if (m_hero.IsDashing() == true)
			{
				m_trgDashAttaking = false;
				
				// 攻撃対象がなくなったらホーロウを非表示に戻す。
				if( !CheckDashAttackThreshhold() )
					SetHideTargetUIFlag( HideTargetUIFlag.Dash );
			}
			if (m_hero.IsDashSkillJumping() == true)
			{
				m_trgDashSkillJump = false;
			}
		}

		SetDestination(ref m_targetPos);

		// The timer grows only while moving or dashing with dash input held. ResetStateFlag zeroes
		// it once the hero is neither moving nor dashing.
		if (m_hero.IsMoving() == true || m_hero.IsDashing() == true)
		{
			if( m_isInputDash )
				m_dashingTimer += dt;
		}

		// For the manually controlled hero, the dash effect is created once, attached to the
		// hero's transform, and its emission is re-enabled on each dashing frame. ResetStateFlag
		// turns emission off without destroying the effect.
		if (AcBattleController.IsManualPlayer(this) == true)
		{
			if (m_hero.IsDashing() == true)
			{
				if (m_goDashFx == null)
				{
					m_goDashFx = Singleton<AcBattleFactory>.Instance.CreateEffect("fx_hero_dash00", Vector3.zero, Quaternion.identity, Vector3.one, 1f, m_hero.trans, true);
					m_paticleDashFx = m_goDashFx.GetComponentsInChildren<ParticleSystem>();
				}
				
				if (m_paticleDashFx != null)
				{
					int num = m_paticleDashFx.Length;
					for (int i = 0; i < num; i++)
					{
						ParticleSystem.EmissionModule emission = m_paticleDashFx[i].emission;
						emission.enabled = true;
					}
				}
				
				// 攻撃対象がいないときは無視する
				if( CheckDashAttackThreshhold() )
					ResetHideTargetUIFlag( HideTargetUIFlag.Dash );
			}

			// Once the counter reaches 10, it resets and the near-object pairing is rebuilt. The
			// old link is broken only when the old neighbour still points back here. The new
			// neighbour, if it is a hero, is pointed back at this hero so that the link stays
			// mutual.
			if (m_nearObjUpdateCounter >= 10)
			{
				m_nearObjUpdateCounter = 0;
				//	お互いがお互いのNearObjだった場合にのみクリアする
				if (m_hero.NearObj != null)
				{
					var ai_hero_obj = m_hero.NearObj as AcBattleHero;
					if (ai_hero_obj != null)
					{
						if (ai_hero_obj.NearObj == m_hero)
						{
							ai_hero_obj.NearObj = null;
						}
					}
				}

				m_hero.NearObj = GetNearTargetObject();

				if (m_hero.NearObj != null)
				{
					var neighbor_ai_hero_obj = m_hero.NearObj as AcBattleHero;
					if (neighbor_ai_hero_obj != null)
					{
						neighbor_ai_hero_obj.NearObj = m_hero;
					}
				}
			}
		}
		else
		{
			// A hero that is not manually controlled drops its dash effect, and both references
			// are cleared so that the effect is rebuilt if manual control returns.
			if (m_goDashFx != null)
			{
				Destroy(m_goDashFx);
				m_goDashFx = null;
				m_paticleDashFx = null;
			}
		}
	}

	/// <summary>
	/// 当たり判定進入
	/// </summary>
	/// <param name="aOther"></param>
	private void OnTriggerEnter(Collider aOther)
	{
		// Dispatches on the collider's layer. Land and capture areas share the AcStageLandArea
		// component but notify different Land entry points. Other layers are ignored on enter.
		int layer_id = aOther.gameObject.layer;
		if (layer_id == LAYER_ID_LANDAREA)
		{
			AcStageLandArea area = aOther.gameObject.GetComponent<AcStageLandArea>();
			if (area != null)
			{
				area.Land.OnEnter(m_hero);
			}
		}
		else if (layer_id == LAYER_ID_CAPTUREAREA)
		{
			AcStageLandArea area = aOther.gameObject.GetComponent<AcStageLandArea>();
			if (area != null)
			{
				area.Land.OnEnterCaptureArea(this);
			}
		}
	}

	/// <summary>
	/// 当たり判定進入中
	/// </summary>
	/// <param name="aOther"></param>
	private void OnTriggerStay(Collider aOther)
	{
		// Runs on every physics step while the colliders overlap. In a hide area, the two named
		// respawn areas hide only the matching group, and any other hide area hides every hero.
		// OnTriggerExit undoes it.
		int layer_id = aOther.gameObject.layer;
		if (layer_id == LAYER_ID_HIDEAREA)
		{
			switch (aOther.name)
			{
				case "RespawnArea1":
					if (m_hero.GroupId == 1)
					{
						m_hero.SetHide(true);
					}
					break;
				case "RespawnArea2":
					if (m_hero.GroupId == 2)
					{
						m_hero.SetHide(true);
					}
					break;
				default:
					m_hero.SetHide(true);
					break;
			}
		}
		else if (layer_id == LAYER_ID_DISCHARGE)
		{
			// Adds a horizontal unit vector pointing away from the collider's centre. For example,
			// a hero at (3,0,4) from a centre at the origin adds (0.6,0,0.8), so overlapping
			// colliders sum their directions.
			Vector3 vec = m_hero.trans.position - aOther.bounds.center;
			vec.y = 0.0f;
			vec.Normalize();
			m_dischargeVec += vec;
		}
		else if (layer_id == LAYER_ID_ATTACK)
		{
			// The attack collider's parent carries the other hero's controller. When that hero is
			// alive and on another team, and this hero is ready, alive and not hidden, this hero
			// becomes one of its targets. The else branch runs only when the outer check fails,
			// such as no controller or this hero not ready.
			AcBattleHeroControl other = aOther.transform.parent.gameObject.GetComponent<AcBattleHeroControl>();

			if (other != null
				&& other.Hero != null
				&& m_hero != null
				&& m_hero.IsReady()
				&& m_hero.Hp > 0)
			{
				if (other.Hero.GroupId != m_hero.GroupId && other.Hero.Hp > 0)
				{
					if (m_hero.IsHide() == false)
					{
						other.AddAttackTarget(m_hero);
					}
				}
			}
			else
			{
				AcBattleBuffDebuffArea area = aOther.gameObject.GetComponent<AcBattleBuffDebuffArea>();
				if (area != null)
				{
					area.AddTargetListHero(this);
				}
				else
				{
					AcBattleSkillBullet bullet = aOther.gameObject.GetComponent<AcBattleSkillBullet>();
					//自分がGroupIdと同じ場合でも、隠れている場合は攻撃判定に入らない
					if (bullet != null && m_hero.IsHide() == false)
					{
						bullet.Enter(m_hero);
					}
				}
			}
		}
		else if (layer_id == LAYER_ID_BUFFDEBUFFAREA)
		{
			// Recorded only when the area's height check passes. IsInArea reads this collection
			// and LeaveAllBuffDebuffArea empties it.
			AcBattleBuffDebuffArea area = aOther.gameObject.GetComponent<AcBattleBuffDebuffArea>();

			if (area != null && area.CheckHeight(m_hero))
			{
				m_enteredBuffDebuffArea.Add(area);
				area.AddEnterdHero(this);
			}
		}
		else if (layer_id == LAYER_ID_CAPTUREAREA)
		{
			// Only land owned by another group is recorded as the land being captured.
			AcStageLandArea area = aOther.gameObject.GetComponent<AcStageLandArea>();
			if (area != null)
			{
				if (area.Land != null)
				{
					if (area.Land.GroupId != m_hero.GroupId)
					{
						m_enteredCapturingLand = area.Land;
					}
				}
			}
		}
		else if (layer_id == LAYER_ID_LIVEAREA)
		{
			// Each live-area setting is kept once, however many steps the overlap lasts.
			AcStageLiveArea area = aOther.gameObject.GetComponent<AcStageLiveArea>();
			if (area != null)
			{
				if (area.LinkSetting != null)
				{
					if (!m_enteredLiveAreaSettingList.Contains(area.LinkSetting))
					{
						m_enteredLiveAreaSettingList.Add(area.LinkSetting);
					}
				}
			}
		}
		else if( layer_id == LAYER_ID_DEFAULT || layer_id == LAYER_ID_BULLETOBJ )
		{
			//NavMeshObstacle 突撃ライン上にいる時の判定処理追加
			//地形オブジェクトに置かれたコンベア
			AddBeltConveyorList( aOther.gameObject );
		}
	}

	/// <summary>
	/// Null and duplicate targets are ignored, so each stay step can call this without growing the
	/// list.
	/// </summary>
	public void AddAttackTarget(AcBattleObject aTarget)
	{
		if (aTarget == null)
		{
			return;
		}

		if (!m_attackTargetList.Contains(aTarget))
		{
			m_attackTargetList.Add(aTarget);
		}
	}

	/// <summary>
	/// Besides removing the target from the list, it clears the compass target and the latched
	/// attack target when either is the same object, so a dash hit already in progress finds no
	/// target.
	/// </summary>
	public void RemoveAttackTarget(AcBattleObject aTarget)
	{
		if (aTarget == null)
		{
			return;
		}

		// 現在のターゲットが取りなくなる時にターゲットを解除する
		m_attackTargetList.Remove(aTarget);
		if (aTarget == m_targetObj)
		{
			AcBattleController.SetCompassTarget(this, null);
		}
		if (aTarget == m_attackTarget)
		{
			m_attackTarget = null;
		}
	}

	/// <summary>
	/// 当たり判定から脱出
	/// </summary>
	/// <param name="aOther"></param>
	private void OnTriggerExit(Collider aOther)
	{
		// Mirrors OnTriggerEnter for land and capture areas. Leaving any hide area resets hiding,
		// whichever area set it.
		int layer_id = aOther.gameObject.layer;
		if (layer_id == LAYER_ID_LANDAREA)
		{
			AcStageLandArea area = aOther.gameObject.GetComponent<AcStageLandArea>();
			if (area != null)
			{
				area.Land.OnLeave(m_hero);
			}
		}
		else if (layer_id == LAYER_ID_CAPTUREAREA)
		{
			AcStageLandArea area = aOther.gameObject.GetComponent<AcStageLandArea>();
			if (area != null)
			{
				area.Land.OnLeaveCaptureArea(this);
			}
		}
		else if (layer_id == LAYER_ID_HIDEAREA)
		{
			m_hero.ResetHide();
		}
	}

	/// <summary>
	/// 衝突中
	/// </summary>
	/// <param name="aOther"></param>
	private void OnCollisionStay(Collision aOther)
	{
		// Keeps the contact normal closest to horizontal. Normals within 30° of straight up or
		// down (|dot| > 0.866) are skipped, and each accepted normal lowers the threshold to its
		// own |dot|. For example, contacts at 0.5 then 0.7 keep the first, because 0.7 > 0.5. A
		// penetration deeper than 0.2 sets m_isInWall.
		int contact_num = aOther.contacts.Length;
		float cos30 = Mathf.Cos(30f * Mathf.Deg2Rad);
		Vector3 tmp_normal = Vector3.zero;
		bool normal_set = false;
		for (int i = 0; i < contact_num; i++)
		{
			Vector3 normal = aOther.contacts[i].normal;
			if (aOther.contacts[i].separation < -0.2f)
			{
				m_isInWall = true;
			}

			float cos_y = Mathf.Abs(Vector3.Dot(normal, Vector3.up));
			if (cos_y > cos30)
			{
				continue;
			}

			tmp_normal = normal;
			cos30 = cos_y;
			normal_set = true;
		}

		if (normal_set == true)
		{
			// At most one wall normal per collision per step is added.
			m_wallList.Add(tmp_normal);
		}

		// Layer「Default」「BulletObj」のゲームObjは次の３パターンから同時に呼ばれ、OnTriggerStayでのBeltConveyorリスト追加処理と競合してしまい
		// BeltConveyorが処理されない場合があったので、下記の場所からもリスト追加処理呼び出しを追加しました
		//		OnTriggerEnter
		//		OnTriggerStay
		//		OnCollisionStay
		//NavMeshObstacle 突撃ライン上にいる時の判定処理追加
		//地形オブジェクトに置かれたコンベア
		AddBeltConveyorList( aOther.gameObject );
	}

	//突撃ライン上にいる時の判定処理追加
	//指定したゲームオブジェクトが、突撃ライン動作対象だったらリストに追加する
	//地形オブジェクトに置かれたコンベア
	private void AddBeltConveyorList( GameObject obj )
    {
		// A conveyor is added only if it is tagged, has the component, is not yet listed and
		// targets this hero's group. The three skill and action priorities also skip invincible or
		// hidden heroes, and any other priority is always added.
		if( !obj.CompareTag( "BeltConveyor" ) )
        {
			return;
        }

		AcBeltConveyor conveyor = obj.GetComponent<AcBeltConveyor>();
		if( null == conveyor )
        {
			return;
        }

		if( m_beltConveyorList.Contains( conveyor ) )
        {
			//既に追加済み
			return;
        }

		if( !conveyor.IsTargetGroupId( (EGroupId)Hero.GroupId ) )
        {
			//引っ張り対象外
			return;
        }

		//無条件反映ベルトコンベア以外は このヒーローがGhostStateの場合、すごく遠くに引っ張られ続けるので注意して下さい。無力化モードの場合は防止の為、無力化状態の場合は引っ張られないようにします
		switch ( conveyor.priority )
        {
			case PULL_PRIORITY.SKILL:
			case PULL_PRIORITY.HERO_ACTION:
			case PULL_PRIORITY.HERO_SKILL:
			{
				if ( Hero.IsMuteki() ){ return; } // No Target mode
				if ( Hero.IsHide() ){ return; } // Hide mode
			}
			break;
        }

		m_beltConveyorList.Add( conveyor );
    }

	public bool IsInArea(AcBattleBuffDebuffArea aArea)
	{
		return m_enteredBuffDebuffArea.Contains(aArea);
	}

	public void LeaveAllBuffDebuffArea()
	{
		m_enteredBuffDebuffArea.Clear();
		return;
	}

	/// <summary>
	/// Called from animation events. The trigger, rate and attribute bits are stored for
	/// ActionDashAttack to use when it builds the hit.
	/// </summary>
	public void SendAttack(float aAtkRate, int aAttr)
	{
		m_trigAttacked = true;
		m_atkRate = aAtkRate;
		m_atkAttr = aAttr;
	}

	public bool IsTrigAttacked()
	{
		return m_trigAttacked;
	}

	/// <summary>
	/// Each call queues one trigger. GetTrigSkills returns the list instance itself, so callers see
	/// and can change the queued entries.
	/// </summary>
	public void SendSkill(int aIndex, float aAtkRate, int aAttr)
	{
		HeroSkillTrig trig = new HeroSkillTrig();
		trig.index = aIndex;
		trig.atk_rate = aAtkRate;
		trig.atk_attr = aAttr;

		m_trigSkills.Add(trig);
	}

	public List<HeroSkillTrig> GetTrigSkills()
	{
		return m_trigSkills;
	}

	/// <summary>
	/// EnterAttackRigid takes effect only while an attack is running, but ExitAttackRigid always
	/// clears the flag. Event types not listed here are ignored.
	/// </summary>
	public void SendTrg(HeroTrgEvent aTrig)
	{
		switch (aTrig.type)
		{
			case HeroTrgEvent.Type.EntryMuteki:
				m_hero.SetMuteki(true);
				break;
			case HeroTrgEvent.Type.ExitMuteki:
				m_hero.ResetMuteki();
				break;
			case HeroTrgEvent.Type.EnableCancelSkill:
				EnableCancelSkill(true);
				break;
			case HeroTrgEvent.Type.DisableCancelSkill:
				EnableCancelSkill(false);
				break;
			case HeroTrgEvent.Type.EnterAttackRigid:
				if (m_isAttacking == true)
				{
					m_isAttackRigid = true;
				}
				break;
			case HeroTrgEvent.Type.ExitAttackRigid:
				m_isAttackRigid = false;
				break;
			case HeroTrgEvent.Type.ReleaseFixedLod:
				m_hero.ReleaseFixedLODLevel();
				break;
		}
	}

	public void SendSE(string aName)
	{
		m_effect.PlayAnimationEventSE(aName);
	}

	public void SendEffect(string aName)
	{
		m_effect.PlayAnimationEventEffect(aName);
	}

	public void SetEmitterPos(string aName)
	{
		m_effect.SetEmitterPos(aName);
	}

	public void SendEffect(Transform aBase, string aName, ref Vector3 aOffset, ref Vector3 aOffrot, ref Vector3 aOffscale, float aParticleScale, bool aIsAttach, HeroAttachType aAttachType, uint aFlag, int overrideId )
	{
		// 手動操作判定
		if (TimelineEvent.IsEventFlag(aFlag, EventFlag.OnlyManual) == true)
		{
			// OnlyManual plays only for the manual player and OnlyRemote only for the others, so
			// if both flags are set nothing plays.
			if( !AcBattleController.IsManualPlayer(this) == true )
            {
				return;
            }
		}
		// 非手動操作判定
		if (TimelineEvent.IsEventFlag(aFlag, EventFlag.OnlyRemote) == true)
		{
			if (AcBattleController.IsManualPlayer(this) == true)
            {
				return;
            }
		}

		m_effect.SendEffect(aBase, aName, ref aOffset, ref aOffrot, ref aOffscale, aParticleScale, aIsAttach, aAttachType, overrideId );
	}

	public void SendSkillEffect(Transform aBase, string aName, ref Vector3 aOffset, ref Vector3 aOffrot, ref Vector3 aOffscale, float aParticleScale, bool aIsAttach, HeroAttachType aAttachType,  uint aFlag, int overrideId )
	{
		//スキルコストのエフェクト再生
		// 手動操作判定
		if( TimelineEvent.IsEventFlag( aFlag, EventFlag.OnlyManual ) == true )
		{
			if( !AcBattleController.IsManualPlayer( this ) == true )
			{
				return;
			}
		}
		// 非手動操作判定
		if( TimelineEvent.IsEventFlag( aFlag, EventFlag.OnlyRemote ) == true )
		{
			if( AcBattleController.IsManualPlayer( this ) == true )
			{
				return;
			}
		}

		// No skill effect plays for a hero that is dead or dying.
		if( Hero.Hp <= 0 || Hero.IsDeadReserve() || Hero.IsDeading() )
		{
			return;
		}

		AcSkillParamGrowth skill_param_growth = GetSkillParamGrowth();
		// When a card-guard filter skill is active while a guard effect setting exists, the effect
		// is dropped.
		if ( ( skill_param_growth != null ) )
		{
			//スキルフィルタ(被カードガードスキルはキャンセル)
			if ( ( skill_param_growth.SkillParamLink.skill_filter_type == (int)AcMasterDataDefineLabel.SkillFilterType.GUARD_RECEIVE_CARD ) && ( guardEffectSetting != null ) )
			{
				//スキルフィルタが被カードの時、フィルタ後のガード演出が再生中だったらキャンセル
				return;
			}

			//移動系等のエフェクト名ローカルテーブルから取得する分は再取得しない
			switch ( skill_param_growth.SkillParamLink.skill_type1 )
			{
				// Move-type skills swap the requested name for a fixed base effect.
				case (int)AcMasterDataDefineLabel.SkillType1.REMOTE_MOVE:	//760
				case (int)AcMasterDataDefineLabel.SkillType1.BOARD_MOVE:	//770
				case (int)AcMasterDataDefineLabel.SkillType1.WIREFRAMING:	//780
					aName = "fx_skill_base_oneself00_01";
					break;
			}
		}

		//スキルエフェクトからガード演出は再生禁止
		if( aName.StartsWith("fx_skill_guard_") == true )
		{
			return;
		}

		// The card attribute comes from m_execCardSlot, which ResetStateFlag sets to -1 once no
		// skill attack is running.
		m_effect.SendSkillEffect( aBase, aName, ref aOffset, ref aOffrot, ref aOffscale, aParticleScale, aIsAttach, aAttachType, BattlePlayer.GetCardAttribute(m_execCardSlot), skill_param_growth, m_execCardSlot, m_hero.IsSpecialAttaking(), overrideId );
	}
	
	public void SendSE(Transform aBase, string aName, float aPitch, int aGroupId, ref Vector3 aOffset, bool aIsAttach, uint aFlag )
	{
		// 手動操作判定
		if (TimelineEvent.IsEventFlag(aFlag, EventFlag.OnlyManual) == true)
		{
			if (!AcBattleController.IsManualPlayer(this) == true)
			{
				return;
			}
		}
		// 非手動操作判定
		if( TimelineEvent.IsEventFlag( aFlag, EventFlag.OnlyRemote ) == true )
		{
			if( AcBattleController.IsManualPlayer( this ) == true )
			{
				return;
			}
		}

		// An empty name with a valid group id takes the file and pitch range from this hero's SE
		// master record, and a missing record plays nothing. The pitch is then randomized in
		// [-aPitch, aPitch]; data00 of 0.1 gives -0.1 to 0.1.
		if( String.IsNullOrEmpty( aName ) && !AcGameDefine.IsInvalidId( aGroupId ) )
		{
			AcMasterDataSoundSeRecord seRecord = AcMasterDataSoundSe.GetRecord( m_battlePlayer.GetHeroId(), aGroupId );
			if( seRecord == null )
			{
				return;
			}

			aName = seRecord.file;
			aPitch = seRecord.data00;
		}
		m_effect.SendSE(aBase, aName, UnityEngine.Random.Range(-aPitch, aPitch), ref aOffset, aIsAttach );
	}

	public void SendVoice(string aName, int aGroupId, uint aFlag )
	{
		// 手動操作判定
		if (TimelineEvent.IsEventFlag(aFlag, EventFlag.OnlyManual) == true)
		{
			if (!AcBattleController.IsManualPlayer(this) == true)
			{
				return;
			}
		}
		// 非手動操作判定
		if (TimelineEvent.IsEventFlag(aFlag, EventFlag.OnlyRemote) == true)
		{
			if (AcBattleController.IsManualPlayer(this) == true)
			{
				return;
			}
		}

		// A group lookup picks a random record and drives lip sync from it. An explicit name
		// drives lip sync from the name and hero id.
		if( String.IsNullOrEmpty( aName ) && !AcGameDefine.IsInvalidId( aGroupId ) )
		{
			AcMasterDataSoundVoiceRecord voiceRecord = AcBattleUtility.GetVoiceRecordRandom(m_battlePlayer, aGroupId);
			if (voiceRecord == null)
			{
				return;
			}

			aName = voiceRecord.file;
			m_battlePlayer.HeroFaceTextureController.PlayLipSync(voiceRecord, 0.0f, (int)HeroFaceTextureController.TAKE_NO.BATTLE);
			m_effect.SendVoice(aName);
		}
		else
		{
			m_battlePlayer.HeroFaceTextureController.PlayLipSync(aName, m_battlePlayer.GetHeroId(), 0.0f, (int)HeroFaceTextureController.TAKE_NO.BATTLE);
			m_effect.SendVoice(aName);
		}
	}

	public void SendVoice(int aGroupId, AcMasterDataSoundVoiceRecord aRecord = null)
	{
		if (aRecord == null)
		{
			aRecord = AcBattleUtility.GetVoiceRecordRandom(m_battlePlayer, aGroupId);
			if (aRecord == null)
			{
				return;
			}
		}

		// Filters are relative to the local player. ONLY_REMOTE_PLAYER skips heroes on the local
		// team that are not manually controlled, so it plays for the manual hero and for enemies.
		// An unknown value plays nothing.
		switch (aRecord.play_target)
		{
			case V_PLAY_TARGET.ALL:
				break;

			case V_PLAY_TARGET.ONLY_PLAYER:
				if (!AcBattleController.IsManualPlayer(this))
				{
					return;
				}
				break;
			case V_PLAY_TARGET.ONLY_PLAYER_GROUP_BUT_PLAYER:
				if (AcBattleController.IsManualPlayer(this))
				{
					return;
				}

				if (Hero.GroupId != AcBattleController.GetLocalPlayerGroupId())
				{
					return;
				}
				break;
			case V_PLAY_TARGET.ONLY_ENEMY_GROUP:
				if (Hero.GroupId == AcBattleController.GetLocalPlayerGroupId())
				{
					return;
				}
				break;
			case V_PLAY_TARGET.ONLY_REMOTE_PLAYER:
				if (!AcBattleController.IsManualPlayer(this)
					&& Hero.GroupId == AcBattleController.GetLocalPlayerGroupId())
				{
					return;
				}
				break;
			default:
				//とりあえず鳴らさない
				return;
		}

		m_battlePlayer.HeroFaceTextureController.PlayLipSync(aRecord, 0.0f, (int)HeroFaceTextureController.TAKE_NO.BATTLE);
		m_effect.SendVoice(aRecord.file);
	}

	public void SendFootStepSE(Transform aBase, ref Vector3 aOffset)
	{
		//Hero通常フットステップ再生
		AcMasterDataSoundSeRecord seRecord = AcMasterDataSoundSe.GetRecord( m_battlePlayer.GetHeroId(), (int)AcMasterDataDefineLabel.SeGroupId.FOOTSTEP );

		if ( seRecord == null )
		{
			return;
		}

		m_effect.SendSE(
			aBase, 
			seRecord.file, 
			UnityEngine.Random.Range(-seRecord.data00, seRecord.data00), 
			ref aOffset, 
			false );
	}
	
	public void SendCustom(string aCommand, string[] aStringParams, int[] aIntParams, float[] aFloatParams)
	{
		// All custom animation commands are forwarded unchanged to m_custom together with this
		// controller.
		m_custom.SendCustom(this, aCommand, aStringParams, aIntParams, aFloatParams);
	}

	/// <summary>
	/// Called when the state tag changes. If an attack was running, the combo count is cleared and
	/// the local player sends the end of the attack, with the current position as both start and
	/// end and the latched target, or NONE with 0.
	/// </summary>
	private void ResetStateFlag()
	{
		if (m_isAttacking == true)
		{
			m_isAttacking = false;
			m_continuousAttackCount = 0;
			if (IsLocalPlayer == true)
			{
				Vector3 pos = this.transform.position;

				battle.TARGET_TYPE target_type = battle.TARGET_TYPE.NONE;
				int target_id = 0;

				if (m_attackTarget != null)
				{
					target_type = m_attackTarget.Type;
					target_id = m_attackTarget.Id;
				}

				AcNetworkController.SendActionEndAttack(target_type, target_id, ref pos, ref pos, UserId);
			}
		}

		m_isAttackRigid = false;
		m_attackTarget = null;
		m_trgLargeDamage = false;
		m_trgLandCapture = false;
		m_trgDashSkillJump = false;
		TargetGenerateCount = 0;

		// Emission stops when the hero is not dashing, but the effect object is kept for reuse.
		if (m_hero.IsDashing() == false)
		{
			if (m_paticleDashFx != null)
			{
				int num = m_paticleDashFx.Length;
				for (int i = 0; i < num; i++)
				{
					ParticleSystem.EmissionModule emission = m_paticleDashFx[i].emission;
					emission.enabled = false;
				}
			}
		}

		// UIダッシュ攻撃ゲージ値は表示中以外の時にリセットする
		if (m_hero.IsDashing() == false && m_hero.IsDashAttacking() == false)
		{
			m_hero.ResetDashDamageAmount();
		}

		// Outside a skill attack the slot becomes -1, and the target lock is released only when no
		// card slot is still queued.
		if (m_hero.IsSkillAttacking() == false)
		{
			m_execCardSlot = -1;
			if (m_reservedExecCardSlotQueue.Count == 0)
			{
				m_isTargetObjLock = false;
			}
			m_canSkillCancel = false;
		}

		if (m_hero.IsDashing() == false && m_hero.IsDeading() == false && m_hero.IsDeadWaiting() == false)
		{
			ResetHideTargetUIFlag(HideTargetUIFlag.Dead | HideTargetUIFlag.Dash);
		}
		// Any damage, down, death or stun state, or the end of the game, cancels the skill and
		// drops the queued cards. The compass target is cleared only when it points at a land.
		if (m_hero.IsDashDamaging() == true
			|| m_hero.IsDowning() == true
			|| m_hero.IsDeading() == true
			|| m_hero.IsStan() == true
			|| m_hero.IsMidDamage() == true
			|| m_hero.IsLargeDamage() == true
			|| m_hero.IsUpperDamage() == true
			|| m_hero.IsDeadWaiting() == true
			|| AcBattleController.IsGameEnded == true)
		{
			CancelSkill();
			m_effect.ClearCardStock();
			m_reservedExecCardSlotQueue.Clear();
			// ターゲット解除（ゴール用ターゲットをみんな見失ったの修正)
			if (m_targetObj != null)
			{
				if (m_targetObj.Type == TARGET_TYPE.LAND)
				{
					AcBattleController.SetCompassTarget(this, null);
				}
			}
		}

		if (m_hero.IsDashing() == false && m_hero.IsMoving() == false)
		{
			m_dashingTimer = 0.0f;
		}

		// The fixed LOD is kept during the first-place win, special attacks and the game-start
		// wait, and released otherwise.
		if (m_hero.IsGameWin1st() == false && m_hero.IsSpecialAttaking() == false && m_hero.IsSpecialAttackEnding() == false && m_hero.IsGameStartWait() == false)
		{
			m_hero.ReleaseFixedLODLevel();
		}
		// Invincibility is reset unless a special attack or a respawn is running.
		if ( m_hero.IsSpecialAttaking() == false && !Hero.IsRespawning() )
		{
			// SPスキルだけは単体で無敵化を使っているため、個別解除
			m_hero.ResetMuteki();
		}
	}

	private void SetDestination(ref Vector3 target)
	{
		// Skipped when the agent is on neither the NavMesh nor an off-mesh link, because Unity's
		// NavMeshAgent.SetDestination needs the agent on the NavMesh.
		if (m_agent.isOnNavMesh == true || m_agent.isOnOffMeshLink == true)
		{
			m_agent.SetDestination(target);
		}
	}

	private void UpdateState(float dt)
	{
		int state_hash = m_hero.GetStateHash();

		int state_tag_hash = m_hero.GetStateTagHash();

		AcMasterDataHeroStateRecord record = null;
		// The full state hash is looked up first, and the tag hash is used when that finds nothing
		// or only the tag changed. Without a record, the previous parameters stay in place.
		if (m_hero.TrigChangeState() == true)
		{
			record = AcMasterDataHeroState.GetById(HeroId, state_hash);
		}
		if (record == null && m_hero.TrigChangeStateTag() == true)
		{
			record = AcMasterDataHeroState.GetById(HeroId, state_tag_hash);
		}
		if (record != null)
		{
			AcMasterDataHeroMoveRecord moveRecord = AcMasterDataHeroMove.GetById(record.MoveType);

			// Example: MoveMaxSpeed 5 and TotalSpeedRatio 1.2 give 6 before speed buffs and
			// debuffs are applied.
			float calcedMoveMaxSpeed = AcBattleUtility.CalcBuffDebuffParam
			(
				moveRecord.MoveMaxSpeed * HeroReal.TotalSpeedRatio,
				Hero.GetBuffDebuffList(),
				EBuffDebuffPotencyType.Speed
			);

			m_agent.speed = calcedMoveMaxSpeed;
			m_agent.acceleration = moveRecord.MoveAccel;
			m_agent.angularSpeed = moveRecord.RotMaxSpeed;
			m_hero.SetRotationSpeed(moveRecord.rot_acc, moveRecord.rot_max);
			m_hero.HeroAnimation.TargetLookIKWeight = record.lookat_weight;

			// The push direction is in the hero's local space and is normalized before scaling, so
			// only PushPower sets its strength.
			if (moveRecord.PushPower > Mathf.Epsilon)
			{
				Vector3 vec = m_hero.trans.TransformDirection(moveRecord.PushX, moveRecord.PushY, moveRecord.PushZ);
				vec.Normalize();

				Push(vec * moveRecord.PushPower);
			}

			AcMasterDataHeroCameraRecord cameraRecord = AcMasterDataHeroCamera.GetById(record.CameraType);

			if (AcBattleController.IsPlayerCameraOwner(this))
			{
				AcBattleController.SetPlayerCameraParam(this, cameraRecord);
			}

			if (AcBattleController.IsCutinCameraOwner(this))
			{
				AcBattleController.SetCutinCameraParam(this, cameraRecord);
			}

			// m_curState is read by UpdatePush to decide whether state-dependent pushes apply.
			this.m_curState = record;
			this.m_curMove = moveRecord;
			this.m_hero.ReceivePushRate = record.receive_push_rate;
			this.m_hero.ReceivePullRate = record.receive_pull_rate;

			this.m_battlePlayer.HeroFaceTextureController.ResetFacial((int)HeroFaceTextureController.TAKE_NO.BATTLE);

			// The record's visible_attack_area clears or sets only the State bit of the
			// hidden-target-UI flags.
			if (record.visible_attack_area == true)
			{
				ResetHideTargetUIFlag(HideTargetUIFlag.State);
			}
			else
			{
				SetHideTargetUIFlag(HideTargetUIFlag.State);
			}
		}
	}

	/// <summary>
	/// プッシュ更新
	/// </summary>
	private void UpdatePush(float dt)
	{
		// The list is walked backwards so that RemoveAt does not skip entries. Guarded pushes are
		// scaled by m_guardPushRate.
		int push_num = m_pushList.Count - 1;

		Vector3 state_push = Vector3.zero;
		Vector3 ignore_state_push = Vector3.zero;
		for (int i = push_num; i >= 0; --i)
		{
			var push_work = m_pushList[i];

			Vector3 push = push_work.push_vec;
			if (push_work.isGuarded)
			{
				push *= m_guardPushRate;
			}

			// Timed pushes add push × dt every frame until their timer runs out. For example,
			// (0,0,10) with a 0.5 timer at dt 0.1 adds (0,0,1) per frame for about five frames.
			// Untimed pushes apply in full once and are then removed.
			if (push_work.timer > Mathf.Epsilon)
			{

				if (push_work.isIgnoreState == true)
				{
					ignore_state_push += push * dt; // 時間指定ありのためdtをかける
				}
				else
				{
					state_push += push * dt; // 時間指定ありのためdtをかける
				}

				push_work.timer -= dt;
				if (push_work.timer < Mathf.Epsilon)
				{
					m_pushList.RemoveAt(i);
				}
				else
				{
					// The decremented entry is written back into the list so that the next frame
					// sees the new timer.
					m_pushList[i] = push_work;
				}
			}
			else
			{
				if (push_work.isIgnoreState == true)
				{
					ignore_state_push += push;
				}
				else
				{
					state_push += push;
				}

				m_pushList.RemoveAt(i);
			}
		}

		// Entries are used up even when nothing is applied. A force is applied only while the hero
		// is alive and either not capturing land or flagged for large damage. State-dependent
		// pushes join only when the current state allows pushing or there is no state.
		if ( !Hero.IsLandCapturing() || m_trgLargeDamage ) //キャプチャー中に引っ張られない
		{
			// 死亡中はだれの影響も受けない。
			if ( m_hero.Hp > 0 )
			{
				// StateMachineの影響を受けないPushを適用し
				if (m_curState == null || m_curState.can_push)
				{
					ignore_state_push += state_push;
				}

				if (ignore_state_push.sqrMagnitude > Mathf.Epsilon)
				{
					m_hero.AddForce(ignore_state_push);
				}
			}
		}
	}
}
