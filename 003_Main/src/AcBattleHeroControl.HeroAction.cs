/*
 * Drives a hero's target marker and attack search area, its passive skill on/off state, and the
 * hero action (dash) lifecycle. Each frame UpdateTargetUI picks what the marker points at and
 * eases the attack collider's radius and offset toward a computed size. UpdatePassiveSkill
 * switches the passive on or off whenever IsEnablePassiveSkill disagrees with the current state.
 * For hero actions, ActionHeroAction starts them on a state change, and UpdateHeroAction reacts to
 * the enabled flag: on a falling edge the local player ends the action and sends its end over the
 * network, and other cases cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AcBattleHeroControl : MonoBehaviour, AiBattleHeroAnimationEventReceiver, AiBattleHeroCustomEventReceiver
{
	/// <summary>
	/// Only one mesh name is listed; it is passed as the target mesh when a special skill's mesh
	/// change is undone.
	/// </summary>
	private static readonly string[] m_specialSkillRestoreMeshName = new string[] { "normal" };

	/// <summary>
	/// This matches the "ChangeMesh" command key that AcBattleHeroCustom registers, so custom
	/// events with this name reach its mesh-change handler.
	/// </summary>
	private static readonly string m_specialSkillMeshChangeCustomEventName = "ChangeMesh";

	private struct ForceAttackInfo
	{
		public AcBattleObject attackTarget;

		public int targetGenerateCount;

		public float power;

		public battle.ATK_ATTR attr;
	}

	/// <summary>
	/// Values are distinct bits, so several reasons for hiding the target UI can be held together
	/// in one field.
	/// </summary>
	[Flags]
	private enum HideTargetUIFlag
	{
		None = 0,
		Remote = 1,
		Dead = 2,
		Dash = 4,
		State = 8
	}

	public struct MoveSlideInfo
	{
		public object owner;

		public bool useTimer;

		public float timer;

		public Vector3 speed;
	}

	private struct PushWork
	{
		public Vector3 push_vec;

		public float timer;

		public bool isIgnoreState;

		public bool isGuarded;
	}

	private void UpdateTargetUI()
	{
		// The search-area cue is lit when a forecast target exists, or when there is a target and
		// at least one object in the attack list.
		m_targetUi.SetIsEnemyInSearchArea(m_forecastTargetObj != null || (m_targetObj != null && m_attackTargetList.Count > 0));
		// The target marker is chosen in priority order: skill target, then attack target, then
		// capturing land, then forecast target. Dead heroes, non-manual involvement and replay or
		// spectate all clear it first.
		if (m_hero.Hp <= 0 || (m_targetObj == null && m_skillTarget == null && m_enteredCapturingLand == null && m_forecastTargetObj == null))
		{
			m_targetUi.SetTarget(null, 0f);
		}
		else if (!AcBattleController.IsManualPlayer(this) && !AcBattleController.IsManualPlayer(m_targetObj) && !AcBattleController.IsManualPlayer(m_skillTarget) && !AcBattleController.IsManualPlayer(m_forecastTargetObj))
		{
			m_targetUi.SetTarget(null, 0f);
		}
		else if (AcBattleController.IsReplayOrSpectate())
		{
			m_targetUi.SetTarget(null, 0f);
		}
		else if (m_skillTarget != null)
		{
			m_targetUi.SetTarget(m_skillTarget.trans, m_skillTarget.Radius);
		}
		else if (m_targetObj != null)
		{
			if (IsEnableAI())
			{
				// For AI control the marker shows only inside a horizontal range. For example,
				// with range ratio 1, begin ratio 2 and UI ratio 1.5, a target 2.9 away is marked
				// and one 3.1 away is not.
				Vector3 vector = m_targetObj.trans.position - m_hero.trans.position;
				vector.y = 0f;
				float magnitude = vector.magnitude;
				float num = HeroReal.TotalAttackRangeRatio;
				num *= HeroReal.HeroRecordLink.AttackBeginRangeRatio;
				num *= Singleton<AcBattleParam>.Instance.AI_TARGET_UI_RANGE_RATIO;
				if (magnitude < num)
				{
					m_targetUi.SetTarget(m_targetObj.trans, m_targetObj.Radius);
				}
				else
				{
					m_targetUi.SetTarget(null, 0f);
				}
			}
			else
			{
				m_targetUi.SetTarget(m_targetObj.trans, m_targetObj.Radius);
			}
		}
		else if (m_enteredCapturingLand != null)
		{
			m_targetUi.SetTarget(m_enteredCapturingLand.trans, m_enteredCapturingLand.Radius);
		}
		else if (m_forecastTargetObj != null)
		{
			m_targetUi.SetTarget(m_forecastTargetObj.trans, m_forecastTargetObj.Radius);
		}
		// The XOR is true only when the current UI state differs from the wanted one, so
		// EnableSearchAreaUI is called just on changes.
		if (m_targetUi.IsEnableSearchAreaUI ^ !IsHideTargetUIFlag())
		{
			m_targetUi.EnableSearchAreaUI(!IsHideTargetUIFlag());
		}
		float num2 = 0f;
		float num3 = m_attackAreaOffsetRate;
		// While dashing, the radius is the dash attack range if the threshold check passes, else
		// zero, and the forward offset is always zero.
		if (m_hero.IsDashing())
		{
			if (CheckDashAttackThreshhold())
			{
				num2 = HeroReal.HeroRecordLink.DashAttackRange;
			}
			else
			{
				num2 = 0f;
			}
			num3 = 0f;
		}
		else
		{
			float totalAttackRangeRatio = HeroReal.TotalAttackRangeRatio;
			float at_area_search = HeroReal.HeroRecordLink.at_area_search;
			// Example: ratio 1, at_area_search 3 and offset rate 0.5 give radius 3, offset 1.5 and
			// num4 0.5, so the final radius is 2.5. If |at_area_search| is below 1, num4 shrinks
			// by ratio*(1-|search|) and never drops below 0.
			num2 = totalAttackRangeRatio * at_area_search;
			num3 *= num2;
			float num4 = totalAttackRangeRatio * m_attackAreaOffsetRate;
			float num5 = Mathf.Abs(at_area_search);
			if (num5 < 1f)
			{
				num4 = Mathf.Max(0f, num4 - totalAttackRangeRatio * (1f - num5));
			}
			num2 = Mathf.Max(0f, num2 - num4);
		}
		float unscaledDeltaTime = AcGameTimer.System.unscaledDeltaTime;
		// Both values move from the UI's current radius and offset toward the new targets with
		// factor 8 and unscaled time. The collider and area transform follow the eased values, not
		// the raw ones.
		num2 = AcGameUtility.CalcInterpolation(m_targetUi.SearchRangeAreaUIRadius, num2, 8f, unscaledDeltaTime);
		num3 = AcGameUtility.CalcInterpolation(m_targetUi.SearchRangeAreaUIOffset, num3, 8f, unscaledDeltaTime);
		m_colliderAttack.radius = num2;
		m_attackAreaTrans.localPosition = new Vector3(0f, 0f, num3);
		if (m_targetUi.IsEnableSearchAreaUI)
		{
			m_targetUi.SetSearchRangeUISize(num2, num3);
		}
	}

	/// <summary>
	/// A special attack takes precedence over a card skill. A slot of -1 means no card is
	/// executing, and null is returned.
	/// </summary>
	private AcSkillParamGrowth GetSkillParamGrowth()
	{
		if (m_hero.IsSpecialAttaking())
		{
			return BattlePlayer.GetSpecialSkillParamGrowth();
		}
		if (m_execCardSlot != -1)
		{
			return BattlePlayer.GetSkillParamGrowth(m_execCardSlot);
		}
		return null;
	}

	/// <summary>
	/// Turns the passive on when it should be enabled and is not affecting, and off in the reverse
	/// case. IDs listed as valid but absent from IsEnablePassiveSkill, such as 6000 and 6190, fall
	/// to its default false, so this only ever turns them off.
	/// </summary>
	private void UpdatePassiveSkill()
	{
		if (IsValidPassiveSkill())
		{
			bool flag = IsAffectingPassiveSkill();
			if (flag ^ IsEnablePassiveSkill())
			{
				SetEnablePassiveSkill(!flag);
			}
		}
	}

	private bool IsEnablePassiveSkill()
	{
		switch (PassiveSkillId)
		{
		case 6010:
		case 6020:
		case 6060:
		case 6120:
		case 6140:
			if (m_hero.IsDeading() || !AcBattleController.IsGameRunning)
			{
				return false;
			}
			return true;
		// These stay enabled while already affecting. Otherwise they switch on only on a state
		// change that happens while the hero is dying.
		case 6030:
		case 6050:
			if (IsAffectingPassiveSkill())
			{
				return true;
			}
			return m_hero.IsDeading() && m_hero.TrigChangeStateTag();
		case 6040:
		case 6070:
		case 6090:
		case 6100:
		case 6110:
		case 6130:
		case 6150:
		case 6170:
		case 6180:
		case 6200:
		case 6240:
		case 6250:
		case 6260:
		case 6270:
		case 6280:
			return AcBattleController.IsGameRunning;
		case 6080:
			if (m_hero.IsDeading() || !AcBattleController.IsGameRunning)
			{
				return false;
			}
			float skill_type1_param = BattlePlayer.BattleHeroReal.HeroPassiveParamGrowth.SkillParamLink.skill_type1_param3;
			// HP is taken as a percentage. For example, 300 of 1000 HP gives 30, which enables the
			// passive when skill_type1_param3 is 30 or more.
			float num = 100f * (float)m_hero.Hp / (float)m_hero.MaxHp;
			if (num <= skill_type1_param)
			{
				return true;
			}
			return false;
		default:
			return false;
		}
	}

	private bool IsValidPassiveSkill()
	{
		switch (PassiveSkillId)
		{
		case 6000:
		case 6010:
		case 6020:
		case 6030:
		case 6040:
		case 6050:
		case 6060:
		case 6070:
		case 6080:
		case 6090:
		case 6100:
		case 6110:
		case 6120:
		case 6130:
		case 6140:
		case 6150:
		case 6170:
		case 6180:
		case 6190:
		case 6200:
		case 6240:
		case 6250:
		case 6260:
		case 6270:
		case 6280:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Actions are created only once; later calls keep the existing list.
	/// </summary>
	public void InitializeHeroAction()
	{
		if (m_heroActions == null)
		{
			List<AcHeroAction> heroAction = AcHeroAction.Create(this);
			SetHeroAction(heroAction);
		}
	}

	public void SetHeroAction(List<AcHeroAction> heroAction)
	{
		m_heroActions = heroAction;
		// Only the manual player's UI label is set. Each lookup is null-checked, so a missing UI
		// root or child leaves the text unchanged.
		if (AcBattleController.IsManualPlayer(this))
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("MainUIRoot");
			if (gameObject != null)
			{
				Transform transform = gameObject.transform.Find("CanvasCompass/Stick/OperationWindow/TextDash");
				if (transform != null)
				{
					UnityEngine.UI.Text component = transform.GetComponent<UnityEngine.UI.Text>();
					if (component != null)
					{
						component.text = AcMasterDataText.GetText((TEXT_ID_CARD)HeroReal.HeroActionParamGrowth.SkillParamLink.text_info);
					}
				}
			}
		}
	}

	private void ActionHeroAction(float elapsedTime)
	{
		// Runs on the frame the state-change trigger fires. Flags are reset before the actions
		// start.
		if (m_heroActions != null && m_hero.TrigChangeStateTag())
		{
			ResetStateFlag();
			if (IsHeroActionEnabled)
			{
				BeginHeroAction();
			}
		}
	}

	private void UpdateHeroAction(float elapsedTime)
	{
		bool flag = false;
		// Game end, or a freeze debuff on the local player, forces actions off. The flag records
		// this so the falling edge below cancels instead of ending.
		if ((Singleton<AcBattleController>.IsValid && AcBattleController.IsGameEnded) || (IsLocalPlayer && Hero.IsFreezeDebuff()))
		{
			IsHeroActionEnabled = false;
			flag = true;
		}
		// Reacts only on the frame the enabled flag changes, and tells the hero the new value
		// before ending or cancelling.
		if (m_isHeroActionEnabled != m_isHeroActionEnabledLast)
		{
			m_isHeroActionEnabledLast = m_isHeroActionEnabled;
			m_hero.HeroAction(IsHeroActionEnabled);
			if (!m_isHeroActionEnabled)
			{
				if (IsLocalPlayer && !flag)
				{
					if (AcBattleController.IsGameRunning && m_hero.IsHeroAction() && (!IsEnableAI() || !IsHeroActionForceCancelForAI))
					{
						// The action ends at a point HeroActionTargetPositionOffestLength ahead of
						// the hero in its local forward direction.
						Vector3 vector = Hero.trans.TransformPoint(Vector3.forward * HeroActionTargetPositionOffestLength);
						EndHeroAction(vector);
					}
					else
					{
						CancelHeroAction();
					}
					IsHeroActionForceCancelForAI = false;
				}
				else
				{
					CancelHeroAction();
				}
			}
		}
		if (m_heroActions == null)
		{
			return;
		}
		// The skill timeline is forwarded during the action, after it, or in the pre-after phase
		// when no skill or special attack is running.
		if (m_hero.IsHeroAction() || m_hero.IsHeroActionAfter() || (m_hero.IsPreHeroActionAfter() && !m_hero.IsSkillAttacking() && !m_hero.IsSpecialAttaking()))
		{
			ProcessActionSkillTimeline();
		}
		for (int i = 0; i < m_heroActions.Count; i++)
		{
			m_heroActions[i].Update(elapsedTime);
		}
		// Entering the pre-action state cancels an enabled local action. Remote heroes cancel only
		// in replay or spectate after the game ends.
		if (m_hero.IsPreHeroAction() && m_hero.TrigChangeStateTag())
		{
			if (IsLocalPlayer)
			{
				if (IsHeroActionEnabled)
				{
					CancelHeroAction();
				}
			}
			else if (AcBattleController.IsReplayOrSpectate() && AcBattleController.IsGameEnded)
			{
				CancelHeroAction();
			}
		}
	}

	private void BeginHeroAction()
	{
		// Clears card preparation and the skill and compass targets, so a dash does not carry over
		// a pending skill aim.
		m_prepareCardSlot = -1;
		m_prePrepareCardSlot = -1;
		m_skillTarget = null;
		AcBattleController.SetCompassTarget(this, null);
		if (m_heroActions != null)
		{
			for (int i = 0; i < m_heroActions.Count; i++)
			{
				m_heroActions[i].Start();
			}
		}
	}

	public void EndHeroAction(Vector3 toPosition, float remoteElapsedTime = -1f)
	{
		// Local actions end with their own elapsed time, and remote ones with the given
		// remoteElapsedTime (-1 by default). The value sent over the network is the last action's
		// elapsed time, or 0 when the list is null or empty.
		float num = 0f;
		if (m_heroActions != null)
		{
			for (int i = 0; i < m_heroActions.Count; i++)
			{
				num = m_heroActions[i].LocalTotalElapsedTime;
				if (IsLocalPlayer)
				{
					m_heroActions[i].End(num, toPosition);
					continue;
				}
				m_heroActions[i].End(remoteElapsedTime, toPosition);
			}
		}
		if (IsLocalPlayer)
		{
			int castingType = 0;
			Vector3 position = base.transform.position;
			AcNetworkController.SendActionEndHeroAction(ref position, ref toPosition, num, UserId, castingType);
		}
		IsHeroActionForceCancelForAI = false;
	}

	public void CancelHeroAction()
	{
		if (m_heroActions != null)
		{
			for (int i = 0; i < m_heroActions.Count; i++)
			{
				m_heroActions[i].Cancel();
			}
		}
		IsHeroActionForceCancelForAI = false;
	}

	private void ActionHeroActionAfter(float elapsedTime)
	{
	}

	private void ProcessActionSkillTimeline()
	{
		// Every triggered skill is forwarded to each action, so with two triggers and three
		// actions SendSkill runs six times.
		for (int i = 0; i < m_trigSkills.Count; i++)
		{
			HeroSkillTrig heroSkillTrig = m_trigSkills[i];
			for (int j = 0; j < m_heroActions.Count; j++)
			{
				m_heroActions[j].SendSkill(heroSkillTrig.index, heroSkillTrig.atk_rate, heroSkillTrig.atk_attr);
			}
		}
	}

	public void RespawnState()
	{
		Hero.Respawn();
	}

	public void SendSkillSyncForHeroAction(int skillNumber, Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType)
	{
		// skillNumber is 1-based: number 1 addresses the first action.
		if (m_heroActions != null && m_heroActions.Count >= skillNumber)
		{
			m_heroActions[skillNumber - 1].SendSkillForSync(position, to, attackRate, attribute, targetId, targetType);
		}
	}

	private void TryShowHitDebuffEffect(AcBattleObjectBuffDebuff work)
	{
		if (!work.IsEnable)
		{
			return;
		}
		// Only debuffs produce an effect. Skill 5160 shows nothing, and skill 6240 shows its own
		// effect only for effect ID 800, attached to the hero's transform.
		if (work.BuffOrDebuff == EBuffOrDebuff.Debuff)
		{
			if (work.ParamLink.SkillParamLink.id == 5160)
			{
				return;
			}
			if (work.ParamLink.SkillParamLink.id == 6240)
			{
				if (work.EffectId == 800 && Singleton<AcBattleFactory>.IsValid)
				{
					Singleton<AcBattleFactory>.Instance.CreateEffect("fx_gm00_hallucination", Vector3.up * (Hero.Height / 2f), Quaternion.identity, Vector3.one, 1f, Hero.trans);
				}
				return;
			}
			if (work.TimerType == EBuffDebuffTimerType.AreaEnable && !work.IsEnable)
			{
				return;
			}
			if (Singleton<AcBattleFactory>.IsValid)
			{
				// The generic debuff effect appears at half the hero's height only for these four
				// potency types; other types show nothing.
				switch (AcBattleObjectBuffDebuff.GetPotencyType(work.EffectId))
				{
				case EBuffDebuffPotencyType.Attack:
				case EBuffDebuffPotencyType.Defence:
				case EBuffDebuffPotencyType.Speed:
				case EBuffDebuffPotencyType.Clock:
					Singleton<AcBattleFactory>.Instance.CreateEffect("fx_debuff", Vector3.up * (Hero.Height / 2f), Quaternion.identity, Vector3.one, 1f, base.transform);
					break;
				}
			}
		}
	}

	public void EndSkillTurretMoveMySelf()
	{
		Hero.EndSkillTurretMoveMySelf(HeroId);
	}
}
