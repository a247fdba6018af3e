/*
 * Base condition for AI tasks that hold a shared link to battle AI parameters. Subclasses call
 * _isValid first and only then use the accessor properties, which dereference the link without
 * null checks.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
public class BtCndHasAiParamLink : Conditional
{
	public SharedBtVarBattleAiParam BattleAiParamLink;
	
	protected bool _isValid()
	{
		return BattleAiParamLink != null && BattleAiParamLink.IsValid();
	}

	public override void OnReset()
	{
		// After a reset the link is null, so _isValid returns false until the tree assigns a new
		// one.
		BattleAiParamLink = null;
	}

	protected AcBattleHeroControl _heroControl{ get { return BattleAiParamLink.BattleHeroControl(); } }
	protected AcBattleHero _hero{ get { return BattleAiParamLink.BattleHero(); } }
	protected AcBattlePlayer _battlePlayer{ get { return _heroControl.BattlePlayer; } }
	protected EGroupId _groupId{ get { return BattleAiParamLink.GroupId(); } }
	protected AcBattleObject _targetObj{ get { return BattleAiParamLink.TargetObj(); } }
	protected bool _isOwner{ get { return BattleAiParamLink.IsOwner(); } }

	protected bool _isInStageLand(AcBattleObject aObj, EStageLandId aStageLandId)
	{
		if(aObj == null)
		{
			return false;
		}
		
		AcStageLand land = AcBattleController.GetLandPoint((int)aStageLandId);
		if(land == null)
		{
			return false;
		}
		// A null object or an unknown land id gives false rather than throwing.
		return land.IsIn(aObj);
	}

	protected bool _isInStageLandRangeHero(EStageLandId aStageLandId, float aRange, bool aIsGroupIdReverse)
	{
		AcStageLand land = AcBattleController.GetLandPoint((int)aStageLandId);
		if(land == null)
		{
			return false;
		}
		
		// Checks heroes near the land's position, passing the AI's group and the reverse flag
		// through to IsInRangeHero.
		return AcBattleUtility.IsInRangeHero(land.trans.position, aRange, _groupId, aIsGroupIdReverse);
	}
}
