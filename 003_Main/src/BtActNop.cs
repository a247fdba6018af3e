/*
 * Behaviour-tree leaf that does nothing and reports Success on every update.
 */
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("維持する")]
[TaskName("維持する")]
public class BtActNop : BtActHasAiParam
{
  public override TaskStatus OnUpdate()
  {
    return TaskStatus.Success;
  }
}
