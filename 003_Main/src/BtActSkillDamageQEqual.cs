/*
 * Behaviour-tree action that picks a random usable slot restricted by {10, 11}. It passes Range
 * with true as the third argument, then fires the skill or fails when IsRangeSlotNo rejects the
 * slot.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("指定距離より射程の長い攻撃スキルを使用する")]
[TaskName("スキル(遠距離)")]
public class BtActSkillDamageQEqual : BtActHasAiParam
{
  public SharedFloat Range = 10.0f;

  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // AI、人間の判別無しで攻撃スキルを指定
    int enableIndex = this._battlePlayer.GetUsableCardSlotNoRandom(0, this.Range.Value, true, new int[] { 10, 11 });
    if (!AcGameDefine.IsRangeSlotNo(enableIndex))
    {
      return TaskStatus.Failure;
    }

    this._heroControl.SkillAttack(enableIndex, 0.0f);
    return TaskStatus.Success;
  }
}
