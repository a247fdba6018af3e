/*
 * Behaviour-tree action that picks a random usable card slot restricted by the list {50, 60, 70}
 * and fires its skill. It fails when IsRangeSlotNo rejects the returned slot.
 */
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("バフスキルを使用する")]
[TaskName("スキル(バフ)")]
public class BtActSkillBuff : BtActHasAiParam
{
  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // AI、人間の判別無しで自身へのバフなのでCnd（攻撃以外）のみを指定
    int enableIndex = this._battlePlayer.GetUsableCardSlotNoRandom(0, float.MaxValue, false, new int[] { 50, 60, 70 });
    if (!AcGameDefine.IsRangeSlotNo(enableIndex))
    {
      return TaskStatus.Failure;
    }

    // Reached only with a slot number accepted by IsRangeSlotNo.
    this._heroControl.SkillAttack(enableIndex, 0.0f);
    return TaskStatus.Success;
  }
}
