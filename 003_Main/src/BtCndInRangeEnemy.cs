/*
 * Succeeds when a living player of the group opposite the GroupId shared variable is within Range
 * of the hero, measured over the NavMesh. The helper fills the reused player list around the
 * hero's position, and the loop returns at the first player of that opposing group.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 周囲XXmに相手
/// </summary>
[TaskDescription("XXm以内に相手がいる場合。(NavMesh変更済み)")]
[TaskCategory("Cps/Enemy")]
[TaskName("周囲XXmに相手?")]
public class BtCndInRangeEnemy : BtCndHasAiParamLink
{
    #region Field

    /// <summary>
    /// グループID
    /// </summary>
    public SharedInt GroupId;

    /// <summary>
    /// 範囲
    /// </summary>
    public SharedFloat Range;

    List<AcBattlePlayer> players;
    UnityEngine.AI.NavMeshPath path;

    #endregion Field

    #region Method

    public override void OnAwake()
    {
        players = new List<AcBattlePlayer>();
        path = new UnityEngine.AI.NavMeshPath();
    }

    public override TaskStatus OnUpdate()
    {
        // 値が無効?
        if (!_isValid()) return TaskStatus.Failure;

        // 指定エリア内全プレイヤー取得
        AcAIUtility.GetAlivePlayersInRangeNavMesh(_hero.trans.position, Range.Value, path, players);

        // The opposing group comes from GroupId.Value rather than _groupId, so the result follows
        // the value the tree assigns to GroupId; an empty list falls through to Failure.
        for (int i = 0; i < players.Count; ++i)
        {
            AcBattlePlayer player = players[i];
            // 相手グループプレイヤー?
            if (player.GroupId == (int)AcBattleUtility.GetGroupIdInverse((EGroupId)GroupId.Value))
            {
                return TaskStatus.Success;
            }
        }

        return TaskStatus.Failure;
    }

    #endregion Method
}
