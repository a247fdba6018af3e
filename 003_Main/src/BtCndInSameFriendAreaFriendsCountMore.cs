/*
 * Succeeds when the hero stands in a land owned by its own group, and that land holds at least
 * Count living players of that group, with the hero counted too.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 同じ味方エリア内にX人以上の味方がいる場合。自分も含む。
/// </summary>
[TaskDescription("同じ味方エリア内にX人以上の味方がいる場合。自分も含む。")]
[TaskCategory("Cps/Friend")]
[TaskName("同じ味方エリア内X人以上味方？")]
public class BtCndInSameFriendAreaFriendsCountMore : BtCndHasAiParamLink
{
	public SharedInt Count;

	public override TaskStatus OnUpdate()
	{
		if (!_isValid())
		{
			return TaskStatus.Failure;
		}

		AcStageLand landPoint = null;
		var landPointList = AcBattleController.GetAllLandPoint();
		// Only the first land that matches is used, and the task fails if the hero is in none of
		// them.
		for (int i = 0; i < landPointList.Count; i++)
		{
			var stageLand = landPointList[i];
			if (stageLand.GroupId == (int)_groupId && stageLand.IsIn(_hero))
			{
				landPoint = stageLand;
				break;
			}
		}
		if (landPoint == null)
		{
			return TaskStatus.Failure;
		}

		int count = 0;
		for (int i = 0; i < AcBattlePlayerManager.BattlePlayerList.Count; i++)
		{
			AcBattlePlayer other = AcBattlePlayerManager.BattlePlayerList[i];
			// Players with Hp of zero or below, and players of other groups, never add to the
			// count.
			if (other.HeroLink.Hp <= 0 || other.GroupId != (int)_groupId)
			{
				continue;
			}
			if (landPoint.IsIn(other.HeroLink))
			{
				count++;
			}
		}

		// Example: with Count 3, the hero plus two allies inside the land gives 3 >= 3, which is
		// Success.
		if (count >= Count.Value)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
