/*
 * Succeeds when the target passes CheckTarget as a player of GroupId and its HP is at least
 * LifeRatio percent of its MaxHp.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("ターゲット中の相手がHPXX%以上の場合")]
[TaskCategory("Cps/TargetCharactor")]
[TaskName("対象のHPがXX%以上?")]
public class BtCndTargetLifeGEqual : BtCndHasAiParamLink
{
	public SharedInt   GroupId;
	public SharedFloat LifeRatio;

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		var battleObj = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER, (EGroupId)GroupId.Value, true);
		if(battleObj == null)
		{
			return TaskStatus.Failure;
		}

		var hp = (float)battleObj.Hp / (float)battleObj.MaxHp * 100f;
		// For example, Hp 50 of MaxHp 200 gives 25, so a LifeRatio of 25 passes and 26 fails.
		if(!(LifeRatio.Value <= hp))
		{
			return TaskStatus.Failure;
		}

		return TaskStatus.Success;
	}
}
