/*
 * Moves this RectTransform down by the configured top-menu offset, always measured from its
 * anchored position at Awake. The offset is reapplied when the offset level changes, but only
 * after master data is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiTopMenuOffset : MonoBehaviour
{
    //////////////////////////////////////////////////////////
    // MonoBehavior
    //////////////////////////////////////////////////////////

    void Awake()
    {
        m_trans = this.gameObject.GetComponent<RectTransform>();
        if (m_trans != null)
        {
            // Because the base position is kept, repeated level changes never add up.
            m_initialPos = m_trans.anchoredPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
		// m_preTopUIOffset starts at 0, so a level of 0 at startup is never applied.
		if(Singleton<AcMasterDataAll>.IsValid &&
			Singleton<AcMasterDataAll>.Instance.IsReady() &&
		    m_preTopUIOffset != AcConfigParam.TopMenuOffsetLevel )
        {
			float Offset = AcConfigParam.TopMenuOffsetValue;
            Vector3 pos = m_trans.anchoredPosition;
            // For example, an initial y of 100 with an offset of 20 places the element at y 80.
            pos.y = m_initialPos.y - Offset;
            m_trans.anchoredPosition = pos;

            m_preTopUIOffset = AcConfigParam.TopMenuOffsetLevel;
        }
    }
    private RectTransform  m_trans;
    private Vector3 m_initialPos = Vector3.zero;
    //////////////////////////////////////////////////////////
    // private field
    //////////////////////////////////////////////////////////
    int m_preTopUIOffset;
}
