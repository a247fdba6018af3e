/*
 * Behaviour-tree action that picks a random usable slot restricted by {10, 11}. It passes 30 as
 * the first argument, together with Range and true, then fires the skill or fails when
 * IsRangeSlotNo rejects the slot.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("周囲攻撃スキルを使用する")]
[TaskName("スキル(範囲)")]
public class BtActSkillDamageShapeAroundRangeGEqual : BtActHasAiParam
{
  public SharedFloat Range = 10.0f;

  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // AI、人間の判別無しで攻撃スキルを指定
    // 周囲攻撃なので、輪っかの図形の距離で求める
    int enableIndex = this._battlePlayer.GetUsableCardSlotNoRandom(30, this.Range.Value, true, new int[] { 10, 11 });
    if (!AcGameDefine.IsRangeSlotNo(enableIndex))
    {
      return TaskStatus.Failure;
    }

    this._heroControl.SkillAttack(enableIndex, 0.0f);
    return TaskStatus.Success;
  }
}
