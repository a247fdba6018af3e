/*
 * Behaviour-tree action that targets a fixed land point chosen by the hero's group: SUPPORT_SP_BL
 * for Blue and SUPPORT_SP_RD for Red. It fails when the lookup yields no land point.
 */
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps/TargetBase")]
[TaskDescription("拠点①をターゲットする")]
[TaskName("拠点1")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/{SkinColor}_TargetBase_1st.png")]
public class BtActTargetBase1st : BtActHasAiParam
{
  public override TaskStatus OnUpdate()
  {
    if (!this._isValid())
    {
      return TaskStatus.Failure;
    }

    AcStageLand landPoint = null;
    if(_groupId == EGroupId.Blue)
    {
      landPoint = AcBattleController.GetLandPoint((int)EStageLandId.SUPPORT_SP_BL);
    }
    else if(_groupId == EGroupId.Red){
      landPoint = AcBattleController.GetLandPoint((int)EStageLandId.SUPPORT_SP_RD);
    }
    // Any group other than Blue or Red leaves landPoint null and fails here.
    if (landPoint == null)
    {
      return TaskStatus.Failure;
    }

    this._setTarget(landPoint);
    return TaskStatus.Success;
  }
}
