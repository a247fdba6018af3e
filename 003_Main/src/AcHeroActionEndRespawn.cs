/*
 * Implements a charged hero action that brings the hero back. Charging shows the range once
 * chargeTime is reached, and ending turns the hero only after a full charge. When the skill fires,
 * RespawnState runs on every client. The local client in a running game also announces the respawn
 * and heals the hero by its MaxHp.
 */
using UnityEngine;

public class AcHeroActionEndRespawn : AcHeroAction
{
	private float currentChargeTime;
	private float chargeTime;
	/// <summary>
	/// Keeps ShowActionRange to one call per charge.
	/// </summary>
	private bool isCharged;
	
	public AcHeroActionEndRespawn(float chargeTime)
	{
		this.chargeTime = chargeTime;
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

	protected override void StartInternal()
	{
		currentChargeTime = 0f;
		isCharged = false;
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
		heroControl.RespawnState();

		// 自分が死んでいて生き返ったとき同期させるために Heal で回復させる.
		if (heroControl.IsLocalPlayer && AcBattleController.IsGameRunning)
		{
			AcBattleController.NotifyRespawnPlayer(heroControl, true);
			
			var param = new AttackParam
			{
				power = heroControl.Hero.MaxHp,
				attr = battle.ATK_ATTR.HEAL,
				sender = heroControl.Hero,
			};
			// The heal goes through the normal OnDamage path as a HEAL attack whose power equals
			// MaxHp, with the current Hp passed alongside.
			heroControl.BattlePlayer.OnDamage(param, param.power, false, heroControl.Hero.Hp);
		}
	}
	
	public override bool IsChargeComplete
	{
		get { return IsStarted && currentChargeTime >= chargeTime; }
	}
}
