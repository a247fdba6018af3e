/*
 * Behaviour-tree action that targets the nearest living opposing player who is attacking and whose
 * target is this hero. Distance is measured along the NavMesh, not in a straight line. Candidates
 * whose path cannot be measured are skipped. The task fails when no candidate remains.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps/Target")]
[TaskDescription("一番近くの自分を攻撃している相手をターゲットする。(NavMesh変更済み)")]
[TaskName("相手(自分を攻撃)")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetEnemy.png")]
public class BtActTargetAttackerNearest : BtActHasAiParam
{
  /// <summary>
  /// Created once in OnAwake and reused for every distance query.
  /// </summary>
  private UnityEngine.AI.NavMeshPath path;

  public override void OnAwake()
  {
    path = new UnityEngine.AI.NavMeshPath();
  }

  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    AcBattlePlayer targetPlayer = null;
    float minDist = float.MaxValue;
    for (int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; ++i)
    {
      AcBattlePlayer other = AcBattlePlayerManager.BattlePlayerList[i];
      // Only players in the opposing group are considered.
      if (other.GroupId != (int)AcBattleUtility.GetGroupIdInverse(this._groupId))
      {
        continue;
      }

      if (!other.IsAnyAttacking())
      {
        continue;
      }

      if (other.GetTargetBattleObjectId() != this._hero.Id)
      {
        continue;
      }

      if (other.HeroLink.Hp <= 0)
      {
        continue;
      }

      float dist;

      // A candidate whose NavMesh distance cannot be obtained is skipped rather than ending the
      // whole search.
      if (!AcAIUtility.TryGetDistanceByNavMesh(this._hero.trans.position, other.HeroLink.trans.position, path, out dist, true))
      {
        // 中止は危険
        continue;
      }

      // Using >= keeps the earlier player in list order when two distances are equal.
      if (dist >= minDist)
      {
        continue;
      }

      targetPlayer = other;
      minDist = dist;
    }

    if (targetPlayer != null)
    {
      this._setTarget(targetPlayer.HeroLink);
      return TaskStatus.Success;
    }
    else
    {
      return TaskStatus.Failure;
    }
  }
}
