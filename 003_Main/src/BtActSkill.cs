/*
 * Behaviour-tree action that asks the battle player for a random usable card slot and fires that
 * slot's skill. It fails when IsRangeSlotNo rejects the returned index.
 */
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("スキルを使用する")]
[TaskName("スキル(ランダム)")]
public class BtActSkill : BtActHasAiParam
{
  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // AI、人間の判別無し
    int enableIndex = this._battlePlayer.GetUsableCardSlotNoRandom(0, float.MaxValue, false);
    if (!AcGameDefine.IsRangeSlotNo(enableIndex))
    {
      return TaskStatus.Failure;
    }

    this._heroControl.SkillAttack(enableIndex, 0.0f);
    return TaskStatus.Success;
  }
}
