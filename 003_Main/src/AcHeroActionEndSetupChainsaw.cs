/*
 * Implements a charged hero action that places a bomb object in front of the hero. Charging shows
 * the action range once at chargeTime, and ending turns the hero only after a full charge. On
 * fire, the local client takes a mid-body point and the forward direction and applies them locally
 * through SendSkillForSync. It also sends the same values over the network, so each client creates
 * the object and counts the action.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcHeroActionEndSetupChainsaw : AcHeroAction
{
	private float time;
	private float range;
	private float force;
	private float chargeTime;

	private float currentChargeTime;
    private bool isCharged;

	private List<float> paramBufferDummy = new List<float>();


    /// <summary>
    /// The parameter order differs from the field order: time comes first, then chargeTime, range
    /// and force.
    /// </summary>
    public AcHeroActionEndSetupChainsaw(float time, float chargeTime, float range, float force)
    {
        this.time = time;
        this.range = range;
        this.force = force;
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
			// The origin is raised to half the hero's height. The second vector is a direction,
			// not a target point.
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
	/// Power comes from the caller's attack rate and attribute. It is passed to
	/// AcHeroActionBombObject.Create with time, force, range, the DAMAGE_RISING attribute and two
	/// effect names.
	/// </summary>
	private void CreateObject(Vector3 position, Vector3 to, float skillAttackRate, int attackAttribute)
	{
		paramBufferDummy.Clear();
		var power = AcBattleUtility.CalcSkillPower(heroControl.BattlePlayer, heroControl.HeroReal.HeroActionParamGrowth.SkillParamLink, heroControl.HeroReal.HeroActionParamGrowth, skillAttackRate, ref paramBufferDummy, attackAttribute);
        AcHeroActionBombObject.Create(position, to, heroControl, time, power, force, range, 0.6666667f, battle.ATK_ATTR.DAMAGE_RISING, "fx_cg00_passive_03", "fx_cg00_passive_02");
	}

	public override bool IsChargeComplete
	{
		get { return IsStarted && currentChargeTime >= chargeTime; }
	}
}
