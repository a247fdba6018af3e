/*
 * Succeeds exactly when the hero reached through BattleAiParamLink reports IsHide() as true; it
 * fails if the inherited _isValid check fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 復帰エリアにいるか？
/// </summary>
[TaskDescription("復帰エリアにいる場合")]
[TaskCategory("Cps/Self")]
[TaskName("復帰エリア?")]
public class BtCndInRespwanPoint : BtCndHasAiParamLink
{
	#region Method

	public override TaskStatus OnUpdate()
	{
		// 値が無効?
		if (!_isValid()) return TaskStatus.Failure;

		return BattleAiParamLink.Value.BattleHeroControlLink.Hero.IsHide() ? TaskStatus.Success : TaskStatus.Failure;
	}

	#endregion Method
}
