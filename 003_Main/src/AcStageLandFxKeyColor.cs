/*
 * Puts the team color material for the land's group and current quality level onto each configured
 * renderer. SetStageLand applies it once. UpdateColor must be called after SetStageLand and
 * reapplies only when the group id changes; quality changes reapply through OnQualityLevelChanged.
 */
using UnityEngine;

public class AcStageLandFxKeyColor : MonoBehaviour, AcConfigParam.IEventReceiver
{

    [SerializeField]
    private Renderer[] m_TargetRenderers;
    private AcStageLand m_stageLandLink;
    private AcStageLandFxKeyColorMaterials m_KeyColorMaterials;
    private int m_lastGroupId;

    public void SetStageLand(AcStageLand aStageLand, AcStageLandFxKeyColorMaterials keyColorMaterials)
    {
        m_stageLandLink = aStageLand;
        m_KeyColorMaterials = keyColorMaterials;
        // The initial material is applied here for the current group and quality level.
        m_lastGroupId = aStageLand.GroupId;
        OnQualityLevelChanged(AcConfigParam.QualityLevel);
    }

    public void UpdateColor() {
        if (m_lastGroupId != m_stageLandLink.GroupId) {
            m_lastGroupId = m_stageLandLink.GroupId;
            OnQualityLevelChanged(AcConfigParam.QualityLevel);
        }
    }

    public void OnQualityLevelChanged(int qualityLevel)
    {
        // Does nothing until SetStageLand has supplied both links.
        if (m_stageLandLink == null || m_KeyColorMaterials == null)
        {
            return;
        }

        Material mat = m_KeyColorMaterials.GetTeamColorMaterial(m_stageLandLink.GroupId, qualityLevel);

        for (int i = 0; i < m_TargetRenderers.Length; i++)
        {
            m_TargetRenderers[i].material = mat;
        }
    }

    private void OnDestroy()
    {
        m_stageLandLink = null;
        m_KeyColorMaterials = null;
    }
}
