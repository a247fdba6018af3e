using UnityEngine;
#if UNITY_EDITOR
#endif

/// <summary>
/// チーム色による色変更をサポートする
/// </summary>
[ExecuteInEditMode]
public class AcBattleFxTeamColorSetting : MonoBehaviour, ITeamColorEffectHandler {
#if UNITY_EDITOR
	public TextAsset m_VisualSettingAsset;

	[ContextMenu("LoadVisualSetting")]
	public void LoadVisualSetting() {
		SetDirtySetting();

		string json = m_VisualSettingAsset.text;
		
		m_Settings = JsonUtility.FromJson<SettingsContainer>(json).Settings;
	}
	
	[ContextMenu("SaveVisualSetting")]
	public void SaveVisualSetting() {
		m_VisualSettingAsset.AssignValueAsText(JsonUtility.ToJson(new SettingsContainer {Settings = m_Settings}));
	}
	
	[ContextMenu("SetDirtySetting")]
	public void SetDirtySetting() {
		UnityEditor.EditorUtility.SetDirty(this);
		UnityEditor.EditorUtility.SetDirty(gameObject);
	}

	[System.SerializableAttribute]
	class SettingsContainer {
		public Setting[] Settings;
	}
#endif

	/// <summary>
	/// 設定データ。
	/// </summary>
	public Setting[] m_Settings = null;
	
	/// <summary>
	/// チーム色エフェクトの適応を行う。
	/// </summary>
	/// <param name="groupId">Group identifier.</param>
	public void SetTeamColor(EGroupId groupId) {
		if(groupId != EGroupId.Blue && groupId != EGroupId.Red) {
			return;
		}
		bool isEnableBloom = AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_BLOOM);
	
		for(int i = 0; i < m_Settings.Length; ++i) {
			m_Settings[i].SetTeamColorMaterial(groupId, isEnableBloom);
		}
	}

	/// <summary>
	/// 設定情報。
	/// </summary>
	[System.Serializable]
	public class Setting {
		public Renderer m_TargetRenderer = null;
		
		[System.Serializable]
		public class TeamColorMaterials {
			public Material m_Blue = null;
			public Material m_Red = null;
		}
		
		public TeamColorMaterials m_Bloom = null;
		public TeamColorMaterials m_NonBloom = null;

		/// <summary>
		/// チーム指定のマテリアルをセットする。
		/// </summary>
		/// <param name="groupId">Group identifier.</param>
		public void SetTeamColorMaterial(EGroupId groupId, bool isBloomEnable) {
			if(null == m_TargetRenderer) {
				return;
			}

			TeamColorMaterials targetMaterials = isBloomEnable ? m_Bloom : m_NonBloom;
			Material teamColorMaterial = groupId == EGroupId.Blue ? targetMaterials.m_Blue : targetMaterials.m_Red;
			m_TargetRenderer.material = teamColorMaterial;
		}
	}
}
