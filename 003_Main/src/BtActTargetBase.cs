/*
 * Behaviour-tree action that sets the target to the base chosen by BaseIndex. It converts the
 * index, per the hero's group, to a stage land id and then to a land point. It fails when the
 * index is unset, maps to NONE, or has no land point.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps/TargetBase")]
[TaskDescription("拠点XXをターゲットする。")]
[TaskName("拠点(XX)")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetSomething.png")]
public class BtActTargetBase : BtActHasAiParam
{
  public SharedInt BaseIndex;

  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    // IsNone is checked first, so an unset shared variable fails before BaseIndex.Value is read.
    if (BaseIndex.IsNone)
    {
      return TaskStatus.Failure;
    }

    // NOTE: 汎用的に行きたいが条件は煩雑になるので、ガチャ表示に特化するので陣営別で判断する
    EStageLandId landId = AcAIUtility.BaseNoToLandId(this._groupId, BaseIndex.Value);
    if (landId == EStageLandId.NONE)
    {
      return TaskStatus.Failure;
    }

    // The land id enum value is cast to int as the lookup key.
    AcStageLand landPoint = AcBattleController.GetLandPoint((int)landId);
    if (landPoint == null)
    {
      return TaskStatus.Failure;
    }

    this._setTarget(landPoint);
    return TaskStatus.Success;
  }
}
