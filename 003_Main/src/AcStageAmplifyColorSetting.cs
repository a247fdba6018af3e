using UnityEngine;

public class AcStageAmplifyColorSetting : MonoBehaviour
{
	[SerializeField]
	private Texture				m_LutTexture;			// Amplify Color 3D LutTexture
	[SerializeField]
	private float				m_BlendAmount = 0.3f;	// Amplify Color Lut Blend Amount

	/// <summary>
	/// Sets the stage's LUT and blend amount as defaults, only if the manager exists at Start.
	/// </summary>
	void Start()
	{
		if (Singleton<AcBattleColorFilterManager>.IsValid) Singleton<AcBattleColorFilterManager>.Instance.SetDefault(m_BlendAmount, m_LutTexture);
	}
}
