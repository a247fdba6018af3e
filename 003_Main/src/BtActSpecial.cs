/*
 * Behaviour-tree action that calls SpecialAttack on the hero control and then reports Success. It
 * fails only when _isValid rejects the task.
 */
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("スペシャルスキルを使用する")]
[TaskName("スペシャルスキル")]
public class BtActSpecial : BtActHasAiParam
{
  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    this._heroControl.SpecialAttack(0.0f);
    return TaskStatus.Success;
  }
}
