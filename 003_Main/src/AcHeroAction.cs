/*
 * Builds a hero's action list from its action parameter growth data and drives each action through
 * a start, update, end or cancel cycle. Create reads three parameter slots and turns each
 * recognized action type code into a subclass. It then attaches the owning hero control and calls
 * Initialize. Subclasses supply the *Internal steps, and the public wrappers here gate them on
 * isStarted. Shared helpers pick affected battle objects by the skill's target rule, show or hide
 * the range GUI for the manual player, aim the hero and spawn charge effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AcHeroAction
{
	protected AcHeroAction()
	{
	}

	/// <summary>
	/// Slots 0, 1 and 2 each yield one action when GetSkillParam reports the slot as present and
	/// its type code matches a case. Unmatched codes and absent slots are skipped, so the list
	/// holds zero to three entries.
	/// </summary>
	public static List<AcHeroAction> Create(AcBattleHeroControl parentHeroControl)
	{
		List<AcHeroAction> list = new List<AcHeroAction>();
		int i = 0;
		while (i < 3)
		{
			AcSkillParamGrowth heroActionParamGrowth = parentHeroControl.HeroReal.HeroActionParamGrowth;
			int actionType = 0;
			float param1 = 0f;
			float param2 = 0f;
			float param3 = 0f;
			float param4 = 0f;
			// The four params go to the constructors in different orders and subsets per type, so
			// this mapping must be kept case by case whenever a constructor changes.
			if (heroActionParamGrowth.GetSkillParam(i, ref actionType, ref param1, ref param2, ref param3, ref param4))
			{
				AcHeroAction acHeroAction = null;
				switch (actionType)
				{
				case 1880:
					acHeroAction = new AcHeroActionContinueHeal(param1, param2);
					break;
				case 1890:
					acHeroAction = new AcHeroActionContinueGuard(param1);
					break;
				case 1900:
					acHeroAction = new AcHeroActionEndBlitzAttack(param1, param2, param3, param4);
					break;
				case 1910:
					acHeroAction = new AcHeroActionEndAttack(param2, param3, param4);
					break;
				case 1920:
					acHeroAction = new AcHeroActionEndRespawn(param1);
					break;
				case 1930:
					acHeroAction = new AcHeroActionEndSetupChainsaw(param1, param2, param3, param4);
					break;
				case 1940:
					acHeroAction = new AcHeroActionEndThrowingAttack(param1, param2, param3, param4);
					break;
				case 1950:
					acHeroAction = new AcHeroActionEndAttackWarp(param2, param3, param4);
					break;
				case 1960:
					acHeroAction = new AcHeroActionContinueLandExpansion(param1);
					break;
				case 1970:
				{
					// The damage-and-heal and silent actions also receive the id of the linked
					// skill parameter record.
					int id = parentHeroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id;
					acHeroAction = new AcHeroActionContinueDamageAndHeal(param1, param2, param3, param4, id);
					break;
				}
				case 1980:
				{
					int id2 = parentHeroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id;
					acHeroAction = new AcHeroActionContinueSilent(param1, param2, id2);
					break;
				}
				case 1990:
					acHeroAction = new AcHeroActionEndBuffNextOnce(param1);
					break;
				case 2000:
					acHeroAction = new AcHeroActionEndAttackPull(param1, param2, param3, parentHeroControl.HeroReal.HeroActionParamGrowth);
					break;
				case 2020:
					acHeroAction = new AcHeroActionEndRangeUpperAttack(param2, param3, param4);
					break;
				case 2030:
					acHeroAction = new AcHeroActionEndHeal(param2, param1);
					break;
				case 2040:
					acHeroAction = new AcHeroActionEndRemoveBuffDebuff(param4, param1, param2, param3);
					break;
				case 2050:
					acHeroAction = new AcHeroActionEndSetupObject(param1);
					break;
				case 2060:
					acHeroAction = new AcHeroActionEndSkill(param1, param2, param3, param4);
					break;
				case 2070:
					acHeroAction = new AcHeroActionEndAttackInversePull(param1, param2, param3, parentHeroControl.HeroReal.HeroActionParamGrowth);
					break;
				// This type also reads the next slot (i + 1) as its second parameter set, and the
				// loop still visits that slot afterwards on its own.
				case 2080:
				{
					AcSkillParamGrowth.Parameter parameter = default(AcSkillParamGrowth.Parameter);
					heroActionParamGrowth.GetSkillParam(i, ref parameter);
					AcSkillParamGrowth.Parameter parameter2 = default(AcSkillParamGrowth.Parameter);
					heroActionParamGrowth.GetSkillParam(i + 1, ref parameter2);
					acHeroAction = new AcHeroActionEndMoveAttack(heroActionParamGrowth, parameter, parameter2);
					break;
				}
				case 2090:
					acHeroAction = new AcHeroActionEndJumpingAttack(param1, param2, param3, param4);
					break;
				}
				if (acHeroAction != null)
				{
					acHeroAction.heroControl = parentHeroControl;
					// Slots 0, 1 and 2 become numbers 1, 2 and 3, and SendSkill compares its index
					// against this number.
					acHeroAction.ActionTypeNumber = i + 1;
					// Initialize runs after heroControl is set, so overrides may use the hero.
					acHeroAction.Initialize();
					list.Add(acHeroAction);
				}
			}
			i++;
		}
		return list;
	}

	protected abstract void StartInternal();

	protected abstract void UpdateInternal(float elapsedTime);

	protected abstract void EndInternal(float totalElapsedTime, Vector3 toPosition);

	protected abstract void CancelInternal();

	protected virtual void Initialize()
	{
	}

	/// <summary>
	/// Repeated calls while started do nothing, and the elapsed counter resets only on a real
	/// start.
	/// </summary>
	public void Start()
	{
		if (!this.isStarted)
		{
			this.localTotalElapsedTime = 0f;
			this.StartInternal();
			this.isStarted = true;
		}
	}

	public virtual void Update(float elapsedTime)
	{
		// While the hero has the freeze debuff, the action neither advances its elapsed time nor
		// runs UpdateInternal.
		if (this.isStarted && !this.heroControl.Hero.IsFreezeDebuff())
		{
			this.localTotalElapsedTime += elapsedTime;
			this.UpdateInternal(elapsedTime);
		}
	}

	public virtual void End(float totalElapsedTime, Vector3 toPosition)
	{
		// For the local player, End runs only when started and then clears the flag. For other
		// players, EndInternal runs whatever isStarted is, and the flag is left as it was.
		if (this.heroControl.IsLocalPlayer)
		{
			if (this.isStarted)
			{
				this.EndInternal(totalElapsedTime, toPosition);
				this.isStarted = false;
			}
		}
		else
		{
			this.EndInternal(totalElapsedTime, toPosition);
		}
	}

	/// <summary>
	/// Unlike End, Cancel also resets the elapsed counter.
	/// </summary>
	public virtual void Cancel()
	{
		if (this.isStarted)
		{
			this.CancelInternal();
			this.isStarted = false;
			this.localTotalElapsedTime = 0f;
		}
	}

	protected List<AcBattleObject> GetAffectObjects()
	{
		return this.GetAffectObjects(this.heroControl.HeroReal.HeroActionParamGrowth, this.heroControl.Hero.trans.forward);
	}

	/// <summary>
	/// Aims the range at targetPosition when it lies more than 0.1 units away (squared distance
	/// above 0.01). Closer points fall back to the hero's facing.
	/// </summary>
	protected List<AcBattleObject> GetAffectObjects(Vector3 targetPosition)
	{
		Vector3 vector = targetPosition - this.heroControl.Hero.trans.position;
		if (vector.sqrMagnitude > 0.01f)
		{
			return this.GetAffectObjects(this.heroControl.HeroReal.HeroActionParamGrowth, vector.normalized);
		}
		return this.GetAffectObjects(this.heroControl.HeroReal.HeroActionParamGrowth, this.heroControl.Hero.trans.forward);
	}

	/// <summary>
	/// Filters the objects in the skill's attack range by the skill's target code: 20 or 50 keep
	/// other groups, 30 or 60 keep the hero's own group, and any other code keeps all. Afterwards,
	/// code 40 replaces the result with the hero alone and code 10 empties it. The same list
	/// instance is returned on every call and cleared at the next one, so a caller that keeps it
	/// will see later results.
	/// </summary>
	private List<AcBattleObject> GetAffectObjects(AcSkillParamGrowth skillParamGrowth, Vector3 forward)
	{
		this.targetsCache.Clear();
		List<AcBattleObject> skillAttackRangeObject = this.heroControl.GetSkillAttackRangeObject(skillParamGrowth, forward);
		for (int i = 0; i < skillAttackRangeObject.Count; i++)
		{
			AcBattleObject acBattleObject = skillAttackRangeObject[i];
			switch (skillParamGrowth.SkillParamLink.target)
			{
			case 20:
			case 50:
				if (acBattleObject.GroupId != this.heroControl.Hero.GroupId)
				{
					this.targetsCache.Add(acBattleObject);
				}
				break;
			case 30:
			case 60:
				if (acBattleObject.GroupId == this.heroControl.Hero.GroupId)
				{
					this.targetsCache.Add(acBattleObject);
				}
				break;
			default:
				this.targetsCache.Add(acBattleObject);
				break;
			}
		}
		if (skillParamGrowth.SkillParamLink.target == 40)
		{
			this.targetsCache.Clear();
			this.targetsCache.Add(this.heroControl.Hero);
		}
		if (skillParamGrowth.SkillParamLink.target == 10)
		{
			this.targetsCache.Clear();
		}
		return this.targetsCache;
	}

	protected void Log(string message)
	{
	}

	protected void ShowActionRange()
	{
		if (AcBattleController.IsManualPlayer(this.heroControl))
		{
			AcBattleGuiUtility.OpenSkillRangeOwner(this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id, this.heroControl.HeroReal.HeroActionParamGrowth);
		}
	}

	/// <summary>
	/// A negative argument means the skill's own value is used for that dimension. For example,
	/// (-1, 3, -1) keeps AreaRange and area_param3 but draws area_param2 as 3.
	/// </summary>
	protected void ShowActionRangeByOverride(float area_range, float area_param2, float area_param3)
	{
		if (AcBattleController.IsManualPlayer(this.heroControl))
		{
			if (area_range < 0f)
			{
				area_range = this.heroControl.HeroReal.HeroActionParamGrowth.AreaRange;
			}
			if (area_param2 < 0f)
			{
				area_param2 = (float)this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.area_param2;
			}
			if (area_param3 < 0f)
			{
				area_param3 = (float)this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.area_param3;
			}
			AcBattleGuiUtility.OpenSkillRangeOwner(this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id, this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.area_shape, area_range, area_param2, area_param3);
		}
	}

	public void HideActionRange(bool allowGameEnded = false)
	{
		if (AcBattleController.IsManualPlayer(this.heroControl))
		{
			AcBattleGuiUtility.CloseSkillRangeOwner(this.heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id, true);
		}
	}

	/// <summary>
	/// Ignored while the hero has zero HP or is marked dead-reserve, and for any action whose
	/// ActionTypeNumber differs from index, so a broadcast reaches only the matching slot.
	/// </summary>
	public void SendSkill(int index, float attackRate, int attribute)
	{
		if (this.heroControl.Hero.IsHpZero() || this.heroControl.Hero.IsDeadReserve())
		{
			return;
		}
		if (this.ActionTypeNumber == index)
		{
			this.SendSkillInternal(attackRate, attribute);
		}
	}

	protected virtual void SendSkillInternal(float attackRate, int attribute)
	{
	}

	/// <summary>
	/// A target within 0.001 units of the hero keeps the current facing rather than normalizing a
	/// near-zero vector.
	/// </summary>
	protected void SetHeroDirection(Vector3 targetPosition)
	{
		Vector3 vector = targetPosition - this.heroControl.Hero.trans.position;
		if (vector.magnitude > 0.001f)
		{
			vector.Normalize();
		}
		else
		{
			vector = this.heroControl.Hero.trans.TransformDirection(Vector3.forward);
		}
		this.heroControl.Hero.SetRotation(ref vector);
	}

	/// <summary>
	/// Places the hit point behind the target, along its back direction, at Radius times
	/// HitEffectPosDistRate, and raises it by half its Height. For example, Radius 1, rate 0.5 and
	/// Height 2 give a point 0.5 units back and 1 unit up from its position.
	/// </summary>
	protected Vector3 GetHitPosition(AcBattleObject targetBattleObject)
	{
		Vector3 vector = -targetBattleObject.trans.forward;
		vector.Normalize();
		Vector3 vector2 = targetBattleObject.trans.position + vector * targetBattleObject.Radius * targetBattleObject.HitEffectPosDistRate;
		vector2.y += targetBattleObject.Height * 0.5f;
		return vector2;
	}

	protected Vector3 GetDirection(Transform source, Transform target)
	{
		Vector3 vector = target.position - source.position;
		if (vector.magnitude > 0.001f)
		{
			return vector.normalized;
		}
		return source.TransformDirection(Vector3.forward);
	}

	/// <summary>
	/// The base value stays false; the continuous actions in this document override it to report
	/// IsStarted.
	/// </summary>
	public virtual bool IsChargeComplete
	{
		get;
		private set;
	}

	public bool IsStarted
	{
		get
		{
			return this.isStarted;
		}
	}

	public float LocalTotalElapsedTime
	{
		get
		{
			return this.localTotalElapsedTime;
		}
	}

	public int ActionTypeNumber { get; private set; }

	public virtual void SendSkillForSync(Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType)
	{
	}

	/// <summary>
	/// Picks the effect by hero record id, and any other id leaves chargeFxList empty. The list is
	/// cleared before the new effect is added, so SetAllChargeEffectEnabled only touches the latest
	/// one.
	/// </summary>
	protected void CreateChargeFx()
	{
		this.chargeFxList.Clear();
		int id = this.heroControl.HeroReal.HeroRecordLink.id;
		if (id == 60)
		{
			this.CreateChargeFxForMG();
		}
		else if (id == 110)
		{
			this.CreateChargeFxForHM();
		}
		else if (id == 100)
		{
			this.CreateChargeFxForNT();
		}
		else if (id == 130)
		{
			this.CreateChargeFxForFG();
		}
	}

	private void CreateChargeFxForMG()
	{
		this.chargeFxList.Add(Singleton<AcBattleFactory>.Instance.CreateEffect("fx_hero_mg00_attack03", Vector3.zero, Quaternion.identity, Vector3.one, 1f, this.heroControl.Hero.HeroAnimation.FindTransform("weapon2"), true, true));
	}

	private void CreateChargeFxForHM()
	{
		this.chargeFxList.Add(Singleton<AcBattleFactory>.Instance.CreateEffect("fx_hero_hm00_attack01", Vector3.zero, Quaternion.identity, Vector3.one, 1f, this.heroControl.Hero.HeroAnimation.FindTransform("weapon2"), true, true));
	}

	private void CreateChargeFxForNT()
	{
		this.chargeFxList.Add(Singleton<AcBattleFactory>.Instance.CreateEffect("fx_hero_nt00_attack01", Vector3.zero, Quaternion.identity, Vector3.one, 1f, this.heroControl.Hero.HeroAnimation.FindTransform("weapon2"), true, true));
	}

	/// <summary>
	/// Unlike the other three effects, this one attaches to weapon1.
	/// </summary>
	private void CreateChargeFxForFG()
	{
		this.chargeFxList.Add(Singleton<AcBattleFactory>.Instance.CreateEffect("fx_fg00_action_03", Vector3.zero, Quaternion.identity, Vector3.one, 1f, this.heroControl.Hero.HeroAnimation.FindTransform("weapon1"), true, true));
	}

	protected void SetAllChargeEffectEnabled(bool value)
	{
		for (int i = 0; i < this.chargeFxList.Count; i++)
		{
			this.chargeFxList[i].SetActive(value);
		}
	}

	private bool isStarted;

	private float localTotalElapsedTime;

	protected AcBattleHeroControl heroControl;

	/// <summary>
	/// Holds the reused output of GetAffectObjects; see the note on that method.
	/// </summary>
	private List<AcBattleObject> targetsCache = new List<AcBattleObject>();

	private List<GameObject> chargeFxList = new List<GameObject>();
}
