using UnityEngine;
using System.Collections.Generic;
#if UNITY_EDITOR
#endif

/// <summary>
/// プロパティのみに対するチーム色設定対象
/// </summary>
[System.Serializable]
public class AcBattleFxTeamColorSettingPropertyTargetFloat {
	/// <summary>
	/// プロパティ名。
	/// </summary>
	public string PropertyName;
	
	/// <summary>
	/// シェーダーのプロパティID。
	/// </summary>
	private int? _PropertyID;
	public int PropertyID {
		get {
			return _PropertyID ?? (this._PropertyID = Shader.PropertyToID(PropertyName)).Value;
		}
	}
	
	/// <summary>
	/// デフォルトの色
	/// </summary>
	public float DefaultBloom;
	public float DefaultNonBloom;
	
	/// <summary>
	/// 青陣営時の色
	/// </summary>
	public float BlueBloom;
	public float BlueNonBloom;
	
	/// <summary>
	/// 赤陣営時の色
	/// </summary>
	public float RedBloom;
	public float RedNonBloom;

	/// <summary>
	/// 対応色を参照する。
	/// </summary>
	/// <param name="aGroupId">The group identifier.</param>
	public float GetValue(EGroupId aGroupId, bool aIsBloom) {
		switch(aGroupId) {
			case EGroupId.Blue:
				return aIsBloom ? BlueBloom : BlueNonBloom;
			case EGroupId.Red:
				return aIsBloom ? RedBloom : RedNonBloom;
			default:
				return aIsBloom ? DefaultBloom : DefaultNonBloom;
		}
	}
}

/// <summary>
/// プロパティのみに対するチーム色設定対象
/// </summary>
[System.Serializable]
public class AcBattleFxTeamColorSettingPropertyTargetColor {
	/// <summary>
	/// プロパティ名。
	/// </summary>
	public string PropertyName;
	
	/// <summary>
	/// シェーダーのプロパティID。
	/// </summary>
	private int? _PropertyID;
	public int PropertyID {
		get {
			return _PropertyID ?? (this._PropertyID = Shader.PropertyToID(PropertyName)).Value;
		}
	}
	
	/// <summary>
	/// デフォルトの色
	/// </summary>
	public Color DefaultBloom;
	public Color DefaultNonBloom;
	
	/// <summary>
	/// 青陣営時の色
	/// </summary>
	public Color BlueBloom;
	public Color BlueNonBloom;
	
	/// <summary>
	/// 赤陣営時の色
	/// </summary>
	public Color RedBloom;
	public Color RedNonBloom;

	/// <summary>
	/// 対応色を参照する。
	/// </summary>
	/// <param name="aGroupId">The group identifier.</param>
	public Color GetValue(EGroupId aGroupId, bool aIsBloom) {
		switch(aGroupId) {
			case EGroupId.Blue:
				return aIsBloom ? BlueBloom : BlueNonBloom;
			case EGroupId.Red:
				return aIsBloom ? RedBloom : RedNonBloom;
			default:
				return aIsBloom ? DefaultBloom : DefaultNonBloom;
		}
	}
}


/// <summary>
/// プロパティのみに対するチーム色設定対象
/// </summary>
[System.Serializable]
public class AcBattleFxTeamColorSettingPropertyTarget {
	/// <summary>
	/// ベースオブジェクト
	/// </summary>
	public GameObject Target;

	/// <summary>
	/// マテリアル名を含む、の文字列
	/// </summary>
	public string TargetMaterialNameInclude;
	
	/// <summary>
	/// フロート値を変更させる
	/// </summary>
	public AcBattleFxTeamColorSettingPropertyTargetFloat[] FloatValueList;

	/// <summary>
	/// 色を変更させる
	/// </summary>
	public AcBattleFxTeamColorSettingPropertyTargetColor[] ColorValueList;
	
	/// <summary>
	/// オブジェクト配下の対象マテリアル
	/// </summary>
	public List<Material> TargetMaterialList;
}

/// <summary>
/// チーム色に関連するプロパティのみを変更する（マテリアルの切り替えは行わない）。
/// </summary>
public class AcBattleFxTeamColorSettingProperty : LcMonoBehaviour, ITeamColorEffectHandler {
#if UNITY_EDITOR
	public TextAsset m_VisualSettingAsset;
	
