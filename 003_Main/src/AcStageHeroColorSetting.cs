/*
 * Supplies the two hero shadow colors, one for bloom and one for non-bloom, from the scene
 * singleton, and returns the same fixed default color from either getter when no singleton
 * instance is valid.
 */
using UnityEngine;

public class AcStageHeroColorSetting : Singleton<AcStageHeroColorSetting> {
	[SerializeField]
	public Color ShadowColorBloom = LcUtility.StringToRgba("808080FF");
	[SerializeField]
	public Color ShadowColorNonBloom = LcUtility.StringToRgba("808080FF");

	public static Color GetShadowColorBloom() {
		if( false == IsValid ) {
			return LcUtility.StringToRgba("808080FF");
		}
		return Instance.ShadowColorBloom;
	}
	public static Color GetShadowColorNonBloom() {
		if( false == IsValid ) {
			return LcUtility.StringToRgba("808080FF");
		}
		return Instance.ShadowColorNonBloom;
	}
}
