/*
 * Draws one land's area in two parts, both tinted by group. The first is a grid-textured renderer
 * whose shader cutoff follows the land's current area size. The second is a copied UI image
 * material for the area circle. SetLand must be called once the land is known: it sizes the
 * renderer to whole ground-grid cells, sets up the quad material, and hooks two bloom/non-bloom
 * colour controls to refresh the dot and circle tints. Update then follows group changes and area
 * size each frame, and OnDestroy releases the materials and colour controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcStageLandAreaFx : MonoBehaviour {

    [SerializeField]
    private Renderer m_renderer;

    private AcStageLand m_landLink;
    private Material m_material;
    /// <summary>
    /// Last CompleteGroupId seen by Update. It starts at 0, so a land whose id is still 0 gets no
    /// colour refresh from Update.
    /// </summary>
    private int m_lastTeamSide;

    private int m_shaderPropID_Cutoff;
    private int m_shaderPropID_Color;
    private int m_shaderPropID_ColorScale;
    private int m_shaderPropID_AddColor;
    private int m_shaderPropID_AddColorScale;

    private AcMaterialColorControlBloomNonBloom m_circleColorParamControl;
    private AcMaterialColorControlBloomNonBloom m_dotColorParamControl;
    private Image m_imgLandAreaLink;
    private Material m_matLandArea;
    private float m_groundGridSize;
    /// <summary>
    /// Area size that maps to a full cutoff: just under half the grid-snapped renderer width. It
    /// stays zero until SetLand runs.
    /// </summary>
    private float m_maxAreaSize;
    // ======================================
    // methods...
    public void SetLand(AcStageLand aLand, Material aMat, AcStageLandFxKeyColorParam aAreaCircleColorParamBloom, AcStageLandFxKeyColorParam aAreaCircleColorParamNonBloom, AcStageLandFxKeyColorParam aAreaDotColorParamBloom, AcStageLandFxKeyColorParam aAreaDotColorParamNonBloom)
    {
        m_landLink = aLand;
        m_material = aMat;
        m_renderer.material = m_material;
        // Cutoff starts low and the renderer starts hidden until Update or the dot colour callback
        // switches it on.
        m_material.SetFloat(m_shaderPropID_Cutoff, 0.1f);
        m_renderer.gameObject.SetActive(false);

    #region Sprite_ScalingDeploy
        {
            m_groundGridSize = AcBattleController.StageManager.GetGroundGridSize();

            // The quad spans the land's full diameter, rounded up to whole grid cells. With
            // MaxAreaSize 5.5 and grid size 2, the span is 11; 5 cells give 10 < 11, so it rounds
            // up to 6 cells and a 12-unit quad. With MaxAreaSize 5, it is exactly 5 cells and a
            // 10-unit quad.
            float fScaling = aLand.MaxAreaSize * 2.0f;
            int iGrid = (int)(fScaling / m_groundGridSize);
            if ((iGrid * m_groundGridSize) < fScaling) ++iGrid;
            float fResolution = iGrid * m_groundGridSize;

            // Half the snapped width times 0.99; a 12-unit quad gives 5.94, which Update divides
            // the live area size by.
            m_maxAreaSize = (fResolution / 2.0f) * 0.99f;

            m_renderer.transform.localScale = new Vector3(fResolution, fResolution, fResolution);
            m_material.mainTextureScale = new Vector2(iGrid, iGrid);
            // Only odd cell counts get a half-tile texture offset; even counts keep the material's
            // existing offset.
            if ((iGrid % 2) == 1)
            {
                m_material.mainTextureOffset = new Vector2(0.5f, 0.5f);
            }
        }
    #endregion

        // Whenever the control invokes this callback, it re-applies the quality-level visibility
        // check and then the dot tint.
        m_dotColorParamControl.SetupParam(aAreaDotColorParamBloom, aAreaDotColorParamNonBloom, delegate (int aLv)
        {
            LcUtility.SetIsGameObjectActive(m_renderer.gameObject, AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_LAND_AREA));
            _updateAreaDotColor();
        });
        m_dotColorParamControl.ForceUpdate();

        // Target and Area are only checked for presence. If any of the three children is missing,
        // the circle material is never created, and _updateAreaCircleColor returns without setting
        // anything.
        GameObject goTarget = LcUtility.GetGameObjectByName(aLand.gameObject, "Target");
        if (goTarget == null)
        {
            return;
        }

        GameObject goArea = LcUtility.GetGameObjectByName(aLand.gameObject, "Area");
        if (goArea == null)
        {
            return;
        }

        GameObject goImg = LcUtility.GetGameObjectByName(aLand.gameObject, "Image");
        if (goImg == null)
        {
            return;
        }

        m_imgLandAreaLink = goImg.GetComponent<Image>();

        // The image gets its own copy of its material, so this land's tint does not change other
        // images sharing the original. OnDestroy destroys that copy.
        m_matLandArea = new Material(m_imgLandAreaLink.material);
        m_imgLandAreaLink.material = m_matLandArea;
        m_circleColorParamControl.SetupParam(aAreaCircleColorParamBloom, aAreaCircleColorParamNonBloom, delegate (int aLv)
        {
            _updateAreaCircleColor();
        });
        m_circleColorParamControl.ForceUpdate();
    }

    void OnDestroy()
    {
        Destroy(m_matLandArea);
        m_imgLandAreaLink = null;
        m_circleColorParamControl.Dispose();
        m_dotColorParamControl.Dispose();
        m_landLink = null;
        if (m_material != null)
        {
            Destroy(m_material);
        }
}

    // ======================================
    // unity events...
    void Awake() {
        m_landLink = null;
        m_material = null;
        m_lastTeamSide = 0;
        m_circleColorParamControl = new AcMaterialColorControlBloomNonBloom();
        m_dotColorParamControl = new AcMaterialColorControlBloomNonBloom();
        m_maxAreaSize = 0.0f;

        m_shaderPropID_Cutoff = Shader.PropertyToID("_Cutoff");
        m_shaderPropID_Color = Shader.PropertyToID("_Color");
        m_shaderPropID_ColorScale = Shader.PropertyToID("_ColorScale");
        m_shaderPropID_AddColor = Shader.PropertyToID("_AddColor");
        m_shaderPropID_AddColorScale = Shader.PropertyToID("_AddColorScale");
    }

    private void Start() {
        m_material = m_renderer.material;
    }

    void Update() {
        // Nothing happens until SetLand has linked a land and the battle's owner player is set.
        if (m_landLink == null)
        {
            return;
        }

        if (!AcBattlePlayerManager.IsBattlePlayerOwnerSetted())
        {
            return;
        }

        // Tints are re-applied only when CompleteGroupId changes, though the colours themselves
        // are looked up by GroupId.
        if (m_lastTeamSide != m_landLink.CompleteGroupId)
        {
            _updateAreaDotColor();
            _updateAreaCircleColor();
            m_lastTeamSide = m_landLink.CompleteGroupId;
        }

        // Group id 11 hides the area quad. Any other id shows it, subject to the quality setting,
        // and sets the cutoff from the area ratio.
        if (m_landLink.CompleteGroupId == 11)
        {
            LcUtility.SetIsGameObjectActive(m_renderer.gameObject, false);
        }
        else
        {
            LcUtility.SetIsGameObjectActive(m_renderer.gameObject, AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_LAND_AREA));
            // For example, AreaSize 1.485 against a 5.94 max gives 0.25, which is written as 0.20.
            // A ratio of 0.6 is written unchanged. Ratios are clamped to 0.01 to 0.99 first.
            float fValue = Mathf.Clamp((m_landLink.AreaSize / m_maxAreaSize), 0.01f, 0.99f);
            // 移行がなめらかになるように値を再調整
            m_material.SetFloat(m_shaderPropID_Cutoff, (fValue < 0.5f) ? (fValue - 0.05f) : fValue);
        }
    }

    private void _updateAreaCircleColor()
    {
        // Falls back to group id 11 when there is no land. Each property is written only if the
        // image shader declares it.
        EGroupId groupId = (EGroupId)((m_landLink != null) ? m_landLink.GroupId : 11);

        if (m_matLandArea == null)
        {
            return;
        }
        if (m_matLandArea.HasProperty(m_shaderPropID_Color))
        {
            m_matLandArea.SetColor(m_shaderPropID_Color, m_circleColorParamControl.GetMainColor(groupId));
        }
        if (m_matLandArea.HasProperty(m_shaderPropID_ColorScale))
        {
            m_matLandArea.SetFloat(m_shaderPropID_ColorScale, m_circleColorParamControl.GetMainColorScale(groupId));
        }
        if (m_matLandArea.HasProperty(m_shaderPropID_AddColor))
        {
            m_matLandArea.SetColor(m_shaderPropID_AddColor, m_circleColorParamControl.GetAddColor(groupId));
        }
        if (m_matLandArea.HasProperty(m_shaderPropID_AddColorScale))
        {
            m_matLandArea.SetFloat(m_shaderPropID_AddColorScale, m_circleColorParamControl.GetAddColorScale(groupId));
        }
    }

    private void _updateAreaDotColor()
    {
        // Same lookup as the circle, but on the quad material. Unlike the circle, m_material is
        // not null-checked here, so this must run after SetLand.
        EGroupId groupId = (EGroupId)((m_landLink != null) ? m_landLink.GroupId : 11);

        if (m_material.HasProperty(m_shaderPropID_Color))
        {
            m_material.SetColor(m_shaderPropID_Color, m_dotColorParamControl.GetMainColor(groupId));
        }
        if (m_material.HasProperty(m_shaderPropID_ColorScale))
        {
            m_material.SetFloat(m_shaderPropID_ColorScale, m_dotColorParamControl.GetMainColorScale(groupId));
        }
        if (m_material.HasProperty(m_shaderPropID_AddColor))
        {
            m_material.SetColor(m_shaderPropID_AddColor, m_dotColorParamControl.GetAddColor(groupId));
        }
        if (m_material.HasProperty(m_shaderPropID_AddColorScale))
        {
            m_material.SetFloat(m_shaderPropID_AddColorScale, m_dotColorParamControl.GetAddColorScale(groupId));
        }
    }
}
