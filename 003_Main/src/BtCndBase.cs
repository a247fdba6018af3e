/*
 * Three behavior-tree conditions that classify one base of the stage, chosen by BaseNo, by
 * comparing its land's GroupId with the AI's group. Each converts BaseNo to a stage land id
 * through BaseNoToLandId for the AI's group and looks the land up on the battle controller. An
 * unset BaseNo, a Null land id or a missing land makes the task fail before any comparison.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Unity.Linq;

/// <summary>
/// 拠点が相手拠点かの判定
/// </summary>
[TaskName("拠点XXが相手拠点の場合")]
[TaskDescription("指定した拠点が相手拠点の場合True、それ以外(null,範囲外も含めて)はFalseになる。")]
[TaskCategory("Cps/Base")]
public class BtCndBaseIsEnemy : BtCndHasAiParamLink
{
	public SharedInt BaseNo;
	
	public BtCndBaseIsEnemy()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		if(BaseNo.IsNone)
		{
			return TaskStatus.Failure;
		}
		// The mapping takes the AI's group as well as the number, and a Null result makes the task
		// fail.
		EStageLandId landId = AcAIUtility.BaseNoToLandId(_groupId, BaseNo.Value);
		if(landId == EStageLandId.E_STAGE_LAND_ID_Null)
		{
			return TaskStatus.Failure;
		}
		AcStageLand land = AcBattleController.GetLandPoint((int)landId);
		if(land == null)
		{
			return TaskStatus.Failure;
		}
		// Enemy ownership is checked with fixed values: a Blue AI needs land.GroupId 2 and a Red
		// AI needs 1; any other AI group fails.
		if((_groupId == EGroupId.Blue && land.GroupId == 2)
		   || (_groupId == EGroupId.Red && land.GroupId == 1))
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}

/// <summary>
/// 拠点が空き拠点かの判定
/// </summary>
[TaskName("拠点XXが空白拠点の場合")]
[TaskDescription("指定した拠点が空白拠点の場合True、それ以外(null,範囲外も含めて)はFalseになる。")]
[TaskCategory("Cps/Base")]
public class BtCndBaseIsFree : BtCndHasAiParamLink
{
	public SharedInt BaseNo;

	public BtCndBaseIsFree()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		if(BaseNo.IsNone)
		{
			return TaskStatus.Failure;
		}
		EStageLandId landId = AcAIUtility.BaseNoToLandId(_groupId, BaseNo.Value);
		if(landId == EStageLandId.E_STAGE_LAND_ID_Null)
		{
			return TaskStatus.Failure;
		}
		AcStageLand land = AcBattleController.GetLandPoint((int)landId);
		if(land == null)
		{
			return TaskStatus.Failure;
		}
		// Only a land whose GroupId is 11 counts as free.
		if(land.GroupId == 11)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}

/// <summary>
/// 拠点が味方拠点かの判定
/// </summary>
[TaskName("拠点XXが味方拠点の場合")]
[TaskDescription("指定した拠点が味方拠点の場合True、それ以外(null,範囲外も含めて)はFalseになる。")]
[TaskCategory("Cps/Base")]
public class BtCndBaseIsFriend : BtCndHasAiParamLink
{
	public SharedInt BaseNo;

	public BtCndBaseIsFriend()
	{
	}

	public override TaskStatus OnUpdate()
	{
		if(!_isValid())
		{
			return TaskStatus.Failure;
		}
		if(BaseNo.IsNone)
		{
			return TaskStatus.Failure;
		}
		EStageLandId landId = AcAIUtility.BaseNoToLandId(_groupId, BaseNo.Value);
		if(landId == EStageLandId.E_STAGE_LAND_ID_Null)
		{
			return TaskStatus.Failure;
		}
		AcStageLand land = AcBattleController.GetLandPoint((int)landId);
		if(land == null)
		{
			return TaskStatus.Failure;
		}
		// The land is friendly when its GroupId equals the integer value of the AI's EGroupId.
		if((int)_groupId == land.GroupId)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
