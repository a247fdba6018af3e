/*
 * A singleton that owns the camera's image effects. It offers static toggles, guarded by IsValid,
 * for depth of field, bloom and glitch. In Awake and again on each quality level change it resets
 * bloom, glitch, color filter, color mask and lens aberrations from the config and the hardware.
 * That reset overwrites any runtime toggle of bloom or glitch, but depth of field is left as it
 * is.
 */
using System;

using UnityEngine;
using UnityEngine.Rendering;

using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CinematicEffects;
using Kino;


public class AcCameraEffectManager : Singleton<AcCameraEffectManager>, AcConfigParam.IEventReceiver
{
	/// <summary>
	/// Bloom values copied into m_bloom. The Range attributes only limit inspector sliders, so the
	/// constructor accepts values outside them.
	/// </summary>
	[Serializable]
	public class BloomParameter
	{
		[UnityEngine.Range(0.0f, 1.5f)] public float Threshold    = 0.75f;
		[UnityEngine.Range(0.0f, 2.5f)] public float Intensity    = 1.0f;
		[UnityEngine.Range(0.25f, 5.5f)] public float BlurSize     = 3.0f;
		[UnityEngine.Range(1, 4)]    public int BlurIterations = 2;

		public BloomParameter()
		{}

		public BloomParameter(float threshold, float intensity, float blurSize, int blurIterations)
		{
			this.Threshold = threshold;
			this.Intensity = intensity;
			this.BlurSize = blurSize;
			this.BlurIterations = blurIterations;
		}
	}

    [SerializeField] private UnityStandardAssets.ImageEffects.DepthOfField               m_dof;
    [SerializeField] private UnityStandardAssets.ImageEffects.BloomOptimized             m_bloom;
    [SerializeField] private AnalogGlitch                                                m_glitch;
    [SerializeField] private AmplifyColorEffect                                          m_colorfilter;
    [SerializeField] private GameObject m_colorMask;
    [SerializeField] private UnityStandardAssets.CinematicEffects.LensAberrations        m_lensAberrations;

    [SerializeField] private BloomParameter                                              bloomParameterHDR = new BloomParameter();
    [SerializeField] private BloomParameter                                              bloomParameterNonHDR = new BloomParameter();

    /// <summary>
    /// These accessors read Instance without the IsValid check that the toggle methods use.
    /// </summary>
    public static AnalogGlitch                                                           Glitch { get { return Instance.m_glitch; } }
    public static UnityStandardAssets.ImageEffects.BloomOptimized                        Bloom { get { return Instance.m_bloom; } }
    public static AmplifyColorEffect                                                     ColorFilter { get { return Instance.m_colorfilter; } }

    public static void SetIsEnableDof(bool aIsEnable)
    {
        if (!IsValid) return;
        Instance.m_dof.enabled = aIsEnable;
    }

    /// <summary>
    /// Flips the current state, so two calls put depth of field back where it was.
    /// </summary>
    public static void SwitchIsEnableDof()
    {
        if (!IsValid) return;
        Instance.m_dof.enabled = !Instance.m_dof.enabled;
    }

    public static void SetIsEnableBloom(bool aIsEnable)
    {
        if (!IsValid) return;
        Instance.m_bloom.enabled = aIsEnable;
    }

    public static void SwitchIsEnableBloom()
    {
        if (!IsValid) return;
        Instance.m_bloom.enabled = !Instance.m_bloom.enabled;
    }

    public static void SetIsEnableGlitch(bool aIsEnable)
    {
        if (!IsValid) return;
        Instance.m_glitch.enabled = aIsEnable;
    }

    public static void SwitchIsEnableGlitch()
    {
        if (!IsValid) return;
        Instance.m_glitch.enabled = !Instance.m_glitch.enabled;  
    }

    /// <summary>
    /// The base Awake runs before effects are configured, so components start in their configured
    /// state.
    /// </summary>
    protected override void Awake() 
    {
        base.Awake();
        _setIsEnableCameraEffect();
    }

    /// <summary>
    /// Called as AcConfigParam.IEventReceiver; it reapplies the same settings as Awake.
    /// </summary>
    public void OnQualityLevelChanged(int aLevel) 
    {
        _setIsEnableCameraEffect();
    }

    private void _setIsEnableCameraEffect()
    {
        //Dofはエフェクト管理が別
        m_bloom.enabled = AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_BLOOM);
        // Chooses the HDR or non-HDR parameter set; if the chosen set is null, bloom keeps its
        // previous values.
        if (SystemSpecification.IsHdrSupported)
        {
            if (bloomParameterHDR != null)
            {
                m_bloom.threshold = bloomParameterHDR.Threshold;
                m_bloom.intensity = bloomParameterHDR.Intensity;
                m_bloom.blurSize = bloomParameterHDR.BlurSize;
                m_bloom.blurIterations = bloomParameterHDR.BlurIterations;
            }
        }
        else
        {
            if (bloomParameterNonHDR != null)
            {
                m_bloom.threshold = bloomParameterNonHDR.Threshold;
                m_bloom.intensity = bloomParameterNonHDR.Intensity;
                m_bloom.blurSize = bloomParameterNonHDR.BlurSize;
                m_bloom.blurIterations = bloomParameterNonHDR.BlurIterations;
            }
        }
        m_glitch.enabled = false;
        //tegraは重いのでhighに。
        if(SystemInfo.graphicsDeviceName.Contains("Tegra"))
        {
            m_colorfilter.QualityLevel = AmplifyColor.Quality.Standard;
        }
        else
        {
            m_colorfilter.QualityLevel = AmplifyColor.Quality.Mobile;
        }
        // The color filter and its mask object follow the same quality flag, so they are turned on
        // and off together.
        m_colorfilter.enabled = AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_COLORFILTER);
        m_colorMask.SetActive(AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_COLORFILTER));
        m_lensAberrations.enabled = false;
	}
}