	[ContextMenu("LoadVisualSetting")]
	public void LoadVisualSetting() {
		SetDirtySetting();

		string json = m_VisualSettingAsset.text;
		
		m_settingList = JsonUtility.FromJson<Settings>(json).SettingList;
	}
	
	[ContextMenu("SaveVisualSetting")]
	public void SaveVisualSetting() {
		m_VisualSettingAsset.AssignValueAsText(JsonUtility.ToJson(new Settings {SettingList = m_settingList}));
	}
	
	[ContextMenu("SetDirtySetting")]
	public void SetDirtySetting() {
		UnityEditor.EditorUtility.SetDirty(this);
		UnityEditor.EditorUtility.SetDirty(gameObject);
	}

	[System.SerializableAttribute]
	class Settings {
		public AcBattleFxTeamColorSettingPropertyTarget[] SettingList;
	}
#endif

	/// <summary>
	/// 設定リスト
	/// </summary>
	[SerializeField]
	public AcBattleFxTeamColorSettingPropertyTarget[] m_settingList;
	
	/// <summary>
	/// ブルーム設定を切り替える
	/// </summary>
	public void AdaptProperty(EGroupId aGroupId) {
		bool is_bloom = AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_BLOOM);

		for(int i = 0; i < m_settingList.Length; i++) {
			AcBattleFxTeamColorSettingPropertyTarget target = m_settingList[i];

			if(target.Target == null) {
				continue;
			}
			
			if(LcUtility.IsNullOrEmptyList(target.TargetMaterialList)) {
				continue;
			}

			for(int j = 0; j < target.TargetMaterialList.Count; j++) {
				Material material = target.TargetMaterialList[j];

				//フロート値を変更
				for(int k = 0; k < target.FloatValueList.Length; k++) {
					if(material.HasProperty(target.FloatValueList[k].PropertyID)) {
						material.SetFloat(
							target.FloatValueList[k].PropertyID,
							target.FloatValueList[k].GetValue(aGroupId, is_bloom)
						);
					}
				}
				
				//色を変更
				for(int k = 0; k < target.ColorValueList.Length; k++) {
					if(material.HasProperty(target.ColorValueList[k].PropertyID)) {
						material.SetColor(
							target.ColorValueList[k].PropertyID,
							target.ColorValueList[k].GetValue(aGroupId, is_bloom)
						);
					}
				}
			}
		}
	}   // AdaptProperty()
	
	/// <summary>
	/// チーム色に応じた見た目へ更新する。
	/// </summary>
	/// <param name="groupId">Group identifier.</param>
	public void SetTeamColor(EGroupId groupId) {
		AdaptProperty(groupId);
	}

	/// <summary>
	/// 起動コールバック
	/// </summary>
	protected override void _onAwake() {
		base._onAwake();

		for(int i = 0; i < m_settingList.Length; i++) {
			AcBattleFxTeamColorSettingPropertyTarget target = m_settingList[i];

			if(target.Target == null) {
				continue;
			}

			Renderer[] target_renderer_list = target.Target.GetComponentsInChildren< Renderer >(true);
			if(LcUtility.IsNullOrEmptyArray(target_renderer_list)) {
				continue;
			}

			target.TargetMaterialList = new List< Material >();

			for(int j = 0; j < target_renderer_list.Length; j++) {
				Renderer target_renderer = target_renderer_list[j];

				if(LcUtility.IsNullOrEmptyArray(target_renderer.materials)) {
					continue;
				}

				for(int k = 0; k < target_renderer.materials.Length; k++) {
					Material target_material = target_renderer.materials[k];

					if(!target_material.name.Contains(target.TargetMaterialNameInclude)) {
						continue;
					}

					target.TargetMaterialList.Add(target_material);
				}
			}
		}

		AutoDestroyMaterials auto_destroyer = this.gameObject.GetComponentInChildren< AutoDestroyMaterials >();
		if(auto_destroyer == null) {
			this.gameObject.GetOrAddComponent< AutoDestroyMaterials >();
		}
	}   // _onAwake()
}   // AcBattleFxTeamColorSettingProperty
