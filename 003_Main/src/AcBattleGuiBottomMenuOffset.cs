/*
 * Moves this RectTransform vertically by the configured bottom-menu offset once master data is
 * ready, and reapplies it whenever the offset level changes.
 */
using UnityEngine;

/// <summary>
/// 下メニューのUIオフセット
/// </summary>
public class AcBattleGuiBottomMenuOffset : MonoBehaviour
{

	private RectTransform		m_trans;
	private Vector3				m_initialPos	= Vector3.zero;
	private int					m_preBottomUIOffset;

	// Use this for initialization
	void Awake()
	{
		m_trans			= gameObject.GetComponent<RectTransform>();

		if (m_trans != null)
		{
			m_initialPos = m_trans.anchoredPosition;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (!Singleton<AcMasterDataAll>.IsValid)return;
		if (!Singleton<AcMasterDataAll>.Instance.IsReady())return;

		if (m_preBottomUIOffset != AcConfigParam.BottomMenuOffsetLevel)
		{
			float offset = AcConfigParam.BottomMenuOffsetValue;
			Vector3 pos = m_trans.anchoredPosition;
			// The offset is added to the position captured in Awake, not to the current one, so
			// repeated changes don't stack: initial y 40 with offset 12 gives 52.
			pos.y = m_initialPos.y + offset;
			m_trans.anchoredPosition = pos;
			m_preBottomUIOffset = AcConfigParam.BottomMenuOffsetLevel;
		}
	}
}
