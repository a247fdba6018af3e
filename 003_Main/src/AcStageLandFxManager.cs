/*
 * Singleton that holds the inspector-assigned prefabs, materials and color parameters for land
 * effects and wires them onto every stage land once the stage is ready. Start is a coroutine: it
 * waits one frame, waits for AcBattleController.IsReadyStage, then polls each frame for the
 * Stage/LandList child. It passes all AcStageLand components under that child, inactive ones
 * included, to InitLandFx. InitLandFx gives each land an area effect, its key color setup and an
 * AcStageLandFxBarrier. Static accessors expose key-break settings through the singleton instance.
 */
using UnityEngine;
using System.Collections;

public class AcStageLandFxManager : Singleton<AcStageLandFxManager>
{
    [SerializeField]
    private Camera m_battleCamera;
    
    [SerializeField]
    private GameObject m_pfbAreaFx;
    [SerializeField]
    private Material m_matFx;

    [SerializeField]
    private float m_areaFxPosOffsetY = 0.1f;

    [SerializeField]
    private AcStageLandFxKeyColorParam AreaCircleColorParamBloom;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaCircleColorParamNonBloom;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaDotColorParamBloom;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaDotColorParamNonBloom;

    [SerializeField]
    private AcStageLandFxKeyColorMaterials m_KeyColorMaterials;

    [SerializeField]
    private GameObject m_pfbBarrierFx;

    [SerializeField]
    private GameObject m_pfbFxKeyBreak;
    
    [SerializeField]
    private AcStageLandFxKeyColorParam KeyBreakColorParamBloom;
    [SerializeField]
    private AcStageLandFxKeyColorParam KeyBreakColorParamNonBloom;
    
    [SerializeField]
    private GameObject m_pfbFxBaseCapture;
    [SerializeField]
    private GameObject m_pfbFxBaseCaptureStrong;
    [SerializeField]
    private GameObject m_pfbFxBaseCaptureStrongSpeed;

    [SerializeField]
    private AcStageLandFxKeyColorParam BaseCaptureColorParamBloom;
    [SerializeField]
    private AcStageLandFxKeyColorParam BaseCaptureColorParamNonBloom;

    /// <summary>
    /// Passed to each barrier as its blink speed scale, in phase units per second of game time; 10
    /// gives one blink cycle in about 0.63 s.
    /// </summary>
    [SerializeField]
    private float m_areaWarningExpansionBlinkSpeedRatio = 10f;

    [SerializeField]
    private GameObject m_pfbFxAreaWarning;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaWarningColorParamBloom;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaWarningColorParamNonBloom;

    [SerializeField]
    private GameObject m_pfbFxAreaExpansion;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaExpansionColorParamBloom;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaExpansionColorParamNonBloom;

    [SerializeField]
    private GameObject m_pfbFxAreaMax;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaMaxColorParamBloom;
    [SerializeField]
    private AcStageLandFxKeyColorParam AreaMaxColorParamNonBloom;

    [SerializeField]
    private float m_keyBreakInvisibleDuration = 1f;
    [SerializeField]
    private float m_keyBreakInvisibleDelay = 1f;

    /// <summary>
    /// Returns a new unparented instance for the caller to place.
    /// </summary>
    public static GameObject EmitKeyBreak()
    {
        return Instantiate(Singleton<AcStageLandFxManager>.Instance.m_pfbFxKeyBreak) as GameObject;
    }

