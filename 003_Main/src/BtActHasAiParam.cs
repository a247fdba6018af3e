/*
 * Base action for the tasks that reach the hero through a shared battle AI parameter. Its
 * properties expose hero, controller, group, target and ownership, re-reading the parameter on
 * every access, and helpers set a target or equip a card. Subclasses call _isValid first in
 * OnUpdate, because every property dereferences the parameter.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Cps")]
public class BtActHasAiParam : Action {
	public SharedBtVarBattleAiParam BattleAiParamLink;
	
	protected bool _isValid()
	{
		return (BattleAiParamLink != null) && (BattleAiParamLink.IsValid());
	}

	public override void OnReset()
	{
		BattleAiParamLink = null;
	}
	
	protected AcBattleHeroControl _heroControl
	{
		get { return BattleAiParamLink.BattleHeroControl(); }
	}
	protected AcBattleHero _hero
	{
		get { return BattleAiParamLink.BattleHero(); }
	}
	protected AcBattlePlayer _battlePlayer
	{
		get { return _heroControl.BattlePlayer; }
	}
	protected EGroupId _groupId
	{
		get { return BattleAiParamLink.GroupId(); }
	}
	protected AcBattleObject _targetObj
	{
		get { return BattleAiParamLink.TargetObj(); }
	}
	protected bool _isOwner
	{
		get { return BattleAiParamLink.IsOwner(); }
	}
	protected void _setTarget(AcBattleObject aTarget)
	{
		// With no target, the hero's own position is passed as the destination, and the current
		// dash input is kept.
		_heroControl.SetTarget((aTarget != null) ? aTarget.trans.position : _hero.trans.position, aTarget, _heroControl.IsInputDash);
		// Only the owner also updates the compass target.
		if (_isOwner) {
			AcBattleController.SetCompassTarget(_heroControl, aTarget);
		}
	}

	protected void _equipCard(int aSlotNo)
	{
		// A skill-disable or stun debuff makes the equip return without doing anything.
		if (_hero.IsSkillDisabledDebuff()) {
			return;
		}
		if (_hero.IsStanDebuff()) {
			return;
		}
		if (_isOwner) {
			AcBattleDeckCardManager.EquipCard(aSlotNo);
		} else {
			// リモートはCard変更要求を送る
			_battlePlayer.EquipCard(aSlotNo);
			AcBattleController.NotifyChangeEquipCardPlayer(_heroControl, aSlotNo);
		}
	}
}
