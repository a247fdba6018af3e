/*
 * Implements a charged hero action that sends zero-power hero-action attacks carrying removal
 * parameters to the objects returned by GetAffectObjects. Start enables the charge effects and
 * resets the timer. UpdateInternal shows the action range once the charge completes. EndInternal
 * turns the hero and counts the action only if the hold reached chargeTime. SendSkillInternal
 * notifies each affected object that passes CheckRaycastTarget, all with the same parameterBuffer.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcHeroActionEndRemoveBuffDebuff : AcHeroAction
{
    private float chargeTime;
	/// <summary>
	/// These ids are stored as floats because they are written directly into the float parameter
	/// list.
	/// </summary>
	private float targetEffectId;
	private float targetFilterId;
	private float targetSkillId;

	private float currentChargeTime;
    /// <summary>
    /// Keeps ShowActionRange to one call per charge.
    /// </summary>
    private bool isCharged;

    private List<float> dummyParameterBuffer = new List<float>();
	private List<float> parameterBuffer = new List<float>();

	public AcHeroActionEndRemoveBuffDebuff(float chargeTime, float effectId, float filterId, float skillId)
	{
		this.chargeTime = chargeTime;

		this.targetEffectId = effectId;
		this.targetFilterId = filterId;
		this.targetSkillId = skillId;
	}
	
    protected override void Initialize()
    {
        base.Initialize();

        CreateChargeFx();
        SetAllChargeEffectEnabled(false);

		InitializeParamBuffer();
    }
	private void InitializeParamBuffer()
	{
		// Two five-slot groups carrying the same ids, each led by a different event value,
		// followed by the skill id: 11 entries in all. The list is built once and shared by every
		// attack.
		parameterBuffer.Clear();
		parameterBuffer.Add(880f);								// event param
		parameterBuffer.Add(targetEffectId);					// effect to remove
		parameterBuffer.Add(targetFilterId);					// filter to remove
		parameterBuffer.Add(targetSkillId);						// skill to remove
		parameterBuffer.Add(0f);								// currently unused
		parameterBuffer.Add(640f);								// event param
		parameterBuffer.Add(targetEffectId);					// effect to remove
		parameterBuffer.Add(targetFilterId);					// filter to remove
		parameterBuffer.Add(targetSkillId);						// skill to remove
		parameterBuffer.Add(0f);								// currently unused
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
			Invoke(toPosition);
        }
    }

    protected override void UpdateInternal(float elapsedTime)
    {
        currentChargeTime += elapsedTime;
        if (currentChargeTime >= chargeTime && !isCharged)
        {
            isCharged = true;
            ShowActionRange();
        }
    }

    /// <summary>
    /// Turns the hero and enters the after-action state. For a manual player it also adds to both
    /// the battle counter and the player's score.
    /// </summary>
    private void Invoke(Vector3 targetPosition)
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
			// Objects that fail CheckRaycastTarget with no distance limit receive nothing.
			if (!heroControl.CheckRaycastTarget(affectObject, float.MaxValue)) continue;

			dummyParameterBuffer.Clear();

			// Power is zero: the attack carries only the removal parameters, aimed one unit along
			// the hero's forward direction.
			var param = new AttackParam
			{
				attr = battle.ATK_ATTR.HERO_ACTION,
				power = 0,
				owner = heroControl.Hero,
				sender = heroControl.Hero,
				param = parameterBuffer,

				from_pos = heroControl.Hero.trans.position,
				to_pos = heroControl.Hero.trans.TransformPoint(Vector3.forward),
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
