/*
 * Implements a charged hero action that hits the objects returned by GetAffectObjects with a
 * scaled skill attack. Initialize builds one parameter list from this action's skill parameter
 * entry, and every hit shares it. When the charge completes, the action range is shown once using
 * the constructor's override values. Ending turns the hero and counts the action only after a full
 * charge. SendSkillInternal computes power for each target that passes CheckRaycastTarget and
 * notifies the attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcHeroActionEndSkill : AcHeroAction
{
	private float chargeTime;

	private float currentChargeTime;
    private bool isCharged;

	/// <summary>
	/// Used here only for the range display shown when the charge completes.
	/// </summary>
	private float areanRangeOverride;
	private float areaParam2Override;
	private float areaParam3Override;

	private List<float> dummyParameterBuffer = new List<float>();
	private List<float> parameterBuffer = new List<float>();


    public AcHeroActionEndSkill(float chargeTime, float areaRangeOverride, float areaParam2Override, float areaParam3Override)
    {
        this.chargeTime = chargeTime;

        this.areanRangeOverride = areaRangeOverride;
		this.areaParam2Override = areaParam2Override;
		this.areaParam3Override = areaParam3Override;
    }

    protected override void Initialize()
    {
        base.Initialize();

        CreateChargeFx();
        SetAllChargeEffectEnabled(false);
		
		InitializeParamBuffer();
    }

	/// <summary>
	/// Copies the skill type and four parameters of entry ActionTypeNumber, then the skill id: six
	/// values in this order.
	/// </summary>
	private void InitializeParamBuffer()
	{
		parameterBuffer.Clear();
		var paramIndex = ActionTypeNumber;
		var gauge = new AcSkillParamGrowth.Parameter();
		heroControl.HeroReal.HeroActionParamGrowth.GetSkillParam(paramIndex, ref gauge);
		parameterBuffer.Add(	gauge.skillType	);		// skill type
		parameterBuffer.Add(	gauge.param1	);		// param1
		parameterBuffer.Add(	gauge.param2	);		// param2
		parameterBuffer.Add(	gauge.param3	);		// param3
		parameterBuffer.Add(	gauge.param4	);		// param4
		parameterBuffer.Add(heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink.id);	// skill id
	}

    protected override void StartInternal()
    {
		SetAllChargeEffectEnabled(true);

        currentChargeTime = 0;
		isCharged = false;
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

        // A hold shorter than chargeTime ends with no turn and no score count.
        if (totalElapsedTime >= chargeTime)
        {
			RunAttack(toPosition);
        }
    }

    protected override void UpdateInternal(float elapsedTime)
    {
		currentChargeTime += elapsedTime;
        if (currentChargeTime >= chargeTime && !isCharged)
        {
            isCharged = true;

			ShowActionRangeByOverride(areanRangeOverride, areaParam2Override, areaParam3Override);
        }
    }

    private void RunAttack(Vector3 targetPosition)
    {
		SetHeroDirection(targetPosition);
		heroControl.Hero.HeroActionAfter();

		if (AcBattleController.IsManualPlayer(heroControl))
		{
			AcBattleController.AddHeroActionCount();
			//スコアに反映（戦闘スキル使う）
			heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
		}
    }

	protected override void SendSkillInternal(float attackRate, int attribute)
	{
		var affectObjects = GetAffectObjects();
		for (int i = 0; i < affectObjects.Count; ++i)
		{
			var affectObject = affectObjects[i];
			if (!heroControl.CheckRaycastTarget(affectObject, float.MaxValue)) continue;

			dummyParameterBuffer.Clear();
			// Power is recomputed for each target with the same inputs. The scratch list is
			// cleared first because CalcSkillPower takes it by ref.
			var attackPower = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, heroControl.HeroReal.HeroActionParamGrowth, attackRate, ref dummyParameterBuffer, attribute);
			var param = new AttackParam
			{
				attr = (battle.ATK_ATTR)(attribute | (int)battle.ATK_ATTR.HERO_ACTION),
				power = attackPower,
				owner = heroControl.Hero,
				sender = heroControl.Hero,
				param = parameterBuffer,

				from_pos = heroControl.Hero.trans.position,
				to_pos = affectObject.trans.position,
				hit_pos = GetHitPosition(affectObject),
			};
			AcBattleController.NotifyAttack(heroControl, affectObject, ref param);
		}
	}

    public override bool IsChargeComplete
    {
        get { return IsStarted && currentChargeTime >= chargeTime; }
    }
}
