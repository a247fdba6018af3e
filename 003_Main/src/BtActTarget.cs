/*
 * Behaviour-tree action that succeeds whenever BattleAiParamLink is set. OnReset clears that link,
 * so after a reset the action fails until the link is assigned again.
 */
using BehaviorDesigner.Runtime.Tasks;
using System.Collections;

[TaskCategory("Cps")]
public class BtActTarget : Action
{
  public SharedBtVarBattleAiParam BattleAiParamLink;

  public override TaskStatus OnUpdate()
  {
    if (BattleAiParamLink == null)
    {
      return TaskStatus.Failure;	// 致命的なエラー
    }

    return TaskStatus.Success;
  }

  public override void OnReset()
  {
    this.BattleAiParamLink = null;
  }

  public IEnumerator Target()
  {
    while (true)
    {
      // Yields 0 on every step and never ends by itself.
      yield return 0;
    }
  }
}
