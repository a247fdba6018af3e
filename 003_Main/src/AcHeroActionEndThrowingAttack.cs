/*
 * Implements a charged hero action that throws a missile at a point ahead of the hero; the landing
 * distance grows with charge time. UpdateInternal interpolates that distance from minDistance to
 * maxDistance between chargeTime and maxChargeTime. It shows the landing circle to the manual
 * player and forces a non-AI hero to release at maxChargeTime. The local client launches from the
 * weapon1 bone or mid-body, applies the shot through SendSkillForSync and broadcasts it. Every
 * client therefore spawns the missile and counts the action.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcHeroActionEndThrowingAttack : AcHeroAction
{
	/// <summary>
	/// AI readiness uses 80% of the area radius beyond the landing distance.
	/// </summary>
	private const float RangeModifierForAI = 0.8f;

	private float chargeTime;
	private float maxChargeTime;
	private float currentChargeTime;

	private float force;

	// 攻撃範囲・着弾地点
	private float range;
	private float minDistance;
	private float maxDistance;
	/// <summary>
	/// Reset to minDistance at start. SendSkillInternal places the landing point this far ahead of
	/// the hero.
	/// </summary>
	private float currentDistanceToTarget;

	private List<float> dummyFloatList = new List<float>();

    public AcHeroActionEndThrowingAttack(float attackRatio, float chargeTime, float maxChargeTime, float force)
    {
        this.chargeTime = chargeTime;
        this.maxChargeTime = maxChargeTime;

		this.force = force;
    }

	/// <summary>
	/// With no target, the charge is done at chargeTime. With a target, the flat distance must also
	/// be under currentDistanceToTarget + 0.8 × range. Example: distance 6, landing 4, range 2
	/// gives 6 &lt; 5.6, which is false.
	/// </summary>
	public override bool IsChargeComplete
	{
		get
		{
			if (IsStarted && currentChargeTime >= chargeTime)
			{
				if (heroControl.TargetObj != null)
				{
					var toTarget = heroControl.TargetObj.trans.position - heroControl.Hero.trans.position;
					toTarget.y = 0;
					var distance = toTarget.magnitude;
					if (distance < currentDistanceToTarget + range * RangeModifierForAI)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}
	}

	protected override void Initialize()
	{
		base.Initialize();

		// The radius and the minimum and maximum landing distances come from the growth data's
		// area range and area params 2 and 3.
		var param = heroControl.HeroReal.HeroActionParamGrowth;
		range = param.AreaRange;
		minDistance = param.SkillParamLink.area_param2;
		maxDistance = param.SkillParamLink.area_param3;

		CreateChargeFx();
		SetAllChargeEffectEnabled(false);
	}

	protected override void StartInternal()
	{
		SetAllChargeEffectEnabled(true);

		currentChargeTime = 0;
		currentDistanceToTarget = minDistance;
	}

	protected override void CancelInternal()
	{
		SetAllChargeEffectEnabled(false);
		HideActionRange(false);
	}

	protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
	{
		SetAllChargeEffectEnabled(false);
		HideActionRange(false);

		// After a full charge, only the after-action state is entered; the hero is not turned
		// toward toPosition here.
		if (totalElapsedTime >= chargeTime)
		{
			heroControl.Hero.HeroActionAfter();
		}
	}

	protected override void UpdateInternal(float elapsedTime)
	{
		currentChargeTime += elapsedTime;
		if (currentChargeTime >= chargeTime)
		{
			// Example: chargeTime 0.5, maxChargeTime 2.5, min 3, max 11. At 1.5 s the distance is
			// 3 + 8 × 1 / 2 = 7, and from 2.5 s on it stays at 11.
			currentDistanceToTarget = minDistance + (maxDistance - minDistance) * (Mathf.Min(currentChargeTime, maxChargeTime) - chargeTime) / (maxChargeTime - chargeTime);
			if (AcBattleController.IsManualPlayer(heroControl))
			{
				AcBattleGuiUtility.OpenSkillRangeCircleOwner(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id, range, new Vector3(0f, currentDistanceToTarget, 0f));
			}
		}

		// A hero not under AI control cannot hold past maxChargeTime: the local client releases
		// the throw 10 units straight ahead.
		if (!heroControl.IsEnableAI() && currentChargeTime >= maxChargeTime)
		{
			if (heroControl.IsLocalPlayer)
			{
                var targetPosition = heroControl.Hero.trans.TransformPoint(Vector3.forward * 10f);
                heroControl.EndHeroAction(targetPosition);
			}
		}
	}

	protected override void SendSkillInternal(float attackRate, int attribute)
	{
		if (heroControl.IsLocalPlayer)
		{
			var position = GetInitialPositionForMissile("weapon1");
			var to = heroControl.Hero.trans.TransformPoint(Vector3.forward * currentDistanceToTarget);

			SendSkillForSync(position, to, attackRate, attribute, 0, 0);
			AcNetworkController.SendActionSendSkillSync(heroControl.UserId, ActionTypeNumber, position, to, attackRate, attribute, 0, 0);
		}
	}

	public override void SendSkillForSync(Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType)
	{
		base.SendSkillForSync(position, to, attackRate, attribute, targetId, targetType);

		dummyFloatList.Clear();
		var power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, heroControl.HeroReal.HeroActionParamGrowth, attackRate, ref dummyFloatList, attribute);
		// The missile flies from position to the landing point, carrying the computed power, the
		// attribute, the area radius, force, the skill id and two effect names.
		AcHeroActionMissileObject.Create("fx_fg00_action_02", position, to, heroControl, power, attribute, range, force, 0.1f, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id, "fx_fg00_action_01");

		if (AcBattleController.IsManualPlayer(heroControl))
		{
			AcBattleController.AddHeroActionCount();
			heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
		}
	}

	/// <summary>
	/// Uses the named bone's position. If the bone is absent, it falls back to half the hero's
	/// height above the hero's position.
	/// </summary>
	private Vector3 GetInitialPositionForMissile(string parentBoneName)
	{
		var parentBone = heroControl.Hero.HeroAnimation.FindTransform(parentBoneName);
		if (parentBone != null)
		{
			return parentBone.position;
		}
		else
		{
			return heroControl.Hero.trans.position + new Vector3(0, heroControl.Hero.Height * 0.5f, 0);
		}
	}
}
