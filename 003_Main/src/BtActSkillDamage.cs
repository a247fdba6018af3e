/*
 * Behaviour-tree action that picks a random usable card slot restricted by {10, 11}, with no range
 * limit, and fires its skill. It fails when IsRangeSlotNo rejects the slot.
 */
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("攻撃スキルを使用する")]
[TaskName("スキル(攻撃)")]
public class BtActSkillDamage : BtActHasAiParam
{
  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // AI、人間の判別無しで攻撃スキルを指定
    int enableIndex = this._battlePlayer.GetUsableCardSlotNoRandom(0, float.MaxValue, false, new int[] { 10, 11 });
    if (!AcGameDefine.IsRangeSlotNo(enableIndex))
    {
      return TaskStatus.Failure;
    }

    this._heroControl.SkillAttack(enableIndex, 0.0f);
    return TaskStatus.Success;
  }
}
