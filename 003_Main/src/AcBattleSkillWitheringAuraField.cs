/*
 * Applies a lingering debuff to local-player heroes inside a trigger field owned by one hero, and
 * sends a shorter follow-up debuff when they leave. Initialize stores the owner and prebuilds two
 * parameter lists that differ only in duration. IsValidTarget filters candidates by life,
 * invulnerability, the owner's target rule and a vertical band around the owner. Update resends
 * the in-range list each frame to any tracked local target not yet carrying a debuff tied to
 * ReferenceSkillId, and OnObjectExit sends the exit list. Both lists are reused for every
 * notification rather than rebuilt.
 */
using System.Collections.Generic;

using UnityEngine;



public class AcBattleSkillWitheringAuraField : AcBattleSkillFieldBase<AcBattleHeroControl, bool>
{
	public Transform			TransformCache;

	/// <summary>
	/// Owner whose Hero is both attack owner and sender and whose position, group and user id drive
	/// targeting; only Initialize sets it, so it must run before Update or IsValidTarget.
	/// </summary>
	private AcBattleHeroControl	heroControl;
	/// <summary>
	/// Sent while a target is inside; its duration covers the skill time plus the lingering time.
	/// </summary>
	private List<float>			paramsBufferForRangeIn;
	/// <summary>
	/// Sent once on exit; its duration is the lingering time alone.
	/// </summary>
	private List<float>			paramsBufferForRangeOut;

	/// <summary>
	/// Written as the last entry of each parameter list and compared by IsAffected with the skill
	/// id linked to a target's buffs, so both uses depend on this one value.
	/// </summary>
	private const int			ReferenceSkillId = 5160;

	/// <summary>
	/// Vertical band, relative to the owner's y, that IsValidTarget accepts; the defaults equal
	/// what a height of 2 would give.
	/// </summary>
	private float				upperYOffset = 3f;
	private float				lowerYOffset = -2f;



	public AcBattleSkillWitheringAuraField()
	: base()
	{
	}



	/// <summary>
	/// Write-only: a height h gives the band [-h, 1.5h], so h = 2 gives [-2, 3]. Initialize
	/// overwrites the band from the hero's own height.
	/// </summary>
	public float Height
	{
		set
		{
			upperYOffset = value * 1.5f;
			lowerYOffset = -value;
		}
	}



	private void Awake()
	{
		TransformCache = transform;
	}



	public void Initialize(AcBattleHeroControl heroControl, float skillDuration, float attackDefenceDownRate, float speedDownRate, float debuffDuration)
	{
		this.heroControl = heroControl;

		// Example: skillDuration 10 and debuffDuration 3 give 13 inside the field and 3 on exit.
		paramsBufferForRangeIn  = CreateParamsBuffer(attackDefenceDownRate, speedDownRate, skillDuration + debuffDuration);
		paramsBufferForRangeOut = CreateParamsBuffer(attackDefenceDownRate, speedDownRate, debuffDuration);

		upperYOffset = heroControl.Hero.Height * 1.5f;
		lowerYOffset = -heroControl.Hero.Height;
	}



	/// <summary>
	/// Builds three groups of five floats, each holding a leading constant, the duration, a rate
	/// and two zeros, then one trailing id, 16 entries in all. The first two groups carry the
	/// attack/defence rate and the third carries the speed rate.
	/// </summary>
	private List<float> CreateParamsBuffer(float attackDefenceDownRate, float speedDownRate, float debuffDuration)
	{
		List<float>	paramsBuffer = new List<float>();
		
		paramsBuffer.Add(90f);
		paramsBuffer.Add(debuffDuration);
		paramsBuffer.Add(attackDefenceDownRate);
		paramsBuffer.Add(0);
		paramsBuffer.Add(0);
		
		paramsBuffer.Add(100f);
		paramsBuffer.Add(debuffDuration);
		paramsBuffer.Add(attackDefenceDownRate);
		paramsBuffer.Add(0);
		paramsBuffer.Add(0);
		
		paramsBuffer.Add(110f);
		paramsBuffer.Add(debuffDuration);
		paramsBuffer.Add(speedDownRate);
		paramsBuffer.Add(0);
		paramsBuffer.Add(0);

		paramsBuffer.Add(ReferenceSkillId);

		return paramsBuffer;
	}



