/*
 * Switches chosen material properties between a high and a low value according to the map-shader
 * quality flag. Start resolves each configured property name to a shader property ID, storing it
 * only when the material has that property, and then applies the current setting if AcConfigParam
 * exists. OnQualityLevelChanged maps the flag to High or Low, and _setQuarity writes the matching
 * value for every entry with a resolved ID straight into the referenced material. The first
 * application always runs; later ones run only when the level actually changes.
 */
using UnityEngine;

/// <summary>
/// 画質設定に応じてマテリアルのパラメータを切り替える
/// </summary>
public class AcStageMaterialChange : MonoBehaviour,
AcConfigParam.IEventReceiver
{
	private enum EShaderQuality
	{
		None = 0,
		Low,
		High,
	}

	[System.Serializable]
	private class ChangeColorParam
	{
		public string propertyName;
		/// <summary>
		/// Hidden from the Inspector because Start fills it from propertyName; it is left
		/// unchanged, normally 0, when the material lacks the property, and 0 means skip in
		/// _setQuarity.
		/// </summary>
		[HideInInspector]
		public int propertyID;

		public Color highColor = Color.white;
		public Color lowColor = Color.white;
	}

	[System.Serializable]
	private class ChangeFloatParam
	{
		public string propertyName;
		[HideInInspector]
		public int propertyID;

		public float highFloat;
		public float lowFloat;
	}

	[System.Serializable]
	private class ChangeIntParam
	{
		public string propertyName;
		[HideInInspector]
		public int propertyID;

		public int highInt;
		public int lowInt;
	}

	[System.Serializable]
	private class ChangeTexParam
	{
		public string propertyName;
		[HideInInspector]
		public int propertyID;

		public Texture2D highTex;
		public Texture2D lowTex;
	}

	[System.Serializable]
	private class StageChangeMaterialParam
	{
		public Material material;
		public ChangeColorParam[] colorDataArray = new ChangeColorParam[0];
		public ChangeFloatParam[] floatDataArray = new ChangeFloatParam[0];
		public ChangeIntParam[] intDataArray = new ChangeIntParam[0];
		public ChangeTexParam[] texDataArray = new ChangeTexParam[0];
	}

	[SerializeField]
	private StageChangeMaterialParam[] m_StageChangeMaterialParams;

	/// <summary>
	/// Starts at High, so without isFirst a first High request would be skipped and the materials
	/// would never receive their high values.
	/// </summary>
	private EShaderQuality m_shaderQuarity = EShaderQuality.High;
	private bool isFirst = true;

	#region mono
	void OnDestroy()
	{
		m_StageChangeMaterialParams = null;
	}

	void Start()
	{
		for (int i = 0; i < m_StageChangeMaterialParams.Length; i++)
		{
			StageChangeMaterialParam param = m_StageChangeMaterialParams[i];
			// Entries without a material are skipped here, so all their IDs stay 0 and _setQuarity
			// later writes nothing, never calling into the null material.
			if (param.material == null)
			{
				continue;
			}

			for (int j = 0; j < param.colorDataArray.Length; j++)
			{
				int id = Shader.PropertyToID(param.colorDataArray[j].propertyName);

				if (param.material.HasProperty(id))
				{
					m_StageChangeMaterialParams[i].colorDataArray[j].propertyID = id;
				}
			}

			for (int j = 0; j < param.floatDataArray.Length; j++)
			{
				int id = Shader.PropertyToID(param.floatDataArray[j].propertyName);

				if (param.material.HasProperty(id))
				{
					m_StageChangeMaterialParams[i].floatDataArray[j].propertyID = id;
				}
			}

			for (int j = 0; j < param.intDataArray.Length; j++)
			{
				int id = Shader.PropertyToID(param.intDataArray[j].propertyName);

				if (param.material.HasProperty(id))
				{
					m_StageChangeMaterialParams[i].intDataArray[j].propertyID = id;
				}
			}

			for (int j = 0; j < param.texDataArray.Length; j++)
			{
				int id = Shader.PropertyToID(param.texDataArray[j].propertyName);

				if (param.material.HasProperty(id))
				{
					m_StageChangeMaterialParams[i].texDataArray[j].propertyID = id;
				}
			}
		}

		// When AcConfigParam is absent, the materials keep whatever values they already hold.
		if (Singleton<AcConfigParam>.IsValid)
		{
			OnQualityLevelChanged(AcConfigParam.QualityLevel);
		}
	}
	#endregion mono

	#region private method
	private void _setQuarity(EShaderQuality aShaderQuarity)
	{
		// Example: the first call with High writes the high values even though m_shaderQuarity is
		// already High; a second High call returns here.
		if (!isFirst && m_shaderQuarity == aShaderQuarity)
		{
			return;
		}

		// The array is set to null in OnDestroy, so this check also covers any call after that.
		if (LcUtility.IsNullOrEmpty<StageChangeMaterialParam>(m_StageChangeMaterialParams))
		{
			return;
		}

		switch (aShaderQuarity)
		{
			// Writes the high value of every resolved color, float, int and texture entry, in that
			// order, to each listed material.
			case EShaderQuality.High:
				for (int i = 0; i < m_StageChangeMaterialParams.Length; i++)
				{
					Material material = m_StageChangeMaterialParams[i].material;
					for (int j = 0; j < m_StageChangeMaterialParams[i].colorDataArray.Length; j++)
					{
						int id = m_StageChangeMaterialParams[i].colorDataArray[j].propertyID;
						if (id == 0)
						{
							continue;
						}
						// SetColor changes the referenced Material object itself, so every
						// renderer using that material shows the new value.
						material.SetColor(id, m_StageChangeMaterialParams[i].colorDataArray[j].highColor);
					}

					for (int j = 0; j < m_StageChangeMaterialParams[i].floatDataArray.Length; j++)
					{
						int id = m_StageChangeMaterialParams[i].floatDataArray[j].propertyID;
						if (id == 0)
						{
							continue;
						}
						material.SetFloat(id, m_StageChangeMaterialParams[i].floatDataArray[j].highFloat);
					}

					for (int j = 0; j < m_StageChangeMaterialParams[i].intDataArray.Length; j++)
					{
						int id = m_StageChangeMaterialParams[i].intDataArray[j].propertyID;
						if (id == 0)
						{
							continue;
						}
						material.SetInt(id, m_StageChangeMaterialParams[i].intDataArray[j].highInt);
					}

					for (int j = 0; j < m_StageChangeMaterialParams[i].texDataArray.Length; j++)
					{
						int id = m_StageChangeMaterialParams[i].texDataArray[j].propertyID;
						if (id == 0)
						{
							continue;
						}
						material.SetTexture(id, m_StageChangeMaterialParams[i].texDataArray[j].highTex);
					}
				}
				break;
			// Mirrors the High branch with the low values; None matches no case, changes nothing,
			// and is still recorded below.
			case EShaderQuality.Low:
				for (int i = 0; i < m_StageChangeMaterialParams.Length; i++)
				{
					Material material = m_StageChangeMaterialParams[i].material;
					for (int j = 0; j < m_StageChangeMaterialParams[i].colorDataArray.Length; j++)
					{
						int id = m_StageChangeMaterialParams[i].colorDataArray[j].propertyID;
						if (id == 0)
						{
							continue;
						}
						material.SetColor(id, m_StageChangeMaterialParams[i].colorDataArray[j].lowColor);
					}

					for (int j = 0; j < m_StageChangeMaterialParams[i].floatDataArray.Length; j++)
					{
						int id = m_StageChangeMaterialParams[i].floatDataArray[j].propertyID;
						if (id == 0)
						{
							continue;
						}
						material.SetFloat(id, m_StageChangeMaterialParams[i].floatDataArray[j].lowFloat);
					}

					for (int j = 0; j < m_StageChangeMaterialParams[i].intDataArray.Length; j++)
					{
						int id = m_StageChangeMaterialParams[i].intDataArray[j].propertyID;
						if (id == 0)
						{
							continue;
						}
						material.SetInt(id, m_StageChangeMaterialParams[i].intDataArray[j].lowInt);
					}

					for (int j = 0; j < m_StageChangeMaterialParams[i].texDataArray.Length; j++)
					{
						int id = m_StageChangeMaterialParams[i].texDataArray[j].propertyID;
						if (id == 0)
						{
							continue;
						}
						material.SetTexture(id, m_StageChangeMaterialParams[i].texDataArray[j].lowTex);
					}
				}
				break;
		}

		m_shaderQuarity = aShaderQuarity;

		isFirst = false;
	}
	#endregion private method

	#region interface method IEventReceiver
	/// <summary>
	/// aLevel is not read; the choice rests only on whether ENABLE_MAP_SHADER_HIGH is enabled in
	/// AcConfigParam.
	/// </summary>
	public void OnQualityLevelChanged(int aLevel)
	{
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
