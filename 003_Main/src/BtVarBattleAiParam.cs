/*
 * Holds the hero controller an AI drives and a linked battle object. It wraps the AI's land point
 * lookups, movement targeting and ownership check around them. The lookups and the ownership check
 * return null or false when the controller link is unset, while SetTarget expects the link to be
 * set.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

///<summary>
///AIバトルコントローラ情報
///</summary>
[Serializable]
public class BtVarBattleAiParam
{
	///<summary>参照中のAI一味方</summary>
	private AcBattleHeroControl				m_battleHeroControlLink;
	///<summary>関連付けられている敵対象</summary>
	private AcBattleObject					m_targetBattleObjectLink;

	///<summary>参照中のAI一味方</summary>
	public AcBattleHeroControl BattleHeroControlLink{
		get{return m_battleHeroControlLink;}
		set{m_battleHeroControlLink = value;}
	}
	///<summary>関連付けられている敵対象</summary>
	public AcBattleObject TargetBattleObjectLink{
		get{return m_targetBattleObjectLink;}
		set{m_targetBattleObjectLink = value;}
	}

	///<summary>有効であるかどうか</summary>
	public bool IsValid(){
		// Short-circuit order matters: the controller is tested before its Hero and BattlePlayer
		// are read.
		return	(BattleHeroControlLink != null) &&
				(BattleHeroControlLink.Hero != null) &&
				(BattleHeroControlLink.BattlePlayer != null);
	}

	///<summary>クリア</summary>
	public void Clear(){
		m_battleHeroControlLink = null;
		m_targetBattleObjectLink = null;
	}

	///<summary>一番近い(フリーの)拠点を取得する</summary>
	public AcStageLand GetLandPointNearest(EGroupId aGroupId){
		if(m_battleHeroControlLink == null) return null;
		return AcBattleUtility.GetStageLandNearest(m_battleHeroControlLink.Hero, aGroupId, false);
	}

	///<summary>ランダムでルートポイントを取得する(攻撃不要)</summary>
	public AcStageLand GetLandPointRandom(EGroupId aGroupId){
		// Only the controller is null-checked here. The hero is not passed, so the random pick
		// does not depend on the hero's position.
		if(m_battleHeroControlLink == null) return null;
		return AcBattleUtility.GetStageLandRandom(aGroupId, false);
	}

	///<summary>移動先ターゲットを設定する</summary>
	public void SetTarget(Vector3 aPosition, AcBattleObject aTarget, bool aIsDash){
		m_battleHeroControlLink.SetTarget(aPosition, aTarget, aIsDash);

		// The movement target is always set, but the compass target is updated only when the
		// controller's battle player is the owner.
		if(IsOwner()){
			AcBattleController.SetCompassTarget(m_battleHeroControlLink, aTarget);
		}
	}
	///<Summary>操作権があるかどうか</Summary>
	public bool IsOwner(){
		if(m_battleHeroControlLink == null) return false;
		if(m_battleHeroControlLink.BattlePlayer == null) return false;
		return m_battleHeroControlLink.BattlePlayer.IsOwner();
	}
}
