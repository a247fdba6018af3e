/*
 * Looks up a team color material by group id, treating Num as Free, and uses the non-bloom array
 * when the quality level is below ENABLE_BLOOM; each array needs an entry for every group id it is
 * asked for.
 */
using UnityEngine;
using System;

[Serializable]
public class AcStageLandFxKeyColorMaterials
{
    [SerializeField]
    private Material[] m_TeamColorMaterials;

    [SerializeField]
    private Material[] m_TeamColorMaterialsNonBloom;
    
    public Material GetTeamColorMaterial(int groupId, int qualityLevel)
    {
        if (groupId == (int)EGroupId.Num) {
            groupId = (int)EGroupId.Free;
        }

        Material[] materials = qualityLevel < AcConfigQualityLevelDefine.ENABLE_BLOOM ? 
                                        m_TeamColorMaterialsNonBloom : 
                                       m_TeamColorMaterials;

        return materials[groupId];
    }
}
