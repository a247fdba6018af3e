/*
 * Behaviour-tree action that collects every ready card whose skill_state matches one of the
 * enabled Use flags, then fires one of them chosen at random. The flag-to-state pairs are:
 * UseFrontAttack 10, UseFrontAreaAttack 20, UseAreaAttack 30, UseLongAttack 40, UseSupport 70,
 * UseGuard 80 and UseSetup 90. The task fails when no card qualifies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("指定したステイトのスキルからランダムにカードスキルを発動する。")]
[TaskName("カードスキル(ステイト)")]
public class BtActSkillBySkillState : BtActHasAiParam
{
  public SharedBool UseFrontAttack;
  public SharedBool UseFrontAreaAttack;
  public SharedBool UseLongAttack;
  public SharedBool UseAreaAttack;
  public SharedBool UseGuard;
  public SharedBool UseSupport;
  public SharedBool UseSetup;

  /// <summary>
  /// Reused across updates, so it is cleared at the start of each one to drop the previous frame's
  /// candidates.
  /// </summary>
  private List<int> cardIndicies = new List<int>();

  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    this.cardIndicies.Clear();
    // AcCardDeckのインデックスは0始まり
    for (int slotNo = 0; slotNo < this._battlePlayer.CardDeckLink.CardRealList.Length; ++slotNo)
    {
      AcCardReal card = this._battlePlayer.CardDeckLink.CardRealList[slotNo];
      // Cards on cooldown are skipped before any flag is checked.
      if (card.BattleCardSystem.IsCoolDown())
      {
        continue;
      }

      // Each card has a single skill_state, so at most one branch matches and a slot is never
      // added twice.
      if (UseFrontAttack.Value && card.MdCardSkillRecordLink.skill_state == 10)
      {
        cardIndicies.Add(slotNo);
      }
      else if (UseFrontAreaAttack.Value && card.MdCardSkillRecordLink.skill_state == 20)
      {
        cardIndicies.Add(slotNo);
      }
      else if (UseAreaAttack.Value && card.MdCardSkillRecordLink.skill_state == 30)
      {
        cardIndicies.Add(slotNo);
      }
      else if (UseLongAttack.Value && card.MdCardSkillRecordLink.skill_state == 40)
      {
        cardIndicies.Add(slotNo);
      }
      else if (UseSupport.Value && card.MdCardSkillRecordLink.skill_state == 70)
      {
        cardIndicies.Add(slotNo);
      }
      else if (UseGuard.Value && card.MdCardSkillRecordLink.skill_state == 80)
      {
        cardIndicies.Add(slotNo);
      }
      else if (UseSetup.Value && card.MdCardSkillRecordLink.skill_state == 90)
      {
        cardIndicies.Add(slotNo);
      }
    }

    if (cardIndicies.Count > 0)
    {
      // Random.Range with int arguments excludes the upper bound: with 3 candidates it yields 0, 1
      // or 2, each equally likely.
      this._heroControl.SkillAttack(cardIndicies[UnityEngine.Random.Range(0, cardIndicies.Count)], 0.0f);
      return TaskStatus.Success;
    }

    // Reached when every card is cooling down or every Use flag is off.
    return TaskStatus.Failure;
  }
}
