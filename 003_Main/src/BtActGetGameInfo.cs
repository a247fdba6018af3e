/*
 * Behavior-tree action that copies match state into shared variables on each update: stage id,
 * time limit, elapsed timer, total bases, bases captured by each side, and kill counts. Kill
 * counts are oriented to the hero's side. The battle manager is found once on awake and reused
 * after that.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using BehaviorDesigner.Runtime;

[TaskCategory("Cps/Get")]
[TaskName("ゲーム情報")]
[TaskDescription("ゲームの情報を取得。")]
public class BtActGetGameInfo : BtActHasAiParam {
	public SharedInt StageId;
	public SharedFloat MaxGameTime;
	public SharedFloat CurrentGameTime;
	public SharedInt TotalBaseCount;
	public SharedInt FriendBaseCount;
	public SharedInt EnemyBaseCount;
	public SharedInt FriendKillCount;
	public SharedInt EnemyKillCount;
	AcBattleManagerBase battleManager;
	public override void OnAwake( )
	{
		// The scene search runs only once, and each update reads this cached manager.
		battleManager = Object.FindObjectOfType<AcBattleManagerBase>();
	}
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		
		StageId.Value = battleManager.GameRule.stageId;
		MaxGameTime.Value = battleManager.GameRule.time;
		CurrentGameTime.Value = AcBattleController.GameTimer;
		TotalBaseCount.Value = AcBattleController.GetAllLandPoint().Count;
		FriendBaseCount.Value = AcBattleController.GetCapturedLandNum((int)_groupId);
		EnemyBaseCount.Value = AcBattleController.GetCapturedLandNum((int)AcBattleUtility.GetGroupIdInverse(_groupId));
		// The manager reports kills relative to the local player's group. When the hero is in the
		// other group, the two counts are swapped so that Friend and Enemy stay relative to the
		// hero.
		if (AcBattleController.GetLocalPlayerGroupId() == (int)_groupId) {
			FriendKillCount.Value = battleManager.killCountMyTeam();
			EnemyKillCount.Value = battleManager.killCountOtherTeam();
			
		} else {
			FriendKillCount.Value = battleManager.killCountOtherTeam();
			EnemyKillCount.Value = battleManager.killCountMyTeam();
		}
		
		return TaskStatus.Success;
	}
}