	/// <summary>
	/// A target code outside the four listed cases applies no group or user filter.
	/// </summary>
	protected override bool IsValidTarget(AcBattleHeroControl targetHeroControl)
	{
		if (targetHeroControl == null) return false;
		if (targetHeroControl.IsDead) return false;
		if (targetHeroControl.Hero.IsMuteki()) return false;

		// ターゲットチェック
		int	target = heroControl.HeroReal.HeroSpecialParamGrowth.SkillParamLink.target;
		switch (target)
		{
		case 40:
			// 自分のみ
			if (heroControl.UserId != targetHeroControl.UserId) return false;
			break;
		case 20:
			// 敵のみ
			if (heroControl.Hero.GroupId == targetHeroControl.Hero.GroupId) return false;
			break;
		case 30:
			// 味方(自分含む)のみ
			if (heroControl.Hero.GroupId != targetHeroControl.Hero.GroupId) return false;
			break;
		case 100:
			// 他プレイヤー
			if (heroControl.UserId == targetHeroControl.UserId) return false;
			break;
		}
		
		// 高さチェック
		float	yOffset = targetHeroControl.Hero.trans.position.y - heroControl.Hero.trans.position.y;
		if (yOffset < lowerYOffset || yOffset > upperYOffset) return false;

		return true;
	}



	protected override void Update()
	{
		base.Update();

		for (int i = 0; i < Wrappers.Count; ++i)
		{
			ObjectWrapper		wrapper = Wrappers[i];
			AcBattleHeroControl	targetObject = wrapper.TargetObject;

			// Only local-player targets are sent the effect. The check repeats each frame, so the
			// in-range list is sent again until IsAffected finds the linked debuff.
			if (targetObject != null && targetObject.IsLocalPlayer && !targetObject.IsDead && !IsAffected(targetObject))
			{
				// 効果適用
				AttackParam	attackParam = default(AttackParam);
				attackParam.power = 0;
				attackParam.owner = heroControl.Hero;
				attackParam.sender = heroControl.Hero;
				attackParam.hit_pos = AcBattleUtility.CalcAttackHitPosition(attackParam.sender, targetObject.Hero);
				attackParam.param = paramsBufferForRangeIn;
				AcBattleController.NotifyAttack(heroControl, targetObject.Hero, ref attackParam);
			}
		}
	}



	protected override void OnObjectExit(AcBattleHeroControl targetObject)
	{
		// No IsAffected check here, so the exit list is sent whether or not the in-range debuff
		// was ever applied.
		if (Singleton<AcBattleManagerSwitcher>.IsValid && targetObject != null && targetObject.IsLocalPlayer && !targetObject.IsDead)
		{
			// 効果解除
			AttackParam	attackParam = default(AttackParam);
			attackParam.power = 0;
			attackParam.owner = heroControl.Hero;
			attackParam.sender = heroControl.Hero;
			attackParam.hit_pos = AcBattleUtility.CalcAttackHitPosition(attackParam.sender, targetObject.Hero);
			attackParam.param = paramsBufferForRangeOut;
			AcBattleController.NotifyAttack(heroControl, targetObject.Hero, ref attackParam);
		}
	}



	/// <summary>
	/// Entries with a missing link are skipped, and a null target or hero counts as not affected.
	/// </summary>
	private bool IsAffected(AcBattleHeroControl targetObject)
	{
		if (targetObject != null && targetObject.Hero != null)
		{
			List<AcBattleObjectBuffDebuff>	buffDebuffList = targetObject.Hero.GetBuffDebuffList();
			for (int i = 0; i < buffDebuffList.Count; i++)
			{
				AcBattleObjectBuffDebuff buffDebuff = buffDebuffList[i];
				if (buffDebuff != null && buffDebuff.ParamLink != null && buffDebuff.ParamLink.SkillParamLink != null && buffDebuff.ParamLink.SkillParamLink.id == ReferenceSkillId)
				{
					return true;
				}
			}
		}
		return false;
	}
}
