/*
 * Two behavior-tree conditions on the HP of the player the AI's hero is currently attacking,
 * measured as a percentage of its max HP. After the same link, attack and target checks, one
 * succeeds at or above LifeRatio and the other at or below it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Unity.Linq;

/// <summary>
/// 攻撃中の対象が一定の体力以上かの条件
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskDescription("攻撃中の相手がHPXX%以上の場合")]
[TaskName("攻撃中の対象のHPがXX%以上?")]
public class BtCndAttackingTargetLifeGEqual : BtCndHasAiParamLink
{
	public SharedInt GroupId;

	/// <summary>
	/// 判定する率（百分率なので50.0なら50%）
	/// </summary>
	public SharedFloat LifeRatio;

	public BtCndAttackingTargetLifeGEqual()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		if(!BattleAiParamLink.Value.BattleHeroControlLink.Hero.IsAnyAttacking())
		{
			return TaskStatus.Failure;
		}
		AcBattleObject target = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)GroupId.Value, true);
		if(target == null)
		{
			return TaskStatus.Failure;
		}

		// Hp/MaxHp is scaled to 0–100 to match LifeRatio's percent units: Hp 30 and MaxHp 120 give
		// 25.0, so a LifeRatio of 50 fails here and succeeds in the at-or-below class. A MaxHp of
		// 0 gives infinity or NaN from float division instead of throwing, and NaN makes the
		// comparison false.
		float ratio = (float)target.Hp / (float)target.MaxHp * 100.0f;
		return LifeRatio.Value <= ratio ? TaskStatus.Success : TaskStatus.Failure;
	}
}

/// <summary>
/// 攻撃中の対象が一定の体力以下かの条件
/// </summary>
[TaskCategory("Cps/TargetCharactor")]
[TaskDescription("攻撃中の相手がHPXX%以下の場合")]
[TaskName("攻撃中の対象のHPがXX%以下?")]
public class BtCndAttackingTargetLifeLEqual : BtCndHasAiParamLink
{
	public SharedInt GroupId;

	/// <summary>
	/// 判定する率（百分率なので75.0なら75%）
	/// </summary>
	public SharedFloat LifeRatio;

	public BtCndAttackingTargetLifeLEqual()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		if(!BattleAiParamLink.Value.BattleHeroControlLink.Hero.IsAnyAttacking())
		{
			return TaskStatus.Failure;
		}
		AcBattleObject target = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)GroupId.Value, true);
		if(target == null)
		{
			return TaskStatus.Failure;
		}

		float ratio = (float)target.Hp / (float)target.MaxHp * 100.0f;
		// Inclusive bound: a ratio exactly equal to LifeRatio succeeds in both classes.
		return ratio <= LifeRatio.Value ? TaskStatus.Success : TaskStatus.Failure;
	}
}
