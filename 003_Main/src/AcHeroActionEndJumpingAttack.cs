/*
 * Runs a charged jumping attack. While the hero charges, the elapsed charge time sets a landing
 * distance somewhere between a minimum and a maximum, and the manual player sees a range circle at
 * that distance. Releasing after the minimum charge turns the hero and launches its rigidbody on a
 * ballistic arc to that point. A coroutine started in Initialize then waits until a delayed flag
 * is set and the hero is grounded, and marks the action as finished. currentDistanceToTarget is
 * written during charging and at release, and is read by Jump and IsChargeComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using battle;

public class AcHeroActionEndJumpingAttack : AcHeroAction
{
	/// <summary>
	/// Cleared and passed by ref to CalcSkillPower for each hit; its contents are never read back
	/// here.
	/// </summary>
	private List<float> dummyParameterBuffer = new List<float>();
	/// <summary>
	/// Filled on each Initialize with six values: skill type, param1 to param4, then the linked
	/// skill id. The same list instance is attached to every AttackParam sent.
	/// </summary>
	private List<float> parameterBuffer = new List<float>();
	
	private float chargeTime;
	private float maxChargeTime;
	private float currentChargeTime;
	private float angleOrHeight;
	private float gravity;
	private float range;
	private float minDistance;
	private float maxDistance;
	private float currentDistanceToTarget;
	private bool isUpdateGroundedFlag;
	private Rigidbody heroRigidBody;

	private const float RangeModifierForAI = 0.8f;	// チャージ時間の判断の際に半径をずらす値。
	private const int FixedUpdateDelayedFrameCount = 2;	// アクションを起こした後その前後の挙動が破たんしないよう、接地したことを調べるまでに何フレームズラすか

	public AcHeroActionEndJumpingAttack(float chargeTime, float maxChargeTime, float angleOrHeight, float gravity)
	{
		this.chargeTime = chargeTime;
		this.maxChargeTime = maxChargeTime;
		this.gravity = gravity;
		this.angleOrHeight = angleOrHeight;
	}
	
	public override bool IsChargeComplete
	{
		get
		{
			// With a target, the charge counts as complete only if the target is within reach on
			// the ground plane. Example: currentDistanceToTarget 4 and range 2.5 give a threshold
			// of 4 + 2.5 * 0.8 = 6, so a target 5.9 away passes. Without a target, reaching
			// chargeTime is enough.
			if (this.IsStarted && this.currentChargeTime >= this.chargeTime)
			{
				if (this.heroControl.TargetObj != null)
				{
					Vector3 position = this.heroControl.TargetObj.trans.position;
					Vector3 position2 = this.heroControl.Hero.trans.position;
					position.y = 0f;
					position2.y = 0f;
					float magnitude = (position - position2).magnitude;
					if (magnitude < this.currentDistanceToTarget + this.range * RangeModifierForAI)
					{
						return true;
					}
					return false;
				}
				return true;
			}
			return false;
		}
	}

	protected override void Initialize()
	{
		base.Initialize();

		AcSkillParamGrowth skillParamGrowth = this.heroControl.HeroReal.HeroActionParamGrowth;
		this.range = skillParamGrowth.AreaRange;
		this.minDistance = skillParamGrowth.SkillParamLink.area_param2;
		this.maxDistance = skillParamGrowth.SkillParamLink.area_param3;

		this.heroRigidBody = this.heroControl.GetComponent<Rigidbody>();

		this.InitializeParamBuffer();

		this.heroControl.StartCoroutine(this.UpdateCoroutine());
	}

	private void InitializeParamBuffer()
	{
		this.parameterBuffer.Clear();
		int skillRecordId = this.ActionTypeNumber;
		AcSkillParamGrowth.Parameter skillParameter = new AcSkillParamGrowth.Parameter();
		this.heroControl.HeroReal.HeroActionParamGrowth.GetSkillParam(skillRecordId, ref skillParameter);

		this.parameterBuffer.Add((float)skillParameter.skillType);
		this.parameterBuffer.Add(skillParameter.param1);
		this.parameterBuffer.Add(skillParameter.param2);
		this.parameterBuffer.Add(skillParameter.param3);
		this.parameterBuffer.Add(skillParameter.param4);
		this.parameterBuffer.Add((float)this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);
	}

	protected override void StartInternal()
	{
		this.SetAllChargeEffectEnabled(true);
		this.currentChargeTime = 0.0f;
		// Starting at minDistance means the first range check and circle use the nearest landing
		// point.
		this.currentDistanceToTarget = this.minDistance;
	}

	protected override void CancelInternal()
	{
		this.SetAllChargeEffectEnabled(false);
		this.HideActionRange(false);
	}

	protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
	{
		this.SetAllChargeEffectEnabled(false);
		this.HideActionRange(false);
		// Recomputed from the release time so the landing distance matches the exact elapsed time.
		// Below chargeTime the result falls under minDistance, but then no jump happens.
		this.UpdateDistanceToTarget(totalElapsedTime);
		
		if (totalElapsedTime >= this.chargeTime)
		{
			// アクション実行
			this.SetHeroDirection(toPosition);
			this.Jump();
		}
	}

	private void Jump()
	{
		// 攻撃カウント
		if (AcBattleController.IsManualPlayer(this.heroControl))
		{
			AcBattleController.AddHeroActionCount();
			heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
		}

		// Cleared before launch so the coroutine cannot treat the takeoff ground as a landing.
		this.isUpdateGroundedFlag = false;

		// Computed after SetHeroDirection, so the landing point lies straight ahead on the new
		// facing.
		Vector3 to = this.heroControl.Hero.trans.TransformPoint(Vector3.forward * this.currentDistanceToTarget);

		this.heroControl.Hero.HeroActionAfter();
		this.heroControl.Hero.bool_hero_action_after_end = false;

		// A positive value is used as a launch angle. Zero or a negative value is used as an arc
		// height through its absolute value, so -3 means a height of 3.
		if (this.angleOrHeight > 0)
		{
			this.heroRigidBody.velocity = PhysicsEx.GetBallisticVelocityByFixedAngle(this.heroControl.Hero.trans.position, to, this.angleOrHeight, Physics.gravity.magnitude);
		}
		else
		{
			this.heroRigidBody.velocity = PhysicsEx.GetBallisticVelocityByFixedHeight(this.heroControl.Hero.trans.position, to, Mathf.Abs(this.angleOrHeight), Physics.gravity.magnitude);
		}

		// フレーム数ずらさせたタイマー起動。
		System.IDisposable heroOnGroundHandler = Observable.TimerFrame(FixedUpdateDelayedFrameCount, FrameCountType.FixedUpdate).Subscribe(_ => 
		{
			// Runs two FixedUpdate frames after launch. Only then can the coroutine set the end
			// flag from ground contact.
			this.isUpdateGroundedFlag = true;
		});
	}

	protected override void UpdateInternal(float elapsedTime)
	{
		this.currentChargeTime += elapsedTime;

		// Before chargeTime, the distance and the range circle are left untouched.
		if (this.currentChargeTime >= this.chargeTime)
		{
			this.UpdateDistanceToTarget(this.currentChargeTime);

			// 範囲指示の移動
			if (AcBattleController.IsManualPlayer(this.heroControl))
			{
				AcBattleGuiUtility.OpenSkillRangeCircleOwner(this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id, this.range, new Vector3(0f, this.currentDistanceToTarget, 0f));
			}
		}

		// 最大溜め時間を超えた場合は、自動でゲージMAXにして打つ
		if (!this.heroControl.IsEnableAI() && this.currentChargeTime >= this.maxChargeTime)
		{
			if (this.heroControl.IsLocalPlayer)
			{
				// A human-controlled local hero is released automatically at full charge, aimed 10
				// units straight ahead. The landing distance still comes from
				// currentDistanceToTarget, not from this point.
				Vector3 toPosition = this.heroControl.Hero.trans.TransformPoint(Vector3.forward * 10f);
				this.heroControl.EndHeroAction(toPosition, -1f);
			}
		}
	}

	private void UpdateDistanceToTarget(float localChargeTime)
	{
		// Linear mapping of charge time onto distance, clamped at maxChargeTime. Example:
		// chargeTime 1, maxChargeTime 3, min 2, max 6. A charge of 2 gives 2 + 4 * (1 / 2) = 4,
		// and a charge of 5 is clamped to 3, giving 6.
		this.currentDistanceToTarget = this.minDistance + (this.maxDistance - this.minDistance) * ((System.Math.Min(localChargeTime, this.maxChargeTime) - this.chargeTime) / (this.maxChargeTime - this.chargeTime));
	}
	
	protected override void SendSkillInternal(float attackRate, int attribute)
	{
		List<AcBattleObject> affectObjects = this.GetAffectObjects();
		for (int i = 0; i < affectObjects.Count; i++)
		{
			AcBattleObject battleObject = affectObjects[i];
			// Only objects from GetAffectObjects that pass CheckRaycastTarget, called with the
			// largest float as its argument, are attacked.
			if (this.heroControl.CheckRaycastTarget(battleObject, float.MaxValue))
			{
				// 計算回避するため、内容見ない。
				this.dummyParameterBuffer.Clear();
				
				// Attack.
				AttackParam attackParam = new AttackParam();
				// The caller's attribute bits are kept, and the hero-action and skill-damage bits
				// are added.
				attackParam.attr = (ATK_ATTR)(attribute | (int)(ATK_ATTR.HERO_ACTION | ATK_ATTR.DAMAGE_SKILL));
				attackParam.power = AcBattleUtility.CalcSkillPower(this.heroControl.BattlePlayer, this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, this.heroControl.HeroReal.HeroActionParamGrowth, attackRate, ref this.dummyParameterBuffer, attribute);
				attackParam.owner = this.heroControl.Hero;
				attackParam.sender = this.heroControl.Hero;
				attackParam.param = this.parameterBuffer;
				attackParam.from_pos = this.heroControl.Hero.trans.position;
				attackParam.to_pos = battleObject.trans.position;
				attackParam.hit_pos = this.GetHitPosition(battleObject);
				AcBattleController.NotifyAttack(this.heroControl, battleObject, ref attackParam);
			}
		}
	}

	private IEnumerator UpdateCoroutine()
	{
		while (true)
		{
			// This loops on every frame for as long as heroControl runs the coroutine. Because of
			// the |=, once the grounded check succeeds the end flag stays set until Jump clears it
			// again.
			if (this.isUpdateGroundedFlag && this.heroControl.Hero.IsHeroActionAfter())
			{
				this.heroControl.Hero.bool_hero_action_after_end |= this.heroControl.Hero.IsGround();
			}

			yield return null;
		}
	}
}
