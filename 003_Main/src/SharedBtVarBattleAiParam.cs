/*
 * Wraps BtVarBattleAiParam as a Behavior Designer shared variable, with an implicit conversion
 * from the plain value and shortcuts into its hero controller.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[Serializable]
public class SharedBtVarBattleAiParam : SharedVariable<BtVarBattleAiParam>
{
	/// <summary>
	/// Builds a new shared variable holding the value, so a plain param can be assigned where the
	/// shared type is expected.
	/// </summary>
	public static implicit operator SharedBtVarBattleAiParam(BtVarBattleAiParam value) { SharedBtVarBattleAiParam sharedVariable = new SharedBtVarBattleAiParam(); sharedVariable.Value = value; return sharedVariable; }
	///<Summary>有効であるかどうか</Summary>
	public bool IsValid(){
		// Value is checked for null before delegating. The accessors below read Value and its
		// controller directly, so they expect IsValid to hold.
		return (Value != null) && Value.IsValid();
	}
	///<Summary>自部隊のAIコントローラ</Summary>
	public AcBattleHeroControl BattleHeroControl(){
		return Value.BattleHeroControlLink;
	}
	///<Summary>自部隊</Summary>
	public AcBattleHero BattleHero(){
		return Value.BattleHeroControlLink.Hero;
	}
	///<Summary>自グループ</Summary>
	public EGroupId GroupId(){
		return (EGroupId)Value.BattleHeroControlLink.Hero.GroupId;
	}
	///<Summary>自分のターゲットオブジェクト</Summary>
	public AcBattleObject TargetObj(){
		return Value.BattleHeroControlLink.TargetObj;
	}
	///<Summary>(部隊)の操作権があるかどうか</Summary>
	public bool IsOwner(){
		return Value.IsOwner();
	}
}
