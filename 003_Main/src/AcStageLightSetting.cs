/*
 * Holds one stage's render-environment and directional-light presets and pushes them into Unity's
 * global RenderSettings and a chosen Light. SetupLightSettingFromCurrentLighting copies the
 * current RenderSettings into the serialized preset. Start writes the preset back, sets the main
 * camera's clear mode and background, and records the light's starting intensity. After that,
 * public calls swap fog density between two stored values, snap the light to a default or a blue
 * or red win rotation, or fade it back to the default over half a second in a coroutine. Every
 * snap cancels a running fade, so the fade cannot overwrite the new rotation on later frames.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ステージライトの設定.
/// </summary>
public class AcStageLightSetting : MonoBehaviour {
	/// <summary>
	/// Serialized snapshot of the global lighting values. Each field except FogDensityStart,
	/// BackgroundColor and ClearFlag mirrors a RenderSettings property.
	/// </summary>
	[System.Serializable]
	public class LightSetting {
		public Material				Skybox;
		public UnityEngine.Rendering.AmbientMode	AmbientSource;
		public Color				SkyColor;
		public Color				EquatorColor;
		public Color				GroundColor;
		public Color				AmbientLight;
		public float				AmbientIntensity;
		public UnityEngine.Rendering.DefaultReflectionMode ReflectionSource;
		public int					ReflectionResolution;
		public int					ReflectionBounces;
		public float				ReflectionIntensity;
		public bool					Fog;
		public Color				FogColor;
		public FogMode				FogMode;
		public float				FogStartDistance;
		public float				FogEndDistance;
		public float				FogDensity;
		/// <summary>
		/// Second fog density, applied only by AdatpFogDensityStart. Start and AdatpFogDensity use
		/// FogDensity instead.
		/// </summary>
		public float				FogDensityStart;
		public Cubemap				CustomReflectionProbe;
		public Color				BackgroundColor;
		/// <summary>
		/// Used with BackgroundColor only when App.MainCamera is non-null at Start. The capture
		/// method leaves both of them untouched.
		/// </summary>
		public CameraClearFlags		ClearFlag = CameraClearFlags.Skybox;
	}

	/// <summary>
	/// Names the light that the rotation and intensity methods drive. It also holds the three
	/// stored Euler rotations, which are applied as local rotations.
	/// </summary>
	[System.Serializable]
	public class DirectionalLightSetting {
		public Light 				TargetLight;
		public Vector3				DefaultRotation;
		public Vector3				WinRotationBlue;
		public Vector3				WinRotationRed;
		/// <summary>
		/// Applied as-is by AdaptDirectionalLightIntensityHeroSpecial. The fade started by
		/// RevertToDefault later brings the light back to the intensity captured in Start.
		/// </summary>
		public float				IntensityHeroSpecial = 1f;
	}
	
	// ======================================================================
	// variables
	// ======================================================================

	/// <summary>
	/// ライトの設定.
	/// </summary>
	[SerializeField]
	private LightSetting	m_LightSettings	= null;

	/// <summary>
	/// ディレクショナルライトの設定.
	/// </summary>
	[SerializeField] 
	private DirectionalLightSetting m_DirectionalLightSettings = null;
	                                                                          
	/// <summary>
	/// ディレクショナルライトを デフォルト に戻すコルーチン.
	/// </summary>
	private Coroutine m_crtnRevertToDefault = null;

	/// <summary>
	/// デフォルトのディレクショナルライトの強さ.
	/// </summary>
	private float m_defaultDirectionalLightIntencity = 1.0f;

	// ======================================================================
	// methods
	// ======================================================================

	/// <summary>
	/// 現在の RenderSettings からライトの設定を行います.
	/// </summary>
	public void SetupLightSettingFromCurrentLighting() {
		// Creates the preset when none is assigned, so the copy below has a target.
		if (m_LightSettings == null) {
			m_LightSettings = new LightSetting();
		}

		m_LightSettings.Skybox					= RenderSettings.skybox;
		m_LightSettings.AmbientSource			= RenderSettings.ambientMode;
		m_LightSettings.SkyColor				= RenderSettings.ambientSkyColor;
		m_LightSettings.EquatorColor			= RenderSettings.ambientEquatorColor;
		m_LightSettings.GroundColor				= RenderSettings.ambientGroundColor;
		m_LightSettings.AmbientLight			= RenderSettings.ambientLight;
		m_LightSettings.AmbientIntensity		= RenderSettings.ambientIntensity;
		m_LightSettings.ReflectionSource		= RenderSettings.defaultReflectionMode;
		m_LightSettings.ReflectionResolution	= RenderSettings.defaultReflectionResolution;
		m_LightSettings.ReflectionBounces		= RenderSettings.reflectionBounces;
		m_LightSettings.ReflectionIntensity		= RenderSettings.reflectionIntensity;
		m_LightSettings.Fog						= RenderSettings.fog;
		m_LightSettings.FogColor				= RenderSettings.fogColor;
		m_LightSettings.FogMode					= RenderSettings.fogMode;
		m_LightSettings.FogStartDistance		= RenderSettings.fogStartDistance;
		m_LightSettings.FogEndDistance			= RenderSettings.fogEndDistance;
		m_LightSettings.FogDensity				= RenderSettings.fogDensity;
		// The reflection cubemap is cleared here rather than read, and FogDensityStart,
		// BackgroundColor and ClearFlag keep their previous values.
		m_LightSettings.CustomReflectionProbe	= null;
	}

	/// <summary>
	/// MonoBehaviour.Start
	/// </summary>
	private void Start() {
		RenderSettings.skybox						= m_LightSettings.Skybox;
		RenderSettings.ambientMode					= m_LightSettings.AmbientSource;
		RenderSettings.ambientSkyColor				= m_LightSettings.SkyColor;
		RenderSettings.ambientEquatorColor			= m_LightSettings.EquatorColor;
		RenderSettings.ambientGroundColor			= m_LightSettings.GroundColor;
		RenderSettings.ambientLight					= m_LightSettings.AmbientLight;
		RenderSettings.ambientIntensity				= m_LightSettings.AmbientIntensity;
		RenderSettings.defaultReflectionMode		= m_LightSettings.ReflectionSource;
		RenderSettings.defaultReflectionResolution	= m_LightSettings.ReflectionResolution;
		RenderSettings.reflectionBounces			= m_LightSettings.ReflectionBounces;
		RenderSettings.reflectionIntensity			= m_LightSettings.ReflectionIntensity;
		RenderSettings.fog							= m_LightSettings.Fog;
		RenderSettings.fogColor						= m_LightSettings.FogColor;
		RenderSettings.fogMode						= m_LightSettings.FogMode;
		RenderSettings.fogStartDistance				= m_LightSettings.FogStartDistance;
		RenderSettings.fogEndDistance				= m_LightSettings.FogEndDistance;
		RenderSettings.fogDensity					= m_LightSettings.FogDensity;
		RenderSettings.customReflection				= m_LightSettings.CustomReflectionProbe;

		// The camera is optional; without it only RenderSettings change.
		if(App.MainCamera != null) {
			App.MainCamera.clearFlags		= m_LightSettings.ClearFlag;
			App.MainCamera.backgroundColor	= m_LightSettings.BackgroundColor;
		}

		// ディレクショナルライトの調整

		if(m_DirectionalLightSettings.TargetLight != null) {
			// Records the light's intensity at Start so _crtnRevertToDefault can fade back to it.
			// Without a TargetLight the field stays at 1.0.
			m_defaultDirectionalLightIntencity = m_DirectionalLightSettings.TargetLight.intensity;
		}
	}

	/// <summary>
	/// MonoBehaviour.Update
	/// </summary>
	private void Update() {
		// do nothing
	}

	/// <summary>
	/// フォッグ密度 を リザルト/リプレイ 用に設定.
	/// </summary>
	public void AdatpFogDensity() {
		// Restores the main fog density, the same value Start applies.
		RenderSettings.fogDensity = m_LightSettings.FogDensity;
	}

	/// <summary>
	/// フォッグ密度 を バトルスタート 用に設定.
	/// </summary>
	public void AdatpFogDensityStart() {
		// Uses the alternate density; calling AdatpFogDensity afterwards switches back.
		RenderSettings.fogDensity = m_LightSettings.FogDensityStart;
	}

	/// <summary>
	/// ディレクショナルライトの回転を デフォルト に合わせます.
	/// </summary>
	public void AdaptDirectionalLightRotationDefault() {
		if (m_DirectionalLightSettings.TargetLight == null) {
			return;
		}

		// Stops a running fade first, because its next frame would otherwise blend the rotation
		// away from the value set below. The handle is nulled so RevertToDefault does not stop it
		// again.
		if (m_crtnRevertToDefault != null) {
			StopCoroutine(m_crtnRevertToDefault);
			m_crtnRevertToDefault = null;
		}

		// Only the rotation snaps. If a fade was cancelled midway, the intensity stays at its
		// partly blended value.
		m_DirectionalLightSettings.TargetLight.transform.localRotation = Quaternion.Euler(m_DirectionalLightSettings.DefaultRotation);
	}

	/// <summary>
	/// ディレクショナルライトの回転を WIN-BLUE に合わせます.
	/// </summary>
	public void AdaptDirectionalLightRotationWinBlue(Quaternion? winLightRotation = null) {
		if (m_DirectionalLightSettings.TargetLight == null) {
			return;
		}

		if (m_crtnRevertToDefault != null) {
			StopCoroutine(m_crtnRevertToDefault);
			m_crtnRevertToDefault = null;
		}

		// A supplied rotation is applied in world space through transform.rotation, while the
		// stored WinRotationBlue is applied as a local rotation. The two paths therefore agree
		// only when the light has no rotated parent.
		if(winLightRotation != null) {
			m_DirectionalLightSettings.TargetLight.transform.rotation = (Quaternion)winLightRotation;
		} else {
			m_DirectionalLightSettings.TargetLight.transform.localRotation = Quaternion.Euler(m_DirectionalLightSettings.WinRotationBlue);
		}
	}

	/// <summary>
	/// ディレクショナルライトの回転を WIN-RED に合わせます.
	/// </summary>
	public void AdaptDirectionalLightRotationWinRed(Quaternion? winLightRotation = null) {
		if (m_DirectionalLightSettings.TargetLight == null) {
			return;
		}

		// Same cancel-then-set order as the blue variant; only the stored Euler angles differ.
		if (m_crtnRevertToDefault != null) {
			StopCoroutine(m_crtnRevertToDefault);
			m_crtnRevertToDefault = null;
		}

		if(winLightRotation != null) {
			m_DirectionalLightSettings.TargetLight.transform.rotation = (Quaternion)winLightRotation;
		} else {
			m_DirectionalLightSettings.TargetLight.transform.localRotation = Quaternion.Euler(m_DirectionalLightSettings.WinRotationRed);
		}
	}

	/// <summary>
	/// Stores the light's current local rotation as Euler angles, the form that
	/// AdaptDirectionalLightRotationDefault and the fade read back. TargetLight must be set, since
	/// it is not checked here.
	/// </summary>
	public void SaveDirectionalLightRotationDefault() {
		m_DirectionalLightSettings.DefaultRotation = m_DirectionalLightSettings.TargetLight.transform.localRotation.eulerAngles;
	}

	/// <summary>
	/// Same capture as above, into the blue win preset.
	/// </summary>
	public void SaveDirectionalLightRotationWinBlue() {
		m_DirectionalLightSettings.WinRotationBlue = m_DirectionalLightSettings.TargetLight.transform.localRotation.eulerAngles;
	}

	/// <summary>
	/// Same capture as above, into the red win preset.
	/// </summary>
	public void SaveDirectionalLightRotationWinRed() {
		m_DirectionalLightSettings.WinRotationRed = m_DirectionalLightSettings.TargetLight.transform.localRotation.eulerAngles;
	}

	/// <summary>
	/// ディレクショナルライトを デフォルト に戻します.
	/// </summary>
	public void RevertToDefault() {
		if (m_DirectionalLightSettings.TargetLight == null) {
			return;
		}

		// Restarting replaces any fade in progress; the new fade starts from whatever rotation and
		// intensity the light has now.
		if (m_crtnRevertToDefault != null) {
			StopCoroutine(m_crtnRevertToDefault);
		}

		// The handle is kept so the Adapt methods can cancel this fade.
		m_crtnRevertToDefault = StartCoroutine(_crtnRevertToDefault());
	}

	/// <summary>
	/// ディレクショナルライトを デフォルト に戻すコルーチン.
	/// </summary>
	private IEnumerator _crtnRevertToDefault() {
		float elapsedTime		= 0.0f;
		float duration			= 0.5f;
		// Start values are read once when the coroutine begins. The blend therefore runs from
		// wherever the light was, for example a win rotation, to the stored default.
		Quaternion fromRot		= m_DirectionalLightSettings.TargetLight.transform.localRotation;
		Quaternion toRot		= Quaternion.Euler(m_DirectionalLightSettings.DefaultRotation);
		float fromIntensity 	= m_DirectionalLightSettings.TargetLight.intensity;
		float toIntensity 		= m_defaultDirectionalLightIntencity;


		// Each frame advances time before blending. Quaternion.Lerp and Mathf.Lerp clamp the ratio
		// to 0..1, so the last pass, whose ratio exceeds 1, lands on the targets. With a steady
		// 0.2 s delta the ratios are 0.4, 0.8, then 1.2 clamped to 1, and the loop ends after
		// three frames.
		while (elapsedTime <= duration) {
			elapsedTime += Time.deltaTime;

			float ratio = elapsedTime / duration;

			m_DirectionalLightSettings.TargetLight.transform.localRotation = Quaternion.Lerp(fromRot, toRot, ratio);
			m_DirectionalLightSettings.TargetLight.intensity = Mathf.Lerp(fromIntensity, toIntensity, ratio);

			// Waits one frame, like yield return null.
			yield return 0;
		}

		m_DirectionalLightSettings.TargetLight.transform.localRotation = toRot; // 移動が最後の状態で終わるようにする
	}

	/// <summary>
	/// 主人公×特殊 の ディレクショナルライトの強さ を反映します.
	/// </summary>
	public void AdaptDirectionalLightIntensityHeroSpecial() {
		if (m_DirectionalLightSettings.TargetLight == null) {
			return;
		}
		
		// Sets the intensity directly with no fade; RevertToDefault fades it back.
		m_DirectionalLightSettings.TargetLight.intensity = m_DirectionalLightSettings.IntensityHeroSpecial;
	}

	/// <summary>
	/// Returns the configured light, which may be null.
	/// </summary>
	public Light GetDirectionalLight() {
		return m_DirectionalLightSettings.TargetLight;
	}
}
