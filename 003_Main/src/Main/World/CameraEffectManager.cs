/*
 * Switches three camera image effects on or off from the configured quality level, once in Awake
 * and again whenever the receiver callback reports a quality level change. Each effect is optional
 * and is skipped when its reference is not assigned.
 */
using UnityEngine;

namespace Main.World{
	public class CameraEffectManager : Singleton<CameraEffectManager>, AcConfigParam.IEventReceiver
	{
		[SerializeField]
		private UnityStandardAssets.ImageEffects.BloomOptimized m_bloom;
		
		[SerializeField]
		private AmplifyColorEffect m_colorfilter;
		
		[SerializeField]
		private UnityStandardAssets.CinematicEffects.LensAberrations m_lensAberrations;
		
		
		protected override void Awake()
		{
			base.Awake();
			
			_setIsEnableCameraEffect();
		}
		
		public void OnQualityLevelChanged(int aLevel)
		{
			_setIsEnableCameraEffect();
		}
		
		private void _setIsEnableCameraEffect()
		{
			if(m_bloom != null)
			{
				m_bloom.enabled = AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_BLOOM);
			}
			
			if(m_colorfilter != null)
			{
				// The colour filter's quality is picked from the graphics device name before its
				// enable flag is applied.
				if(SystemInfo.graphicsDeviceName.Contains("Tegra"))
				{
					// SHIELDの場合
					m_colorfilter.QualityLevel = AmplifyColor.Quality.Standard;
					
				}
				else
				{
					m_colorfilter.QualityLevel = AmplifyColor.Quality.Mobile;
				}
				
				m_colorfilter.enabled = AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_COLORFILTER);
			}
			
			if(m_lensAberrations != null)
			{
				//とりあえず重いので
				m_lensAberrations.enabled = false;
			}
		}
	}
}
