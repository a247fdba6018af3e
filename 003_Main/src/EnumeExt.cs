/// <summary>Image paths for protocol values (battle rank emblems, time reward items).</summary>
public static class EnumeExt
{
	/// <summary>Rank emblem: Icon/ui_rank_ followed by the rank number in two digits (a path chosen here).</summary>
	public static string RankPath(this structure.BattleRank aRank)
	{
		return (string)(StringBufferTemporary.Sbt.i + "Icon/ui_rank_" + StringBufferTemporary.Sbt.ToStringBuilder((int)aRank, 2));
	}

	/// <summary>
	/// Time reward image: Icon/ui_time_reward_ followed by its type and attribute in two digits
	/// each (a path chosen here).
	/// </summary>
	public static string ImagePath(this structure.TimeReward aTimeReward)
	{
		return (string)(StringBufferTemporary.Sbt.i + "Icon/ui_time_reward_" + StringBufferTemporary.Sbt.ToStringBuilder((int)aTimeReward.type, 2) + "_" + StringBufferTemporary.Sbt.ToStringBuilder((int)aTimeReward.attr, 2));
	}
}
