/*
 * Behaviour-tree wait that also searches for enemies. While WaitTime has not run out, it scans the
 * opposing group's alive players at most every searchInterval seconds. It picks the nearest one
 * inside Range, sets it as the target, raises IsTargetingEnemy and succeeds. If no enemy is found,
 * it keeps returning Running and succeeds without a target once totalElapsedTime reaches WaitTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
[TaskDescription("索敵しながらのWait。指定した時間が経つか、敵を発見したらTrue。")]
[TaskName("索敵 & Wait")]
public class BtActSearchingEnemyAndWait : BtActHasAiParam
{
  public SharedFloat Range;
  public SharedFloat WaitTime;
  public SharedBool IsTargetingEnemy;

  /// <summary>
  /// Reused buffer that GetAlivePlayersByGroupId fills on each search.
  /// </summary>
  private List<AcBattlePlayer> players;
  private float totalElapsedTime;
  private float elapsedTimeAfterLastSearch;
  // 判定して良い最低単位
  private float searchInterval = 0.1f;

  public override void OnAwake()
  {
    players = new List<AcBattlePlayer>();
  }

  public override void OnStart()
  {
    totalElapsedTime = 0.0f;
    // 最初に判定したい為、大きい値を代入
    elapsedTimeAfterLastSearch = float.MaxValue;
  }

  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // 目標が消えた為、新たなターゲットを探さないといけない
    // 判定は最低間隔の制限付き
    if (elapsedTimeAfterLastSearch >= searchInterval)
    {
      // 生存索敵対象は敵对陣営
      AcAIUtility.GetAlivePlayersByGroupId(AcBattleUtility.GetGroupIdInverse(this._groupId), players);
      AcBattlePlayer searchPlayer = null;

      float nearestDistance = float.MaxValue;

      for (int i = 0; i < players.Count; ++i)
      {
        AcBattlePlayer player = players[i];

        // 2乗で距離判定。
        float dist = (this._hero.trans.position - player.HeroLink.trans.position).sqrMagnitude;

        // 指定された距離に存在するか判定。指定外は対象どろんちゃん
        if (dist > (this.Range.Value * this.Range.Value))
        {
          continue;
        }

        // 最も近い敵対象を発見
        if (dist < nearestDistance)
        {
          nearestDistance = dist;
          searchPlayer = player;
        }
      }

      if (searchPlayer != null)
      {
        // ターゲットを見つけたので、方針変更
        this._setTarget(searchPlayer.HeroLink);
        this.IsTargetingEnemy.Value = true;
        return TaskStatus.Success;
      }
      else
      {
        // 次の対象を強制リセット
        this.elapsedTimeAfterLastSearch = 0.0f;
      }
    }

    // ターゲットが見つからない場合
    this.IsTargetingEnemy.Value = false;

    // 時間内は定期的に索敵を行い、WaitTimeを超えた場合はターゲット無しでSuccess
    if (this.totalElapsedTime < WaitTime.Value)
    {
      this.totalElapsedTime += Time.deltaTime;
      // リセット間で必要な間隔を蓄積
      this.elapsedTimeAfterLastSearch += Time.deltaTime;
      return TaskStatus.Running;
    }
    else
    {
      return TaskStatus.Success;
    }
  }
}
