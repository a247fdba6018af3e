/*
 * Behavior Designer condition tasks that test the AI hero's current target as a stage land: which
 * numbered base it is for the agent's group, which group owns it, or whether it is capturing or
 * guarding. Each OnUpdate first runs the inherited _isValid guard, then resolves the target
 * through AcBattleUtility.CheckTarget with TARGET_TYPE.LAND, and maps the outcome to Success or
 * Failure. Nothing is stored between ticks. Failure covers both a false test and a missing or
 * non-land target, so a tree cannot tell those apart from the status alone.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

#pragma warning disable 0649
#pragma warning disable 0108

/// <summary>
/// ターゲットが拠点①の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が拠点1?")]
[TaskDescription("ターゲットが拠点①の場合")]
public class BtCndTargettingBase1st : BtCndHasAiParamLink {

	/// <summary>
	/// Takes the target from the inherited _targetObj, while the state and ownership tasks below
	/// read BattleAiParamLink's hero control link instead.
	/// </summary>
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (_targetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		// A target that is absent or is not a land fails before any id is compared.
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		// Base ids are mirrored between groups: for base N, Blue expects id 10+N and Red expects
		// 16-N, so base 1 is 11 for Blue and 15 for Red.
		if (_groupId == EGroupId.Blue && targetObj.Id == 11) {
			return TaskStatus.Success;
		}
		if (_groupId == EGroupId.Red && targetObj.Id == 15) {
			return TaskStatus.Success;
		}
		// Any group other than Blue or Red always reaches this Failure.
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが拠点②の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が拠点2?")]
[TaskDescription("ターゲットが拠点②の場合")]
public class BtCndTargettingBase2nd : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (_targetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		// Following the mirror rule, base 2 is id 12 for Blue and id 14 for Red.
		if (_groupId == EGroupId.Blue && targetObj.Id == 12) {
			return TaskStatus.Success;
		}
		if (_groupId == EGroupId.Red && targetObj.Id == 14) {
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが拠点③の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が拠点3?")]
[TaskDescription("ターゲットが拠点③の場合")]
public class BtCndTargettingBase3rd : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (_targetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		// Base 3 is id 13 for both Blue and Red, so this task does not depend on which of the two
		// groups the agent is in.
		if (_groupId == EGroupId.Blue && targetObj.Id == 13) {
			return TaskStatus.Success;
		}
		if (_groupId == EGroupId.Red && targetObj.Id == 13) {
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが拠点④の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が拠点4?")]
[TaskDescription("ターゲットが拠点④の場合")]
public class BtCndTargettingBase4th : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (_targetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		// Base 4 is id 14 for Blue and id 12 for Red.
		if (_groupId == EGroupId.Blue && targetObj.Id == 14) {
			return TaskStatus.Success;
		}
		if (_groupId == EGroupId.Red && targetObj.Id == 12) {
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが拠点⑤の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が拠点5?")]
[TaskDescription("ターゲットが拠点⑤の場合")]
public class BtCndTargettingBase5th : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (_targetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		// Base 5 is id 15 for Blue and id 11 for Red, the reverse of base 1.
		if (_groupId == EGroupId.Blue && targetObj.Id == 15) {
			return TaskStatus.Success;
		}
		if (_groupId == EGroupId.Red && targetObj.Id == 11) {
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲット(拠点)が破壊中の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が破壊中?")]
[TaskDescription("ターゲット(拠点)が破壊中の場合")]
public class BtCndTargettingBaseCapturing : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		// A land-type target that is not an AcStageLand fails here instead of throwing on the
		// property read.
		AcStageLand stageLand = targetObj as AcStageLand;
		if (stageLand == null) {
			return TaskStatus.Failure;
		}
		return stageLand.IsCapturingLand ? TaskStatus.Success : TaskStatus.Failure;
	}
}

/// <summary>
/// ターゲットが相手拠点の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が相手拠点?")]
[TaskDescription("ターゲットが相手拠点の場合")]
public class BtCndTargettingBaseEnemy : BtCndHasAiParamLink {
	/// <summary>
	/// Group supplied by the tree and cast straight to EGroupId; no range check is done on the int.
	/// </summary>
	public SharedInt GroupId;

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		//ターゲットが自分の拠点でないかのチェック
		AcBattleObject battleObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, (EGroupId)GroupId.Value, true);
		// Differs from BtCndTargettingBaseFriend only by the trailing true passed to CheckTarget
		// with the same GroupId.
		return battleObj != null ? TaskStatus.Success : TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが空白拠点の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が空白拠点?")]
[TaskDescription("ターゲットが空白拠点の場合")]
public class BtCndTargettingBaseFree : BtCndHasAiParamLink {

	/// <summary>
	/// Uses the fixed EGroupId.Free instead of a shared group input, so it needs no GroupId
	/// variable.
	/// </summary>
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		//ターゲットが自分の拠点でないかのチェック
		AcBattleObject battleObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, EGroupId.Free);
		return battleObj != null ? TaskStatus.Success : TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲットが味方拠点の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が味方拠点?")]
[TaskDescription("ターゲットが味方拠点の場合")]
public class BtCndTargettingBaseFriend : BtCndHasAiParamLink {
	/// <summary>
	/// Group supplied by the tree, cast to EGroupId without validation.
	/// </summary>
	public SharedInt GroupId;

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}
		//ターゲットが自分の拠点でないかのチェック
		AcBattleObject battleObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, (EGroupId)GroupId.Value);
		return battleObj != null ? TaskStatus.Success : TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲット(拠点)が起動中の場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が起動中拠点?")]
[TaskDescription("ターゲット(拠点)が起動中の場合")]
public class BtCndTargettingBaseGuarding : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		AcStageLand stageLand = targetObj as AcStageLand;
		if (stageLand == null) {
			return TaskStatus.Failure;
		}
		// Reads IsGuardingArea, whereas the capturing tasks read IsCapturingLand.
		return stageLand.IsGuardingArea ? TaskStatus.Success : TaskStatus.Failure;
	}
}


/// <summary>
/// ターゲット(拠点)が破壊中ではない場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が破壊中ではない?")]
[TaskDescription("ターゲット(拠点)が破壊中ではない場合")]
public class BtCndTargettingBaseNotCapturing : BtCndHasAiParamLink {

	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		AcStageLand stageLand = targetObj as AcStageLand;
		if (stageLand == null) {
			return TaskStatus.Failure;
		}
		// This is not the exact negation of BtCndTargettingBaseCapturing: a null or
		// non-AcStageLand target fails in both tasks.
		return stageLand.IsCapturingLand ? TaskStatus.Failure : TaskStatus.Success;
	}
}


/// <summary>
/// ターゲット(拠点)が起動中ではない場合。
/// </summary>
[TaskCategory("Cps/TargetBase")]
[TaskName("対象が起動中ではない?")]
[TaskDescription("ターゲット(拠点)が起動中ではない場合")]
public class BtCndTargettingBaseNotGuarding : BtCndHasAiParamLink {
	public override TaskStatus OnUpdate () {
		if (!_isValid()) {
			return TaskStatus.Failure;
		}

		//ターゲットの取得
		AcBattleObject targetObj = AcBattleUtility.CheckTarget (BattleAiParamLink.Value.BattleHeroControlLink.TargetObj, battle.TARGET_TYPE.LAND, EGroupId.None);
		if (targetObj == null) {
			return TaskStatus.Failure;
		}
		AcStageLand stageLand = targetObj as AcStageLand;
		if (stageLand == null) {
			return TaskStatus.Failure;
		}
		// As with the not-capturing task, a missing or non-AcStageLand target fails here as well
		// as in BtCndTargettingBaseGuarding.
		return stageLand.IsGuardingArea ? TaskStatus.Failure : TaskStatus.Success;
	}
}
