/*
 * Behavior Designer condition tasks that look at what another player's hero is targeting. Each
 * task resolves a battle player, requires that player's hero controller to be linked, and then
 * tests the controller's target against the AI's group, the AI's own hero, or a land point group.
 * Each check ends in Success or Failure within one update. A missing link anywhere along the chain
 * gives Failure.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

//ターゲットのターゲットが敵？
[TaskName("対象の対象が相手?")]
[TaskDescription("ターゲットのターゲットが相手の場合。")]
[TaskCategory("Cps/TargetCharactor")]
public class BtCndTargettingTargetEnemy : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		// Every later step returns Failure on a missing link, so Success needs the whole chain to
		// resolve.
		if(_isValid() == false) return TaskStatus.Failure;

		//相手プレイヤー対象を取得
		if(_targetObj == null){
			return TaskStatus.Failure;
		}
		// The target's Id is used as a user id. A target with no matching battle player ends here.
		var bp = AcBattlePlayerManager.GetBattlePlayerByUserId(_targetObj.Id);
		if(bp == null){
			return TaskStatus.Failure;
		}

		//操作中かどうか
		if((bp.IsHeroControllerLinked() == false) || (bp.HeroControlLink.TargetObj == null))
		{
			return TaskStatus.Failure;
		}

		//そのターゲティング対象プレイヤー
		var bp2 = AcBattlePlayerManager.GetBattlePlayerByUserId(bp.HeroControlLink.TargetObj.Id);
		if(bp2 == null){
			return TaskStatus.Failure;
		}

		//ターゲティング対象が相手のグループ?
		if(bp2.GroupId == (int)AcBattleUtility.GetGroupIdInverse(_groupId)){
			return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}
}

//ターゲットのターゲットが味方？
[TaskName("対象の対象が味方?")]
[TaskDescription("ターゲットのターゲットが味方の場合。")]
[TaskCategory("Cps/TargetCharactor")]
public class BtCndTargettingTargetFriend : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(_isValid() == false) return TaskStatus.Failure;

		//ターゲットのプレイヤーを取得
		if(_targetObj == null){
			return TaskStatus.Failure;
		}
		var bp = AcBattlePlayerManager.GetBattlePlayerByUserId(_targetObj.Id);
		if(bp == null){
			return TaskStatus.Failure;
		}

		//操作中かどうか
		if((bp.IsHeroControllerLinked() == false) || (bp.HeroControlLink.TargetObj == null))
		{
			return TaskStatus.Failure;
		}

		//そのターゲティング対象プレイヤー
		var bp2 = AcBattlePlayerManager.GetBattlePlayerByUserId(bp.HeroControlLink.TargetObj.Id);
		if(bp2 == null){
			return TaskStatus.Failure;
		}

		//ターゲティング対象が自分と同じグループ?
		if(bp2.GroupId == (int)_groupId){
			return TaskStatus.Success;
		}

		return TaskStatus.Failure;
	}
}

//ターゲットのターゲットが自分？
[TaskName("対象の対象が自分?")]
[TaskDescription("ターゲットのターゲットが自分の場合")]
[TaskCategory("Cps/TargetCharactor")]
public class BtCndTargettingTargetMe : BtCndHasAiParamLink
{
	public SharedInt GroupId;

	public override TaskStatus OnUpdate()
	{
		if(_isValid() == false) return TaskStatus.Failure;

		//相手プレイヤー対象を取得
		var battleObj = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER);
		if(battleObj == null){
			return TaskStatus.Failure;
		}
		var bp = AcBattlePlayerManager.GetBattlePlayerByUserId(battleObj.Id);
		if(bp == null){
			return TaskStatus.Failure;
		}

		//操作中かどうか
		if(bp.IsHeroControllerLinked() == false)
		{
			return TaskStatus.Failure;
		}

		//ターゲティング対象が自分と異なる
		if(bp.HeroControlLink.TargetObj != BattleAiParamLink.Value.BattleHeroControlLink.Hero){
			return TaskStatus.Failure;
		}else{
			return TaskStatus.Success;
		}
	}
}
//ターゲットのターゲットが自分じゃない？
[TaskName("対象の対象が自分以外?")]
[TaskDescription("ターゲットのターゲットが自分以外の場合")]
[TaskCategory("Cps/TargetCharactor")]
public class BtCndTargettingTargetNotMe : BtCndHasAiParamLink
{
	public SharedInt GroupId;

	public override TaskStatus OnUpdate()
	{
		if(_isValid() == false) return TaskStatus.Failure;

		//相手プレイヤー対象を取得
		var battleObj = AcBattleUtility.CheckTarget(BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.PLAYER);
		if(battleObj == null){
			return TaskStatus.Failure;
		}
		var bp = AcBattlePlayerManager.GetBattlePlayerByUserId(battleObj.Id);
		if(bp == null){
			return TaskStatus.Failure;
		}

		//操作中かどうか
		if(bp.IsHeroControllerLinked() == false)
		{
			return TaskStatus.Failure;
		}

		//ターゲティング対象が自分と異なる
		if(bp.HeroControlLink.TargetObj != BattleAiParamLink.Value.BattleHeroControlLink.Hero){
			return TaskStatus.Success;
		}else{
			return TaskStatus.Failure;
		}
	}
}
//ターゲットのターゲットが空白拠点？
[TaskName("対象の対象が空白拠点?")]
[TaskDescription("ターゲットのターゲットが空白拠点の場合")]
[TaskCategory("Cps/TargetCharactor")]
public class BtCndTargettingTargetBaseFree : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(_isValid() == false) return TaskStatus.Failure;

		//相手プレイヤー対象を取得
		var battleObj = AcBattleUtility.CheckTarget(_targetObj, battle.TARGET_TYPE.PLAYER);
		if(battleObj == null){
			return TaskStatus.Failure;
		}
		var bp = AcBattlePlayerManager.GetBattlePlayerByUserId(battleObj.Id);
		if(bp == null){
			return TaskStatus.Failure;
		}

		//操作中かどうか
		if(bp.IsHeroControllerLinked() == false)
		{
			return TaskStatus.Failure;
		}

		//操作中コントローラのターゲット(拠点)が空白拠点?
		var targetObj = AcBattleUtility.CheckTarget(bp.HeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, EGroupId.Free);
		if(targetObj != null)
		{//プレイヤーターゲットが空白拠点
			return TaskStatus.Success;
		}else{
			return TaskStatus.Failure;
		}
	}
}
//ターゲットのターゲットが味方拠点？
[TaskName("対象の対象が味方拠点?")]
[TaskDescription("ターゲットのターゲットが味方拠点の場合")]
[TaskCategory("Cps/TargetCharactor")]
public class BtCndTargettingTargetBaseFriend : BtCndHasAiParamLink
{
	public override TaskStatus OnUpdate()
	{
		if(_isValid() == false) return TaskStatus.Failure;

		//相手プレイヤー対象を取得
		var battleObj = AcBattleUtility.CheckTarget(_targetObj, battle.TARGET_TYPE.PLAYER);
		if(battleObj == null){
			return TaskStatus.Failure;
		}
		var bp = AcBattlePlayerManager.GetBattlePlayerByUserId(battleObj.Id);
		if(bp == null){
			return TaskStatus.Failure;
		}

		//操作中かどうか
		if(bp.IsHeroControllerLinked() == false)
		{
			return TaskStatus.Failure;
		}

		//操作中コントローラのターゲット(拠点)が味方拠点?
		var targetObj = AcBattleUtility.CheckTarget(bp.HeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, _groupId);
		if(targetObj != null)
		{//プレイヤーターゲットが味方拠点
			return TaskStatus.Success;
		}else{
			return TaskStatus.Failure;
		}
	}
}
