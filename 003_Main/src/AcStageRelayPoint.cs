/// <summary>
/// Registers this battle object as a relay-point target under its Id and GroupId on awake.
/// </summary>
public class AcStageRelayPoint : AcBattleObject
{
	#region mono
	protected override void onAwake()
	{
		base.onAwake();

		SetObjectInfo(
			battle.TARGET_TYPE.RELAYPOINT,
			Id,
			GroupId,
			0);
	}
	#endregion mono
}
