/*
 * Runs a continuous heal that, every interval while started, heals each affected object by a share
 * of its max HP. Start resets the timer and the first-tick flag, replaces the effect and shows the
 * range. End and cancel dispose the effect and hide the range.
 */
using System;
using System.Collections.Generic;
using battle;
using UnityEngine;

public class AcHeroActionContinueHeal : AcHeroAction
{
	public AcHeroActionContinueHeal(float interval, float healRatio)
	{
		this.interval = interval;
		this.healRatio = healRatio;
	}

	protected override void StartInternal()
	{
		this.DisposeFx();
		this.CreateFx();
		this.elapsedTimeForInterval = 0f;
		this.isFirst = true;
		base.ShowActionRange();
	}

	protected override void UpdateInternal(float elapsedTime)
	{
		this.elapsedTimeForInterval += elapsedTime;
		// The comparison is strictly greater than. With interval 2 and 1-second steps, the first
		// heal lands on the third update, and the remainder is dropped on reset.
		if (this.elapsedTimeForInterval > this.interval)
		{
			List<AcBattleObject> affectObjects = base.GetAffectObjects();
			for (int i = 0; i < affectObjects.Count; i++)
			{
				AcBattleObject target = affectObjects[i];
				this.HealTarget(target, this.healRatio);
			}
			this.elapsedTimeForInterval = 0f;
			this.isFirst = false;
		}
	}

	protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
	{
		this.DisposeFx();
		base.HideActionRange(false);
	}

	protected override void CancelInternal()
	{
		this.DisposeFx();
		base.HideActionRange(false);
	}

	private void HealTarget(AcBattleObject target, float ratio)
	{
		AttackParam attackParam = default(AttackParam);
		attackParam.attr = (ATK_ATTR.HERO_ACTION | ATK_ATTR.HEAL);
		// Only the first tick after start omits HOT.
		if (!this.isFirst)
		{
			attackParam.attr |= ATK_ATTR.HOT;
		}
		attackParam.power = (int)(target.MaxHp * ratio);
		attackParam.owner = this.heroControl.Hero;
		attackParam.sender = this.heroControl.Hero;
		// The heal count is scored only when the target is below full HP, though the heal is still
		// sent.
		if (target.GetRatioHp() < 1f)
		{
			this.heroControl.BattlePlayer.BattlePlayerScore.AddActionHealCount(1);
		}
		AcBattleController.NotifyAttack(this.heroControl, target, ref attackParam, null);
	}

	public override bool IsChargeComplete
	{
		get
		{
			return base.IsStarted;
		}
	}

	private void CreateFx()
	{
		Transform transform = this.heroControl.Hero.HeroAnimation.FindTransform("Character1_Reference");
		if (transform == null)
		{
			transform = this.heroControl.Hero.trans;
		}
		// Only hero id 90 gets an effect; other heroes heal without one.
		if (this.heroControl.HeroId == 90)
		{
			this.fxObject = Singleton<AcBattleFactory>.Instance.CreateEffectWithOffset("fx_jn00_action_01", Vector3.zero, Quaternion.identity, Vector3.one, 1f, transform, true, true);
		}
	}

	private void DisposeFx()
	{
		if (this.fxObject != null)
		{
			AcBattleFxDisableEmitterThenDestroyForScript component = this.fxObject.GetComponent<AcBattleFxDisableEmitterThenDestroyForScript>();
			if (component != null)
			{
				component.StartDestroy();
				component.transform.SetParent(null);
			}
			else
			{
				UnityEngine.Object.Destroy(this.fxObject);
			}
			this.fxObject = null;
		}
	}

	private float elapsedTimeForInterval;

	private float interval;

	private float healRatio;

	private bool isFirst;

	private GameObject fxObject;
}
