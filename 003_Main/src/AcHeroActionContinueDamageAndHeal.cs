/*
 * Runs a continuous action that, while started, uses two timers: one damages each affected object
 * by a share of HP, the other heals the hero itself by a share of its max HP. StartInternal resets
 * both timers, replaces the effect and shows the range. UpdateInternal checks each timer
 * independently. End and Cancel both dispose the effect and hide the range.
 */
using System;
using System.Collections.Generic;
using battle;
using UnityEngine;

public class AcHeroActionContinueDamageAndHeal : AcHeroAction
{
	public AcHeroActionContinueDamageAndHeal(float damageInterval, float damageRatio, float healInterval, float healRatio, int skillRecordId)
	{
		this.m_DamageInterval = damageInterval;
		this.m_DamageRatio = damageRatio;
		this.m_HealInterval = healInterval;
		this.m_HealRatio = healRatio;
		this.m_SkillRecordId = skillRecordId;
	}

	public override bool IsChargeComplete
	{
		get
		{
			return base.IsStarted;
		}
	}

	protected override void StartInternal()
	{
		this.DisposeFx();
		this.CreateFx();
		this.m_ElapsedTimeForDamageInterval = 0f;
		this.m_ElapsedTimeForHealInterval = 0f;
		this.m_IsFirstHeal = true;
		base.ShowActionRange();
	}

	/// <summary>
	/// A timer fires only once its elapsed time exceeds the interval, then resets to 0 and drops
	/// the remainder. For example, interval 1 with 0.4 steps fires on the third update, at 1.2.
	/// </summary>
	protected override void UpdateInternal(float elapsedTime)
	{
		this.m_ElapsedTimeForDamageInterval += elapsedTime;
		this.m_ElapsedTimeForHealInterval += elapsedTime;
		if (this.m_ElapsedTimeForDamageInterval > this.m_DamageInterval)
		{
			this.m_ElapsedTimeForDamageInterval = 0f;
			List<AcBattleObject> affectObjects = base.GetAffectObjects();
			for (int i = 0; i < affectObjects.Count; i++)
			{
				AcBattleObject target = affectObjects[i];
				this.NotifyAttackDamage(target, this.m_DamageRatio);
			}
		}
		if (this.m_ElapsedTimeForHealInterval > this.m_HealInterval)
		{
			this.m_ElapsedTimeForHealInterval = 0f;
			this.NotifyAttackHeal(this.heroControl.Hero, this.m_HealRatio);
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

	/// <summary>
	/// power stays 0 because the damage is given as a ratio in parameter slot 0 together with the
	/// HP-percentage flag.
	/// </summary>
	private void NotifyAttackDamage(AcBattleObject target, float damageRatio)
	{
		AttackParam attackParam = default(AttackParam);
		attackParam.power = 0;
		attackParam.attr = (ATK_ATTR.HERO_ACTION | ATK_ATTR.DAMAGE_HP_PER | ATK_ATTR.DOT);
		attackParam.AddParam(0, damageRatio);
		attackParam.SetSkillRecordId(this.m_SkillRecordId);
		attackParam.owner = this.heroControl.Hero;
		attackParam.sender = this.heroControl.Hero;
		attackParam.hit_pos = AcBattleUtility.CalcAttackHitPosition(attackParam.sender, target);
		AcBattleController.NotifyAttack(this.heroControl, target, ref attackParam, null);
	}

	/// <summary>
	/// The first heal after start goes out without HOT, and later ones add it. Power is MaxHp times
	/// the ratio, truncated; for example, 1000 × 0.05 gives 50.
	/// </summary>
	private void NotifyAttackHeal(AcBattleObject target, float healRatio)
	{
		ATK_ATTR atk_ATTR = ATK_ATTR.HERO_ACTION | ATK_ATTR.HEAL;
		if (!this.m_IsFirstHeal)
		{
			atk_ATTR |= ATK_ATTR.HOT;
		}
		int power = (int)(target.MaxHp * healRatio);
		AttackParam attackParam = default(AttackParam);
		attackParam.attr = atk_ATTR;
		attackParam.power = power;
		attackParam.SetSkillRecordId(this.m_SkillRecordId);
		attackParam.owner = this.heroControl.Hero;
		attackParam.sender = this.heroControl.Hero;
		AcBattleController.NotifyAttack(this.heroControl, target, ref attackParam, null);
		this.m_IsFirstHeal = false;
	}

	private void CreateFx()
	{
		// Falls back to the hero's root transform when the reference bone is missing.
		Transform transform = this.heroControl.Hero.HeroAnimation.FindTransform("Character1_Reference");
		if (transform == null)
		{
			transform = this.heroControl.Hero.trans;
		}
		this.m_FxObject = Singleton<AcBattleFactory>.Instance.CreateEffectWithOffset("fx_pg00_action_01", Vector3.zero, Quaternion.identity, Vector3.one, 1f, transform, true, true);
	}

	/// <summary>
	/// Effects with the disable-then-destroy component are detached and left to finish, while
	/// others are destroyed at once. Clearing the field lets StartInternal call this safely before
	/// each new effect.
	/// </summary>
	private void DisposeFx()
	{
		if (this.m_FxObject != null)
		{
			AcBattleFxDisableEmitterThenDestroyForScript component = this.m_FxObject.GetComponent<AcBattleFxDisableEmitterThenDestroyForScript>();
			if (component != null)
			{
				component.StartDestroy();
				component.transform.SetParent(null);
			}
			else
			{
				UnityEngine.Object.Destroy(this.m_FxObject);
			}
			this.m_FxObject = null;
		}
	}

	private float m_DamageInterval;

	private float m_DamageRatio;

	private float m_ElapsedTimeForDamageInterval;

	private float m_HealInterval;

	private float m_HealRatio;

	private float m_ElapsedTimeForHealInterval;

	private bool m_IsFirstHeal;

	private GameObject m_FxObject;

	public int m_SkillRecordId;
}