    /// <summary>
    /// Returns the non-bloom parameters when the bloom quality level is not enabled, and the bloom
    /// parameters otherwise.
    /// </summary>
    public static AcStageLandFxKeyColorParam GetKeyBreakColorParam()
    {
        if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_BLOOM) == false)
        {
            return Singleton<AcStageLandFxManager>.Instance.KeyBreakColorParamNonBloom;
        }
        else
        {
            return Singleton<AcStageLandFxManager>.Instance.KeyBreakColorParamBloom;
        }
    }

    public static float GetKeyBreakInvisibleDuration()
    {
        return Singleton<AcStageLandFxManager>.Instance.m_keyBreakInvisibleDuration;
    }

    public static float GetKeyBreakInvisibleDelay()
    {
        return Singleton<AcStageLandFxManager>.Instance.m_keyBreakInvisibleDelay;
    }

    private IEnumerator Start()
    {
        // ロード内部の初期化待ち.
        yield return 0;
        // Waits frame by frame with no timeout, so the coroutine never finishes if the stage never
        // becomes ready or LandList never appears.
        while ( AcBattleController.IsReadyStage() == false )
        {
            yield return 0;
        }

        // オブジェクトが生成されるの待ち.
        Transform landList = null;
        while (true)
        {
            landList = this.transform.Find("Stage/LandList");

            if (landList != null) { break; }
            yield return 0;
        }
        
        // Passing true includes inactive lands; an empty result ends the coroutine without setting
        // anything up.
        AcStageLand[] stageLandList = landList.GetComponentsInChildren<AcStageLand>(true);

        if (LcUtility.IsNullOrEmptyArray(stageLandList))
        {
            yield break;
        }

        InitLandFx(stageLandList);
    }

    /// <summary>
    /// Skips lands whose IsInitializeFx is set and sets the flag after wiring, so a repeated call
    /// with the same lands wires nothing twice.
    /// </summary>
    public void InitLandFx(AcStageLand[] stageLandList)
    {
        for (int i = 0; i < stageLandList.Length; ++i)
        {
            AcStageLand stageLand = stageLandList[i];
            if (stageLand.IsInitializeFx)
            {
                continue;
            }

            //エリアエフェクト紐付け
            GameObject fx = Instantiate(m_pfbAreaFx) as GameObject;
            // SetParent keeps the world position, but the next three lines overwrite local
            // position, scale and rotation, so the effect ends up m_areaFxPosOffsetY above the
            // land origin in the land's local space.
            fx.transform.SetParent(stageLand.transform, true);
            fx.transform.localPosition = new Vector3(0, m_areaFxPosOffsetY, 0);
            fx.transform.localScale = Vector3.one;
            fx.transform.localRotation = Quaternion.identity;

            AcStageLandAreaFx anim = fx.GetComponent<AcStageLandAreaFx>();
            // Each land gets its own copy of m_matFx, so lands do not share one material instance.
            anim.SetLand(
                stageLand,
                new Material(m_matFx),
                AreaCircleColorParamBloom,
                AreaCircleColorParamNonBloom,
                AreaDotColorParamBloom,
                AreaDotColorParamNonBloom);

            // The land must already carry AcStageLandFxKeyColor and AcStageLandEventReceiver,
            // because both results are used without a null check; the event receiver keeps the key
            // color link.
            AcStageLandFxKeyColor fxKeyColor = stageLand.gameObject.GetComponent<AcStageLandFxKeyColor>();
            fxKeyColor.SetStageLand(stageLand, m_KeyColorMaterials);

            AcStageLandEventReceiver eventReceiver = stageLand.GetComponent<AcStageLandEventReceiver>();
            eventReceiver.FxKeyColorLink = fxKeyColor;

            // The barrier is added here rather than found, and the IsInitializeFx guard keeps it
            // to one per land.
            AcStageLandFxBarrier barrier = stageLand.gameObject.AddComponent<AcStageLandFxBarrier>();
            barrier.SetStageLand(
                m_battleCamera,
                stageLand,
                m_pfbBarrierFx,
                m_pfbFxBaseCapture,
                m_pfbFxBaseCaptureStrong,
                m_pfbFxBaseCaptureStrongSpeed,
                BaseCaptureColorParamBloom,
                BaseCaptureColorParamNonBloom,
                m_areaWarningExpansionBlinkSpeedRatio,
                m_pfbFxAreaWarning,
                AreaWarningColorParamBloom,
                AreaWarningColorParamNonBloom,
                m_pfbFxAreaExpansion,
                AreaExpansionColorParamBloom,
                AreaExpansionColorParamNonBloom,
                m_pfbFxAreaMax,
                AreaMaxColorParamBloom,
                AreaMaxColorParamNonBloom);

            stageLand.IsInitializeFx = true;
        }
    }

}
