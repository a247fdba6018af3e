/*
 * Singleton that, on Awake, writes the inspector-chosen group into the linked behaviour tree's
 * "GroupId" variable as an int. m_btLink must be assigned before Awake, since it is used without a
 * null check.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class AcBattleAiBtDebugParam : Singleton<AcBattleAiBtDebugParam> {
	/////////////////////////////////////////////////////////////////////////////////////////////////
	// [Serialize Field]
	////////////////////////////////////////////////////////////////////////////////////////////////
	[SerializeField]
	private BehaviorTree m_btLink;

	[SerializeField]
	private EGroupId m_groupId;


	/////////////////////////////////////////////////////////////////////////////////////////////////
	// [Protected Mthods]
	////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void Awake () {
		base.Awake();
		m_btLink.SetVariableValue("GroupId", (int)m_groupId);
	}
}
