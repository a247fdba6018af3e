/*
 * Implements a charged hero action that places a skill-range object in front of the hero. Charging
 * shows the range once at chargeTime, and ending turns the hero only after a full charge. Firing
 * goes through SendSkillForSync, which runs on the sender and on receivers and counts the action
 * for a manual player. Only the local client builds the object: CreateObject computes power, reads
 * this action's skill parameter entry and sets up an AcBattleSkillRange on a new GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcHeroActionEndSetupObject : AcHeroAction
{
	private float chargeTime;
	private float currentChargeTime;
    private bool isCharged;

	private List<float> paramBufferDummy = new List<float>();

    public AcHeroActionEndSetupObject(float chargeTime)
    {
		this.chargeTime = chargeTime;
    }

	protected override void StartInternal()
	{
		currentChargeTime = 0;
		isCharged = false;
	}

	protected override void CancelInternal()
	{
		HideActionRange(false);
	}

	protected override void EndInternal(float totalElapsedTime, Vector3 toPosition)
	{
		if (totalElapsedTime >= chargeTime)
		{
			SetHeroDirection(toPosition);
			heroControl.Hero.HeroActionAfter();
		}

		HideActionRange(false);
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

	protected override void SendSkillInternal(float attackRate, int attribute)
	{
		if (heroControl.IsLocalPlayer)
		{
			var position = heroControl.Hero.trans.position + new Vector3(0, heroControl.Hero.Height * 0.5f, 0);
			var direction = heroControl.Hero.trans.TransformDirection(Vector3.forward);

			SendSkillForSync(position, direction, attackRate, attribute, 0, 0);
			AcNetworkController.SendActionSendSkillSync(heroControl.UserId, ActionTypeNumber, position, direction, attackRate, attribute, 0, 0);
		}
	}

	public override void SendSkillForSync(Vector3 position, Vector3 to, float attackRate, int attribute, int targetId, int targetType)
	{
		CreateObject(position, to, attackRate, attribute);

		if (AcBattleController.IsManualPlayer(heroControl))
		{
			AcBattleController.AddHeroActionCount();
			heroControl.BattlePlayer.BattlePlayerScore.AddHeroActionCount(1);
		}
	}

	/// <summary>
	/// On remote clients this method creates nothing, so there only the counting in
	/// SendSkillForSync takes effect.
	/// </summary>
	private void CreateObject(Vector3 position, Vector3 to, float skillAttackRate, int attackAttribute)
	{
		if (heroControl.IsLocalPlayer)
		{
			paramBufferDummy.Clear();
			var attackParam = new AttackParam
			{
				sender = heroControl.Hero,
				owner = heroControl.Hero,
				power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, heroControl.HeroReal.HeroActionParamGrowth, skillAttackRate, ref paramBufferDummy, attackAttribute),
				param = paramBufferDummy,
			};
			var heroGrowth = heroControl.HeroReal.HeroActionParamGrowth;
			// ActionTypeNumber selects which skill parameter entry of the growth data configures
			// the placed object.
			var paramIndex = ActionTypeNumber;
			var gauge = new AcSkillParamGrowth.Parameter();
			heroGrowth.GetSkillParam(paramIndex, ref gauge);

			// Unless IsMountTypeBuffDebuff accepts the skill type, this throws before any
			// GameObject is created.
			if (!AcBattleUtility.IsMountTypeBuffDebuff(gauge.skillType))
			{
				throw new System.Exception("「アクション_設置_汎用」には設置型効果タイプが必要です。");
			}

			var skillRangeObject = new GameObject("HeroActionObject");
			var ssc = skillRangeObject.AddComponent<AcBattleSkillRange>();
			ssc.Setup(heroControl, ref attackParam, heroGrowth, gauge, heroControl.GetSkillRangeObjectId());
		}
	}

	public override bool IsChargeComplete
	{
		get { return IsStarted && currentChargeTime >= chargeTime; }
	}
}
