/*
 * Drives one stage land's battle effects: a barrier, white capture effects, red warning and
 * expansion rings, and a one-shot flash when the area reaches its maximum. SetStageLand must run
 * first. It instantiates every effect prefab hidden, collects the matching materials of each into
 * a controller list, and registers a recolor callback for each effect group. Each Update then
 * polls the linked AcStageLand: it toggles effects from the land's guard, capture and area-growth
 * flags, scales the ring textures by area size, and recolors lists when the team changes. The
 * warning and expansion blinks share one phase counter, and _onDestroy tears down everything
 * SetStageLand created.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// AcStageLandFxManager.InitLandFx adds this component at runtime and calls SetStageLand right
/// after AddComponent; until then m_stageLandLink is null and Update does nothing.
/// </summary>
public class AcStageLandFxBarrier : LcMonoBehaviour, AcConfigParam.IEventReceiver
{

    private AcStageLand m_stageLandLink;

    /// <summary>
    /// Group last used to color the barrier and area effects; it also picks the color for the
    /// warning and expansion blink.
    /// </summary>
    private EGroupId m_lastGroupId;
    /// <summary>
    /// Capturing group whose color the capture list currently shows; it is reset to Free whenever
    /// no capture is in progress, so the next capture recolors even if the same group returns.
    /// </summary>
    private EGroupId m_lastCaptureGroupId;

    /// <summary>
    /// One list holds the materials of all three capture prefabs (normal, strong, strong-speed), so
    /// a single recolor covers whichever of them is visible.
    /// </summary>
    List<AcMaterialControllerHolderMainScaleAddScale> m_matctrlListCapture = new List<AcMaterialControllerHolderMainScaleAddScale>();
    /// <summary>
    /// Each list gets one entry per matching material found under its prefab; a renderer with two
    /// matching materials adds two entries.
    /// </summary>
    List<AcMaterialControllerHolderMainScaleAddScale> m_matctrlListAreaWarning = new List<AcMaterialControllerHolderMainScaleAddScale>();
    List<AcMaterialControllerHolderMainScaleAddScale> m_matctrlListAreaExpansion = new List<AcMaterialControllerHolderMainScaleAddScale>();
    List<AcMaterialControllerHolderMainScaleAddScale> m_matctrlListAreaMax = new List<AcMaterialControllerHolderMainScaleAddScale>();
    
   
    /// <summary>
    /// Barrier coloring goes through these components, recolored on team change and on quality
    /// change.
    /// </summary>
    AcBattleFxTeamColorSetting[] m_TeamColorSettingsBarrier;
    private GameObject m_goFxBarrier = null;
    
    private GameObject m_goFxCapture = null;
    private GameObject m_goFxCaptureStrong = null;
    private GameObject m_goFxCaptureStrongSpeed = null;
    
    private GameObject m_goFxAreaWarning = null;

    private GameObject m_goFxAreaExpansion = null;
    
    private GameObject m_goFxAreaMax = null;

    private const string TARGET_MAT_NAME_INCLUDE_CAPTURE = "pt_key_capture";

    /// <summary>
    /// Warning and expansion match the same substring, each within its own prefab; the Max filter
    /// takes every material whose name contains its shorter prefix.
    /// </summary>
    private const string TARGET_MAT_NAME_INCLUDE_AREA_WARNING = "pt_base_warning_";
    private const string TARGET_MAT_NAME_INCLUDE_AREA_EXPANSION = "pt_base_warning_";
    private const string TARGET_MAT_NAME_INCLUDE_AREA_MAX = "pt_";

    private const string TARGET_MAT_NAME_INCLUDE_CAPTURE_SPEED = "pt_speed_";

    private AcMaterialColorControlBloomNonBloom m_ccCapture = new AcMaterialColorControlBloomNonBloom();
    private AcMaterialColorControlBloomNonBloom m_ccAreaWarning = new AcMaterialColorControlBloomNonBloom();
    private AcMaterialColorControlBloomNonBloom m_ccAreaExpansion = new AcMaterialColorControlBloomNonBloom();
    private AcMaterialColorControlBloomNonBloom m_ccAreaMax = new AcMaterialColorControlBloomNonBloom();

    /// <summary>
    /// Divisor for every area ratio and inverse scale; SetStageLand clamps it to at least 39.5, so
    /// it is never zero.
    /// </summary>
    private float m_maxAreaSize;

    /// <summary>
    /// Latch for the one-shot max flash; it is cleared while the area grows and on team change, so
    /// each new arrival at max fires the flash once more.
    /// </summary>
    private bool m_isEmitAreaMaxEffect = false;

    /// <summary>
    /// Blink phase in radians fed to Mathf.Sin; both the warning and the expansion branch advance
    /// it, so in a frame where both run it advances twice.
    /// </summary>
    private float m_elapsedTimeAlpha;
    private float m_areaWarningExpansionBlinkSpeedScale = 1f;

	/// <summary>
	/// Tracks whether the battle has been seen running, so _exitBattle runs only on the
	/// Running-to-stopped transition.
	/// </summary>
	private enum EBattleState {
		None,
		Running,
		Exit,
  }

	private EBattleState m_battleState = EBattleState.None;

	/// <summary>
	/// Call once, right after the component is added; a null land leaves the component inert. Each
	/// SetupParam callback ignores its level argument and reads its list field and the land's group
	/// when it fires, so materials registered after SetupParam are still recolored.
	/// </summary>
	public void SetStageLand(
        Camera aBattleCamera,
        AcStageLand aStageLand, 
        GameObject aPfbBarrierFx,
        GameObject aPfbCaptureFx, 
        GameObject aPfbCaptureStrongFx, 
        GameObject aPfbCaptureStrongSpeedFx, 
        AcStageLandFxKeyColorParam aBaseCaptureColorParamBloom,
        AcStageLandFxKeyColorParam aBaseCaptureColorParamNonBloom,
        float aAreaWarningExpansionBlinkSpeedScale,
        GameObject aPfbAreaWarningFx,
        AcStageLandFxKeyColorParam aAreaWarningColorParamBloom,
        AcStageLandFxKeyColorParam aAreaWarningColorParamNonBloom,
        GameObject aPfbAreaExpansionFx,
        AcStageLandFxKeyColorParam aAreaExpansionColorParamBloom,
        AcStageLandFxKeyColorParam aAreaExpansionColorParamNonBloom,
        GameObject aPfbAreaMaxFx,
        AcStageLandFxKeyColorParam aAreaMaxColorParamBloom,
        AcStageLandFxKeyColorParam aAreaMaxColorParamNonBloom)
    {
        if (aStageLand == null)
        {
            return;
        }

        m_stageLandLink = aStageLand;
        m_lastGroupId = (EGroupId)aStageLand.GroupId;
        // Example: MaxAreaSize 20 gives 39.5, and MaxAreaSize 50 gives 50.
        m_maxAreaSize = (39.5f < m_stageLandLink.MaxAreaSize) ? m_stageLandLink.MaxAreaSize : 39.5f;
        m_areaWarningExpansionBlinkSpeedScale = aAreaWarningExpansionBlinkSpeedScale;

        // バリア
        m_goFxBarrier = Instantiate(aPfbBarrierFx) as GameObject;
        m_goFxBarrier.transform.SetParent(aStageLand.trans, false);
        m_goFxBarrier.SetActive(false);
        m_TeamColorSettingsBarrier = m_goFxBarrier.GetComponents<AcBattleFxTeamColorSetting>();


        //キー攻略の白いエフェクト
        m_ccCapture.SetupParam(
            aBaseCaptureColorParamBloom,
            aBaseCaptureColorParamNonBloom, 
            (aLv) => { _updateMaterialColor(m_matctrlListCapture, m_ccCapture, (EGroupId)m_stageLandLink.CapturingGroupId); });

        m_goFxCapture = _setupGameObject(aPfbCaptureFx, aStageLand.trans, ref m_matctrlListCapture, TARGET_MAT_NAME_INCLUDE_CAPTURE);
        m_goFxCaptureStrong = _setupGameObject(aPfbCaptureStrongFx, aStageLand.trans, ref m_matctrlListCapture, TARGET_MAT_NAME_INCLUDE_CAPTURE);
        // The speed variant is parented to the battle camera instead of the land, and its
        // materials are matched with a different substring than the other two capture prefabs.
        m_goFxCaptureStrongSpeed = _setupGameObject(aPfbCaptureStrongSpeedFx, aBattleCamera.transform, ref m_matctrlListCapture, TARGET_MAT_NAME_INCLUDE_CAPTURE_SPEED);

        m_ccCapture.ForceUpdate();

        //警告の赤いエフェクト（残りエリアの拡大）
        m_ccAreaWarning.SetupParam(
            aAreaWarningColorParamBloom,
            aAreaWarningColorParamNonBloom,
            (aLv) => { _updateMaterialColor(m_matctrlListAreaWarning, m_ccAreaWarning, (EGroupId)m_stageLandLink.GroupId); });

        m_goFxAreaWarning = _setupGameObject(aPfbAreaWarningFx, aStageLand.AreaTransform, ref m_matctrlListAreaWarning, TARGET_MAT_NAME_INCLUDE_AREA_WARNING);
        m_goFxAreaWarning.transform.localPosition = Vector3.zero;
        // X and Z get 1/m_maxAreaSize, e.g. 0.02 when m_maxAreaSize is 50, while Y stays 1; the
        // expansion and max rings below use the same scale.
        m_goFxAreaWarning.transform.localScale = new Vector3(1.0f/m_maxAreaSize, 1f, 1.0f / m_maxAreaSize);

        m_ccAreaWarning.ForceUpdate();

        //警告の赤いエフェクト（エリアの拡大）
        m_ccAreaExpansion.SetupParam(
            aAreaExpansionColorParamBloom,
            aAreaExpansionColorParamNonBloom,
            (aLv) => { _updateMaterialColor(m_matctrlListAreaExpansion, m_ccAreaExpansion, (EGroupId)m_stageLandLink.GroupId); });

        m_goFxAreaExpansion = _setupGameObject(aPfbAreaExpansionFx, aStageLand.AreaTransform, ref m_matctrlListAreaExpansion, TARGET_MAT_NAME_INCLUDE_AREA_EXPANSION);
        m_goFxAreaExpansion.transform.localPosition = Vector3.zero;
        m_goFxAreaExpansion.transform.localScale = new Vector3(1.0f / m_maxAreaSize, 1f, 1.0f / m_maxAreaSize);

        m_ccAreaExpansion.ForceUpdate();

        //エリア拡張最終地点のビカビカエフェクト（Max）
        m_ccAreaMax.SetupParam(
            aAreaMaxColorParamBloom,
            aAreaMaxColorParamNonBloom,
            (aLv) => { _updateMaterialColor(m_matctrlListAreaMax, m_ccAreaMax, (EGroupId)m_stageLandLink.GroupId); });
        
        m_goFxAreaMax = _setupGameObject(aPfbAreaMaxFx, aStageLand.AreaTransform, ref m_matctrlListAreaMax, TARGET_MAT_NAME_INCLUDE_AREA_MAX);
        m_goFxAreaMax.transform.localPosition = Vector3.zero;
        m_goFxAreaMax.transform.localScale = new Vector3(1.0f/m_maxAreaSize, 1.0f, 1.0f/m_maxAreaSize);

        m_ccAreaMax.ForceUpdate();
    }
    
    /// <summary>
    /// Releases the four color controls and destroys each instantiated effect. The speed capture
    /// effect lives under the camera, not the land, so it must be destroyed here explicitly.
    /// </summary>
    protected override void _onDestroy()
    {
        m_stageLandLink = null;

        m_TeamColorSettingsBarrier = null;

        LcUtility.DestroyGameObject(m_goFxBarrier);
        m_goFxBarrier = null;
        
        m_ccCapture.Dispose();

        LcUtility.DestroyGameObject(m_goFxCapture);
        LcUtility.DestroyGameObject(m_goFxCaptureStrong);
        LcUtility.DestroyGameObject(m_goFxCaptureStrongSpeed);
        m_goFxCapture = null;
        m_goFxCaptureStrong = null;
        m_goFxCaptureStrongSpeed = null;

        m_ccAreaWarning.Dispose();

        LcUtility.DestroyGameObject(m_goFxAreaWarning);
        m_goFxAreaWarning = null;

        m_ccAreaExpansion.Dispose();

        LcUtility.DestroyGameObject(m_goFxAreaExpansion);
        m_goFxAreaExpansion = null;

        m_ccAreaMax.Dispose();

        LcUtility.DestroyGameObject(m_goFxAreaMax);
        m_goFxAreaMax = null;

        base._onDestroy();
    }
    
    
    private void Update()
    {

        // Stays idle when SetStageLand never ran or returned early on a null land.
        if (m_stageLandLink == null)
        {
            return;
        }

        // State moves from None to Running on the first running frame and from Running to Exit
        // when the battle stops. Exit never returns to Running, so _exitBattle runs at most once,
        // and later running frames still do the full update.
        if (!AcBattleUtility.IsBattleRunning()) {
			if (m_battleState == EBattleState.Running) {
				_exitBattle ();
				m_battleState = EBattleState.Exit;
			}
			return;
		} else if (m_battleState == EBattleState.None) {
			m_battleState = EBattleState.Running;
		}

        //陣営が切り替わった場合、すべてのエフェクトの色を切り替えて上げる
        if (m_lastGroupId != (EGroupId)m_stageLandLink.CompleteGroupId)
        {
            EGroupId groupId = (EGroupId)m_stageLandLink.GroupId;
            _updateMaterialColor(m_TeamColorSettingsBarrier, groupId);

            _updateMaterialColor(m_matctrlListAreaWarning, m_ccAreaWarning, groupId);
            _updateMaterialColor(m_matctrlListAreaExpansion, m_ccAreaExpansion, groupId);
            _updateMaterialColor(m_matctrlListAreaMax, m_ccAreaMax, groupId);
            
            // Lets the max flash fire again for the new owner.
            m_isEmitAreaMaxEffect = false;

            m_lastGroupId = groupId;
        }

        //バリア
        if (m_stageLandLink.IsGuardingArea)
        {
            // Barrier visibility follows IsGuardingArea every frame.
            LcUtility.SetIsGameObjectActive(m_goFxBarrier, true);
            
        }
        else
        {
            LcUtility.SetIsGameObjectActive(m_goFxBarrier, false);
        }

        //キー攻略エフェクト出し分け（白いエフェクト）
        if (m_stageLandLink.IsCapturingLand)
        {
            //攻略中急速
            bool isFastCapture = false;

            // Capture effects are switched only while the capturing group differs from the land's
            // complete group; otherwise they keep their last state.
            if ((EGroupId)m_stageLandLink.CapturingGroupId != (EGroupId)m_stageLandLink.CompleteGroupId)
            {
                // Recolors the capture list and turns on the warning ring only when the capturing
                // group changes, not every frame.
                if (m_lastCaptureGroupId != (EGroupId)m_stageLandLink.CapturingGroupId)
                {
                    _updateMaterialColor(m_matctrlListCapture, m_ccCapture, (EGroupId)m_stageLandLink.CapturingGroupId);

                    LcUtility.SetIsGameObjectActive(m_goFxAreaWarning, true);
                    m_lastCaptureGroupId = (EGroupId)m_stageLandLink.CapturingGroupId;
                }

                // Normal and strong capture effects are mutually exclusive; the speed overlay also
                // requires AcBattlePlayerManager.IsBattlePlayerOwnerCapturing().
                isFastCapture = m_stageLandLink.IsFastCaptured();
                LcUtility.SetIsGameObjectActive(m_goFxCapture, !isFastCapture);
                LcUtility.SetIsGameObjectActive(m_goFxCaptureStrong, isFastCapture);
                LcUtility.SetIsGameObjectActive(m_goFxCaptureStrongSpeed, (isFastCapture && AcBattlePlayerManager.IsBattlePlayerOwnerCapturing()));
            }

            //残りエリアの拡大

            float sizeRatio = (float)m_stageLandLink.AreaSize * (1.0f / m_maxAreaSize);
            // sizeRatio is AreaSize / m_maxAreaSize; for example, AreaSize 20 with a max of 40
            // gives 0.5, so both the texture scale and the offset become (0.5, 1).
            Vector2 mainTextureScale = new Vector2(sizeRatio, 1f);
            Vector2 mainTextureOffset = new Vector2(sizeRatio, 1f);

            // Writes through each entry's MaterialLink every frame while a capture is in progress.
            for (int i = 0; i < m_matctrlListAreaWarning.Count; i++)
            {
                m_matctrlListAreaWarning[i].MainColorControl.MaterialLink.mainTextureScale = mainTextureScale;
                m_matctrlListAreaWarning[i].MainColorControl.MaterialLink.mainTextureOffset = mainTextureOffset;
            }

            // The phase advances by the game timer's delta times the blink scale; with scale 10,
            // one full sine cycle takes about 0.63 s of game time.
            m_elapsedTimeAlpha += AcTimer.GetTimer(TIMER.GAME).deltaTime * m_areaWarningExpansionBlinkSpeedScale;
            // (sin + 1) * 0.5 maps the phase to an alpha in 0..1, e.g. phase 0 gives 0.5 and π/2
            // gives 1; the color comes from m_lastGroupId.
            _updateMaterialColor(m_matctrlListAreaWarning, m_ccAreaWarning, m_lastGroupId, ((Mathf.Sin(m_elapsedTimeAlpha) + 1f) * 0.5f));

            // Subtracting 360 keeps the counter bounded.
            if (360f <= m_elapsedTimeAlpha)
            {
                m_elapsedTimeAlpha -= 360f;
            }
        }
        else
        {
            LcUtility.SetIsGameObjectActive(m_goFxCapture, false);
            LcUtility.SetIsGameObjectActive(m_goFxCaptureStrong, false);
            LcUtility.SetIsGameObjectActive(m_goFxCaptureStrongSpeed, false);
            
            LcUtility.SetIsGameObjectActive(m_goFxAreaWarning, false);
            
            // Resetting to Free forces the next capture, by any group, to recolor the capture
            // list.
            m_lastCaptureGroupId = EGroupId.Free;
        }

        // The expansion ring shows while the area grows and is below max; at max the ring is
        // hidden and the max flash plays once.
        if (m_stageLandLink.IsIncraseArea)
        {
            if (m_stageLandLink.IsAreaSizeMax == false)
            {
                LcUtility.SetIsGameObjectActive(m_goFxAreaExpansion, true);

                float sizeRatio = (float)m_stageLandLink.AreaSize * (1.0f / m_maxAreaSize);
                Vector2 mainTextureScale = new Vector2(sizeRatio, 1f);
                Vector2 mainTextureOffset = new Vector2(sizeRatio, 1f);

                for (int i = 0; i < m_matctrlListAreaExpansion.Count; i++)
                {
                    m_matctrlListAreaExpansion[i].MainColorControl.MaterialLink.mainTextureScale = mainTextureScale;
                    m_matctrlListAreaExpansion[i].MainColorControl.MaterialLink.mainTextureOffset = mainTextureOffset;
                }

                // Advances the same phase counter as the warning branch.
                m_elapsedTimeAlpha += AcTimer.GetTimer(TIMER.GAME).deltaTime * m_areaWarningExpansionBlinkSpeedScale;
                _updateMaterialColor(m_matctrlListAreaExpansion, m_ccAreaExpansion, m_lastGroupId, ((Mathf.Sin(m_elapsedTimeAlpha) + 1f) * 0.5f));

                if (360f <= m_elapsedTimeAlpha)
                {
                    m_elapsedTimeAlpha -= 360f;
                }

                //バリア拡張開始時に一発だけ
                m_isEmitAreaMaxEffect = false;
            }
            else
            {
                //バリア拡大最大一発だけ発動するエフェクト
                if (m_isEmitAreaMaxEffect == false)
                {
                    // The max flash takes the current area ratio once, at the moment it fires.
                    float sizeRatio = (float)m_stageLandLink.AreaSize * (1.0f / m_maxAreaSize);
                    Vector2 mainTextureScale = new Vector2(sizeRatio, 1f);
                    Vector2 mainTextureOffset = new Vector2(sizeRatio, 1f);
                    for (int i = 0; i < m_matctrlListAreaMax.Count; i++)
                    {
                        m_matctrlListAreaMax[i].MainColorControl.MaterialLink.mainTextureScale = mainTextureScale;
                        m_matctrlListAreaMax[i].MainColorControl.MaterialLink.mainTextureOffset = mainTextureOffset;
                    }
                    
                    LcUtility.SetIsGameObjectActive(m_goFxAreaMax, true);
                    // Hides the flash one second later; m_isEmitAreaMaxEffect stays set, so the
                    // flash does not refire while the area stays at max.
                    this.CallAfterTime(1f, () => { LcUtility.SetIsGameObjectActive(m_goFxAreaMax, false); });

                    m_isEmitAreaMaxEffect = true;
                }

                LcUtility.SetIsGameObjectActive(m_goFxAreaExpansion, false);
            }
        }
        else
        {
            LcUtility.SetIsGameObjectActive(m_goFxAreaExpansion, false);
        }
    }

    /// <summary>
    /// Reads the main and add colors and scales for the group from the color control, overrides
    /// only the main color's alpha, and writes all four values to every entry; with no land linked
    /// it asks for EGroupId.Num instead.
    /// </summary>
    private void _updateMaterialColor(
      List<AcMaterialControllerHolderMainScaleAddScale> aMaterialList,
      AcMaterialColorControlBloomNonBloom aColorControl,
      EGroupId aGroupId,
      float aAlpha = 1f)
    {
        EGroupId groupId = ((m_stageLandLink != null) ? aGroupId : EGroupId.Num);
        Color mainColor = aColorControl.GetMainColor(groupId);
        mainColor.a = aAlpha;
        Color addColor = aColorControl.GetAddColor(groupId);

        float mainColorScale = aColorControl.GetMainColorScale(groupId);
        float addColorScale = aColorControl.GetAddColorScale(groupId);
        for (int i = 0; i < aMaterialList.Count; ++i)
        {
            aMaterialList[i].MainColorControl.SetColor(mainColor);
            aMaterialList[i].MainColorScaleControl.SetValue(mainColorScale);
            aMaterialList[i].AddColorControl.SetColor(addColor);
            aMaterialList[i].AddColorScaleControl.SetValue(addColorScale);
        }
    }
    
	/// <summary>
	/// Applies the group to each team color setting of the barrier; an empty array changes nothing.
	/// </summary>
	private void _updateMaterialColor(AcBattleFxTeamColorSetting[] colorSettings, EGroupId groupId)
    {
        for (int i = 0; i < colorSettings.Length; i++) {
            colorSettings[i].SetTeamColor(groupId);
        }
    }

    /// <summary>
    /// Recolors only the barrier's team settings, and assumes SetStageLand has already linked a
    /// land.
    /// </summary>
    public void OnQualityLevelChanged(int qualityLevel)
    {
        EGroupId groupId = (EGroupId)m_stageLandLink.GroupId;
        _updateMaterialColor(m_TeamColorSettingsBarrier, groupId);
    }

    /// <summary>
    /// Walks every renderer under aGo, inactive ones included. Each material whose name contains
    /// the filter gets a holder with controllers for _Color, _AddColor, _ColorScale and
    /// _AddColorScale; a null object or no renderers adds nothing.
    /// </summary>
    private void _registMaterial(
        GameObject aGo, 
        ref List<AcMaterialControllerHolderMainScaleAddScale> aMaterialList,
        string aTargetMatNameInclude)
    {
        if (aGo == null)
        {
            return;
        }

        Renderer[] rendererList = aGo.GetComponentsInChildren<Renderer>(true);

        if (LcUtility.IsNullOrEmptyArray(rendererList))
        {
            return;
        }

        for (int i = 0; i < rendererList.Length; ++i)
        {
            Renderer renderer = rendererList[i];
            // Unity's Renderer.materials gives per-renderer material instances, so color edits
            // here do not change the prefab's shared materials.
            Material[] matList = renderer.materials;

            if (LcUtility.IsNullOrEmptyArray(matList))
            {
                continue;
            }

            for (int j = 0; j < matList.Length; ++j)
            {
                Material mat = matList[j];
                // The substring match is case-sensitive.
                if (mat.name.Contains(aTargetMatNameInclude) == false)
                {
                    continue;
                }

                AcMaterialControllerHolderMainScaleAddScale mcHolder = new AcMaterialControllerHolderMainScaleAddScale();

                AcMaterialColorController mainColorControl = new AcMaterialColorController();
                mainColorControl.SetMaterial(mat, false, "_Color");
                mainColorControl.SetRenderer(renderer);
                mcHolder.MainColorControl = mainColorControl;

                AcMaterialColorController addColorControl = new AcMaterialColorController();
                addColorControl.SetMaterial(mat, false, "_AddColor");
                addColorControl.SetRenderer(renderer);
                mcHolder.AddColorControl = addColorControl;

                AcMaterialPropertyControllerFloat mainColorScaleControl = new AcMaterialPropertyControllerFloat();
                mainColorScaleControl.SetMaterial(mat, false, "_ColorScale");
                mainColorScaleControl.SetRenderer(renderer);
                mcHolder.MainColorScaleControl = mainColorScaleControl;

                AcMaterialPropertyControllerFloat addColorScaleControl = new AcMaterialPropertyControllerFloat();
                addColorScaleControl.SetMaterial(mat, false, "_AddColorScale");
                addColorScaleControl.SetRenderer(renderer);
                mcHolder.AddColorScaleControl = addColorScaleControl;

                aMaterialList.Add(mcHolder);
            }
        }
    }
    
    /// <summary>
    /// Instantiates the prefab under the given parent, keeping its local transform
    /// (worldPositionStays false), hides it, then registers its materials; callers decide
    /// visibility later.
    /// </summary>
    private GameObject _setupGameObject(
        GameObject aPfb, 
        Transform aTfParent,
        ref List<AcMaterialControllerHolderMainScaleAddScale> aMaterialControlList,
        string aTargetMatNameInclude)
    {
        GameObject retGo = Instantiate(aPfb) as GameObject;
        retGo.transform.SetParent(aTfParent, false);
        retGo.SetActive(false);

        _registMaterial(retGo, ref aMaterialControlList, aTargetMatNameInclude);

        return retGo;
    }
    
	/// <summary>
	/// Hides only the three capture effects; the barrier and area effects keep their last state.
	/// </summary>
	void _exitBattle()
	{
		// 攻略中エフェクトの消去
		LcUtility.SetIsGameObjectActive ( m_goFxCapture , false );
		LcUtility.SetIsGameObjectActive ( m_goFxCaptureStrong , false );
		LcUtility.SetIsGameObjectActive ( m_goFxCaptureStrongSpeed , false );
	}

}
