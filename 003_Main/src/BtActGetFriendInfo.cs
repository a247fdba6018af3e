/*
 * Behavior-tree action that selects a player in the hero's own group by a one-based team number.
 * It writes that player's current HP, max HP and NavMesh distance from the hero into shared
 * variables.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps/Get")]
[TaskName("味方XXの情報")]
[TaskDescription("味方XXの情報を取得。(NavMesh変更済み)")]
public class BtActGetFriendInfo : BtActHasAiParam {
	public SharedInt NoToGet;
	public SharedFloat CurrentHP;
	public SharedFloat MaxHP;
	public SharedFloat Distance;
	UnityEngine.AI.NavMeshPath path;
	public override void OnAwake( )
	{
		path = new UnityEngine.AI.NavMeshPath();
	}
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		// NoToGet is one-based, so 2 selects index 1 of the hero's own group.
		AcBattlePlayer player = AcAIUtility.GetPlayerByIndexInTeam(NoToGet.Value - 1, _groupId);
		if (player != null) {
			CurrentHP.Value = player.HeroLink.Hp;
			MaxHP.Value = player.HeroLink.MaxHp;
			float distance;
			if (AcAIUtility.TryGetDistanceByNavMesh(_hero.trans.position, player.HeroLink.trans.position, path, out distance, true)) {
				Distance.Value = distance;
			} else {
				Distance.Value = 0;
			}
			return TaskStatus.Success;
		} else {
			// With no player at that number, all three outputs are zeroed and the task fails, so
			// the shared variables never keep values from an earlier player.
			CurrentHP.Value = 0;
			MaxHP.Value = 0;
			Distance.Value = 0;
			return TaskStatus.Failure;
		}
	}
}
