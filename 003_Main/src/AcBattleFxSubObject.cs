using UnityEngine;

/// <summary>
/// 演出オブジェクトに関するInspectorの実行をサポートするサブクラス
/// </summary>
public class AcBattleFxSubObject : LcMonoBehaviour {
	/// <summary>
	/// 操作対象のヒーロー基盤クラス
	/// </summary>
	protected AcBattleHeroControl m_battleHeroControl;

	/// <summary>
	/// 育成パラメータ
	/// </summary>
	protected AcSkillParamGrowth m_skillParamGrowth;

	/// <summary>
	/// 固有技かどうか
	/// </summary>
	protected bool m_isSpecial;

	/// <summary>
	/// 陣営Id
	/// </summary>
	protected EGroupId m_groupId;

	/// <summary>
	/// 属性タイプ
	/// </summary>
	protected EAttributeType m_attributeType;

	/// <summary>
	/// カード番号
	/// </summary>
	protected int m_cardSlotNo = -1;

	/// <summary>
	/// パラメータの関連付け
	/// </summary>
	public void SetParam(AcBattleHeroControl aBattleHeroControl, AcSkillParamGrowth aSkillParamGrowth
		, int aCardSlotNo, bool aIsSpecial, EGroupId aGroupId, EAttributeType aAttributeType) {
		// This stores references only. Until it is called, m_cardSlotNo keeps -1 and the other
		// fields keep their default values.
		m_battleHeroControl = aBattleHeroControl;
		m_skillParamGrowth = aSkillParamGrowth;
		m_cardSlotNo = aCardSlotNo;
		m_isSpecial = aIsSpecial;
		m_groupId = aGroupId;
		m_attributeType = aAttributeType;
	}   // SetParam()
}   // AcBattleFxSubObject
