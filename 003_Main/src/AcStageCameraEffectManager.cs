/*
 * Singleton that switches the stage camera's image effects according to the config quality level.
 * It applies the settings in Awake and again on each quality level change notification. The editor
 * Reset fills the effect references from the first child camera. Glitch and lens aberration are
 * always turned off, while bloom and color filter follow the config.
 */
using UnityEngine;

public class AcStageCameraEffectManager : Singleton<AcStageCameraEffectManager>, AcConfigParam.IEventReceiver
{
	[SerializeField]	private UnityStandardAssets.ImageEffects.BloomOptimized		m_bloom;
	[SerializeField]	private Kino.AnalogGlitch     m_glitch;
	[SerializeField]	private AmplifyColorEffect									m_colorfilter;
	[SerializeField]	private UnityStandardAssets.CinematicEffects.LensAberrations m_lensAberrations;

//<--  for Editor 
	public void Reset()
	{
		// Searches this object and its children for the first Camera; if none is found, the
		// references are left unchanged.
		var cs = GetComponentInChildren<Camera>();
		if ( cs != null )
		{
			var scm = cs.gameObject;
			m_bloom			= scm.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
			m_glitch		= scm.GetComponent<Kino.AnalogGlitch>();
			m_colorfilter	= scm.GetComponent<AmplifyColorEffect>();
			m_lensAberrations = scm.GetComponent<UnityStandardAssets.CinematicEffects.LensAberrations>();
		}
	}
//-->	

	protected override void Awake()
	{
		base.Awake();

		// Runs after the singleton base Awake, so effects are set before the first rendered frame.
		_setIsEnableCameraEffect();
	}

	/// <summary>
	/// aLevel is not used; the method re-reads the config flags instead.
	/// </summary>
	public void OnQualityLevelChanged( int aLevel )
	{
		_setIsEnableCameraEffect();
	}
	private void _setIsEnableCameraEffect()
	{
		if ( m_bloom != null )
		{
			m_bloom.enabled = AcConfigParam.IsEnableQualityLevel( AcConfigQualityLevelDefine.ENABLE_BLOOM );
		}

		if ( m_glitch != null )
		{
			// Forced off whatever the quality level is.
			m_glitch.enabled = false;
		}

		if( m_colorfilter != null )
		{
			//	Tegra の Unity エディター上の情報取得と、Android の情報取得は変わっているっぽい
			//	Unity エディター上では "SHIELD" と返ってくるが、Android 実機では "Tegra Video Engines" か "Tegra" で帰ってくる
			//	ここでは 2 つをチェックしておく
			if( SystemInfo.graphicsDeviceName.Contains("Tegra") )
			{
				m_colorfilter.QualityLevel = AmplifyColor.Quality.Standard;	// NVIDIA TegraX1   => Standard を対象とする
			}
			else
			{
				m_colorfilter.QualityLevel = AmplifyColor.Quality.Mobile;
			}
			m_colorfilter.enabled = AcConfigParam.IsEnableQualityLevel( AcConfigQualityLevelDefine.ENABLE_COLORFILTER );
		}

		if ( m_lensAberrations != null )
		{
			m_lensAberrations.enabled = false;
		}
	}
}
