/*
 * Swaps materials that use Unity's Standard shader on renderers under this object to m_shBg or
 * m_shBgCutout when the map-shader high flag is off, and restores them when it is on. Start
 * launches a coroutine that does nothing if the flag is on; otherwise it waits until
 * AcBattleController reports the stage ready and applies Low. Original shaders are remembered per
 * material in originalShaders, and the High path restores only materials that are on a replacement
 * shader and have an entry there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージ読込後、ShaderのパラメータによってRenderingModeを切り替える
/// </summary>
public class AcStageShaderReplace : Singleton<AcStageShaderReplace>,
AcConfigParam.IEventReceiver
{
	private enum EShaderQuality
	{
		None = 0,
		Low,
		High,
	}

	enum EBlendMode
	{
		Opaque = 0,
		Cutout,
		Fade,
		Transparent,
	}

	[SerializeField]
	private Shader m_shBg;

	[SerializeField]
	private Shader m_shBgCutout;

	[SerializeField]
	private bool m_isDebugClick;

	[SerializeField]
	private bool m_isDebugPlotMaxColorComponent;

	/// <summary>
	/// Keyed by the Material objects themselves, so a material shared by several renderers is
	/// stored once and restored once.
	/// </summary>
	private Dictionary<Material, Shader> originalShaders = new Dictionary<Material, Shader>();

	private EShaderQuality m_shaderQuarity = EShaderQuality.High;

	#region static方法
	public static void Switch()
	{
	}
	#endregion static方法

	#region mono
	protected override void OnDestroy()
	{
		originalShaders.Clear();
		originalShaders = null;

		base.OnDestroy();
	}

	private void Start()
	{
		StartCoroutine(_crtnUpdate());
	}

	private IEnumerator _crtnUpdate()
	{
		if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_MAP_SHADER_HIGH))
		{
			yield break;
		}

		while (!AcBattleController.IsReadyStage())
		{
			yield return 0;
		}

		_setQuarity(EShaderQuality.Low);
	}
	#endregion mono

	#region private method
	private void _setQuarity(EShaderQuality aShaderQuarity)
	{
		// The field starts at High, so a High request made before any Low does nothing.
		if (m_shaderQuarity == aShaderQuarity)
		{
			return;
		}

		// These early returns leave m_shaderQuarity unchanged, so a later call tries again.
		if (m_shBg == null || m_shBgCutout == null)
		{
			return;
		}

		// get all renderers
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		if (LcUtility.IsNullOrEmpty<Renderer>(renderers))
		{
			return;
		}

		switch (aShaderQuarity)
		{
			case EShaderQuality.High:
				// revert replaced shaders
				for (int i = 0; i < renderers.Length; i++)
				{
					Renderer renderer = renderers[i];
					// sharedMaterials returns the materials in use without creating per-renderer
					// instances, so a swap affects every renderer that shares a material.
					Material[] materials = renderer.sharedMaterials;
					if (materials.Length <= 0)
					{
						continue;
					}
					foreach (Material material in materials)
					{
						if (material == null || material.shader == null)
						{
							continue;
						}

						// Only materials currently on one of the two replacement shaders are
						// candidates; the dictionary check then limits restoring to materials that
						// were stored during a Low pass.
						if (material.shader.name != m_shBg.name
						&& material.shader.name != m_shBgCutout.name)
						{
							continue;
						}

						if (originalShaders.ContainsKey(material))
						{
							material.shader = originalShaders[material];
						}
					}
				}
				break;
			case EShaderQuality.Low:
				// store the original shaders referenced in materials, then replace shaders
				for (int i = 0; i < renderers.Length; i++)
				{
					Renderer renderer = renderers[i];
					Material[] materials = renderer.sharedMaterials;
					if (materials.Length <= 0)
					{
						continue;
					}
					for (int j = 0; j < materials.Length; j++)
					{
						Material material = materials[j];
						if (material == null || material.shader == null)
						{
							continue;
						}

						if (material.shader.name != "Standard")
						{
							continue;
						}

						// Only the first shader stored for a material is kept.
						if (!originalShaders.ContainsKey(material))
						{
							originalShaders.Add(material, material.shader);
						}

						// _Mode is the Standard shader's rendering-mode property, whose values 0
						// to 3 match EBlendMode, so a stored 1.0 casts to Cutout.
						EBlendMode blendMode = (EBlendMode)material.GetFloat("_Mode");
						if (blendMode == EBlendMode.Cutout)
						{
							// Cutout materials get the cutout replacement; Opaque, Fade and
							// Transparent all get m_shBg.
							material.shader = m_shBgCutout;
						}
						else if (blendMode == EBlendMode.Opaque)
						{
							material.shader = m_shBg;
						}
						else
						{
							material.shader = m_shBg;
						}
					}
				}
				break;
		}

		m_shaderQuarity = aShaderQuarity;
	}
	#endregion private method

	#region interface method IEventReceiver
	public void OnQualityLevelChanged(int aLevel)
	{
		// aLevel is ignored; the flag alone picks the quality.
		if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_MAP_SHADER_HIGH))
		{
			_setQuarity(EShaderQuality.High);
		}
		else
		{
			_setQuarity(EShaderQuality.Low);
		}
	}
	#endregion interface method IEventReceiver
}
