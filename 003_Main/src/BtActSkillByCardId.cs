/*
 * Behaviour-tree action that fires the skill of the card whose Id equals CardId, provided that
 * card is not cooling down. It fails when no slot holds such a ready card.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("「○○○○」のカードのスキルを使用する。カードを持っていないかクールダウンの場合はFalse。")]
[TaskName("カード(XX)スキル")]
public class BtActSkillByCardId : BtActHasAiParam
{
  public SharedInt CardId;

  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // Slots are scanned from 0 upward, so when the same card sits in several ready slots, the
    // lowest slot is used. An empty deck goes straight to Failure.
    for (int slotNo = 0; slotNo < this._battlePlayer.CardDeckLink.CardRealList.Length; ++slotNo)
    {
      AcCardReal card = this._battlePlayer.CardDeckLink.CardRealList[slotNo];
      if (card.Id == CardId.Value && card.BattleCardSystem.IsCoolDown() == false)
      {
        this._heroControl.SkillAttack(slotNo, 0.0f);
        return TaskStatus.Success;
      }
    }

    return TaskStatus.Failure;
  }
}
