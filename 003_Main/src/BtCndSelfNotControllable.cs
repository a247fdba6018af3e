/*
 * Succeeds while the hero is in any one of four states (skill attack, land capture, special attack
 * or taunt); it fails otherwise, or when _isValid fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskName("演出中?")]
[TaskDescription("演出中の場合(操作不可能な場合)。")]
[TaskCategory("Cps/Self")]
public class BtCndSelfNotControllable : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}

		if(_hero.IsSkillAttacking()
			|| _hero.IsLandCapturing()
			|| _hero.IsSpecialAttaking()
			|| _hero.IsTaunting())
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
