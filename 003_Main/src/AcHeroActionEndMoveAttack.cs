/*
 * Runs a charged dash attack. Charge time, capped at param2, maps linearly onto a travel distance,
 * and the manual player sees it as a range circle. On release the local player works out a point
 * straight ahead, starts the move locally and sends the same two points over the network. Remote
 * copies get them through SendSkillForSync. The move coroutine registers a slide velocity on
 * heroControl, counts down distance / speed and removes the slide again. It fires the action-end
 * trigger only if the hero stayed in an action state throughout. SendSkillInternal ignores calls
 * that carry the DAMAGE_MIDIUM attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using battle;

public class AcHeroActionEndMoveAttack : AcHeroAction
{
	private AcSkillParamGrowth						m_SkillParamGrowth;	// アクションレベル進化を含めた数値
	private AcSkillParamGrowth.Parameter			m_ActionParameter;
	private AcSkillParamGrowth.Parameter			m_AttackParameter;
	
	private float m_ChargeTimeTotal;
	private float m_ChargeTimeCurrent;

	private List<float> dummy = new List<float>();

	public AcHeroActionEndMoveAttack( AcSkillParamGrowth skillParamGrowth, AcSkillParamGrowth.Parameter actionParameter, AcSkillParamGrowth.Parameter attackParamerer)
	{
		this.m_SkillParamGrowth = skillParamGrowth;
		this.m_ActionParameter = actionParameter;
		this.m_AttackParameter = attackParamerer;
	}

	// 基準値(溜め対応前)
	private float m_ChargeTimeMin { get { return this.m_ActionParameter.param1; } }
	private float m_ChargeTimeMax { get { return this.m_ActionParameter.param2; } }
	private float m_AttackRadius { get { return this.m_SkillParamGrowth.AreaRange; } }	// AOEの大きさ
	private float m_AttackDistanceMin { get { return this.m_SkillParamGrowth.SkillParamLink.area_param2; } }	// 移動距離Min
	private float m_AttackDistanceMax { get { return this.m_SkillParamGrowth.SkillParamLink.area_param3; } }	// 移動距離Max
	/// <summary>
	/// Example: distance min 3 and max 7, charge min 0.5 and max 1.5. A current charge of 1.0 gives
	/// 3 + 4 * 0.5 = 5. m_ChargeTimeCurrent is capped at param2, so the result never exceeds the
	/// maximum.
	/// </summary>
	private float m_AttackDistanceCurrent { get { return this.m_AttackDistanceMin + (this.m_AttackDistanceMax - this.m_AttackDistanceMin) * ((m_ChargeTimeCurrent - this.m_ChargeTimeMin) / (this.m_ChargeTimeMax - this.m_ChargeTimeMin)); } }	// 移動距離確定
	private float m_AttackMoveSpeed { get { return this.m_ActionParameter.param3; } }	// 移動速度

	public override bool IsChargeComplete
	{
		get
		{
			// Compares the uncapped total, so a charge held past param2 still counts as complete.
			return this.IsStarted && this.m_ChargeTimeTotal >= this.m_ChargeTimeMin;
		}
	}

	protected override void Initialize()
	{
		base.Initialize();
	}

	protected override void StartInternal()
	{
		// Both timers are reset together, and the pending end trigger is cleared so a leftover one
		// cannot end this action early.
		this.m_ChargeTimeTotal = this.m_ChargeTimeCurrent = 0.0f;

		// アクション完了トリガの解除
		this.heroControl.Hero.Resettrg_hero_action_after_end();
	}

	protected override void UpdateInternal(float elapsedTime)
	{
		this.m_ChargeTimeTotal += elapsedTime;
		// The total keeps growing while the capped copy drives the distance. Holding longer than
		// param2 therefore leaves the distance at its maximum.
		this.m_ChargeTimeCurrent = Math.Min(this.m_ChargeTimeTotal, this.m_ChargeTimeMax);

		// チャージが完了している場合は、範囲を表示する
		if (this.IsChargeComplete)
		{
			if (AcBattleController.IsManualPlayer(this.heroControl))
			{
				// The circle is placed using the y component as the forward distance, the same way
				// the other hero actions do it.
				Vector3 origin = Vector3.up * this.m_AttackDistanceCurrent;
				AcBattleGuiUtility.OpenSkillRangeCircleOwner(this.m_SkillParamGrowth.SkillParamLink.id, this.m_AttackRadius, origin);
			}
		}
	}

	protected override void CancelInternal()
	{
		this.HideActionRange(false);
	}

	protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
	{
		// A release before param1 does nothing except hide the range circle below.
		if (totalElapsedTime >= this.m_ChargeTimeMin)
		{
			// 方向を向く
			this.SetHeroDirection(toPosition);

			// アクション終了
			this.heroControl.Hero.HeroActionAfter();
			
			// 攻撃カウント
			if (AcBattleController.IsManualPlayer(this.heroControl))
			{
				AcBattleController.AddHeroActionCount();
				heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
			}

			if (this.heroControl.IsLocalPlayer)
			{
				// アクション開始位置、アクション目標位置、アクション終点位置
				Vector3 position01Start = this.heroControl.Hero.trans.position;
				Vector3 offset = this.heroControl.Hero.trans.TransformDirection(Vector3.forward);
				
				// The target is measured from the hero's position after it has turned to face
				// toPosition.
				Vector3 targetPosition = position01Start + offset * this.m_AttackDistanceCurrent;
				
				this.ExecuteHeroAction( position01Start, targetPosition);
				// Remote clients receive the start and target points and replay the same move
				// through SendSkillForSync.
				AcNetworkController.SendActionSendSkillSync( this.heroControl.UserId, this.ActionTypeNumber, position01Start, targetPosition, 0.0f, 0,0,0);
			}
		}

		HideActionRange(false);
	}
	
	/// <summary>
	/// The attack rate, attribute and target arguments are ignored; only the two points drive the
	/// move.
	/// </summary>
	public override void SendSkillForSync(Vector3 from, Vector3 to, float attackRate, int attribute, int targetId , int targetType)
	{
		this.ExecuteHeroAction(from, to);
	}
	
	 
	private void ExecuteHeroAction(Vector3 from, Vector3 to)
	{
		// Execute hero action.
		this.heroControl.StartCoroutine(this.ExecuteHeroAction_UpdateMove(from, to));
	}
	
	private IEnumerator ExecuteHeroAction_UpdateMove(Vector3 from, Vector3 to)
	{
		bool canAttack = true;	// 移動完了トリガが残っていたので、攻撃証跡に伝播する。

		// 計算
		float distance = (to - from).magnitude;
		// Example: a distance of 5 at speed 10 gives a 0.5 second move. A speed of 0 gives 0, so
		// the loop ends on its first pass. In both exit paths the slide entry is removed by owner
		// after the loop.
		float timer =  (this.m_AttackMoveSpeed != 0.0f) ? distance / this.m_AttackMoveSpeed : 0.0f;

		// バフ情報を作る
        AcBattleHeroControl.MoveSlideInfo info = new AcBattleHeroControl.MoveSlideInfo()
		{
			owner = this,
			speed = (to - from).normalized * this.m_AttackMoveSpeed,
		};

		// バフ通知
		this.heroControl.m_MoveSlideInfos.Add(info);
		
		// 移動計算
		while (true)
		{
			// アクション開始時点ないし、攻撃による時間差しか静的トリガがないのは、防御や死亡が起きたら、即終了するため。
			if (!this.heroControl.Hero.IsHeroAction() && !this.heroControl.Hero.IsHeroActionAfter())
			{
				// Leaving both action states, for example by being interrupted, ends the move
				// early and suppresses the end trigger.
				canAttack = false;
				break;
			}

			// The countdown uses the hero's own deltaTime, not the elapsed time passed to Update.
			timer -= this.heroControl.Hero.deltaTime;
			if (timer <= 0.0f)
			{
				break;
			}

			yield return null;
		}

		// 移動量リセットコールバック処理。
		this.heroControl.m_MoveSlideInfos.RemoveAll(i => i.owner == this);
		
		if (canAttack)
		{
			// 攻撃処理は、ただの移動なので、ヒットバックをさせない。先に、移動完了トリガを、立てて、外部の移動制御をクリアする。
			this.heroControl.Hero.trg_hero_action_after_end();
		}
	}

	protected override void SendSkillInternal(float attackRate, int attribute)
	{
		// Calls carrying DAMAGE_MIDIUM are dropped, so only other attribute sets reach Attack.
		if (AcBattleUtility.HasAttackAttribute((ATK_ATTR)attribute, ATK_ATTR.DAMAGE_MIDIUM))
		{
			return;
		}

		this.Attack();
	}

	private void Attack()
	{
		List<AcBattleObject> affectObjects = this.GetAffectObjects();
		for (int i = 0; i < affectObjects.Count; i++)
		{
			AcBattleObject battleObject = affectObjects[i];

			// 計算回避するため、内容見ない。
			this.dummy.Clear();

			// Attack.
			AttackParam attackParam = new AttackParam();
			// The attribute is fixed here and does not take the caller's bits. The power uses the
			// attack parameter's param1 as its rate.
			attackParam.attr = ATK_ATTR.HERO_ACTION | ATK_ATTR.DAMAGE_SKILL;
			attackParam.power = AcBattleUtility.CalcSkillPower(this.heroControl.BattlePlayer, this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, this.heroControl.HeroReal.HeroActionParamGrowth, this.m_AttackParameter.param1, ref this.dummy, (int)attackParam.attr);
			attackParam.owner = this.heroControl.Hero;
			attackParam.sender = this.heroControl.Hero;
			attackParam.from_pos = this.heroControl.Hero.trans.position;
			attackParam.to_pos = battleObject.trans.position;
			attackParam.hit_pos = this.GetHitPosition(battleObject);
			// The attack parameter's values and the skill record id travel with the attack instead
			// of a shared list.
			attackParam.AddParam(this.m_AttackParameter);
			attackParam.SetSkillRecordId(this.m_SkillParamGrowth.SkillParamLink.id);
			AcBattleController.NotifyAttack(this.heroControl, battleObject, ref attackParam);
		}
	}
}
