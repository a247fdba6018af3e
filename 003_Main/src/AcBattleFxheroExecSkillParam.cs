using UnityEngine;

/// <summary>
/// ヒーロー必殺技のパラメータ構造体
/// </summary>
[System.Serializable]
public class AcBattleFxHeroExecSkillParam {
	/// <summary>
	/// 固有技実行中カラー
	/// </summary>
	public Color SpecialExecHeroColor = LcUtility.StringToRgba("52542AFF");

	/// <summary>
	/// 固有技エフェクト調整変数(開始時間)
	/// </summary>
	public float SpecialInDuration = 0.5f;

	/// <summary>
	/// 固有技エフェクト調整変数(保持時間)
	/// </summary>
	public float SpecialKeepDuration = 1.5f;

	/// <summary>
	/// 固有技エフェクト調整変数(終了時間)
	/// </summary>
	public float SpecialOutDuration = 0.5f;

	/// <summary>
	/// 固有技エフェクトのオーラカラー(青色)
	/// </summary>
	public Color SpecialAuraColorBlue = LcUtility.StringToRgba("4A28FFFF");

	/// <summary>
	/// 固有技エフェクトのオーラカラー(赤色)
	/// </summary>
	public Color SpecialAuraColorRed = LcUtility.StringToRgba("FF3E28FF");

	/// <summary>
	/// 固有技エフェクトのオーラ歪度
	/// </summary>
	public float SpecialAuraMagnitude = 0.02f;

	/// <summary>
	/// 固有技エフェクトのオーラカラー倍率
	/// </summary>
	public float SpecialAuraColorScale = 2.0f;

	/// <summary>
	/// 必殺技発動時陣営カラー(青色)
	/// </summary>
	public Color AddGroupColorBlue = LcUtility.StringToRgba("000010FF");

	/// <summary>
	/// 必殺技発動時陣営カラー(赤色)
	/// </summary>
	public Color AddGroupColorRed = LcUtility.StringToRgba("080000FF");

	/// <summary>
	/// 必殺技発動時アウトライン陣営カラー(青色)
	/// </summary>
	public Color GroupBlueOutlineColor = LcUtility.StringToRgba("2840FFFF");

	/// <summary>
	/// 必殺技発動時アウトライン陣営カラー(赤色)
	/// </summary>
	public Color GroupRedOutlineColor = LcUtility.StringToRgba("FF2828FF");

	/// <summary>
	/// 必殺技発動時アウトラインカラー倍率
	/// </summary>
	public float DefaultOutlineColorScale = 4.0f;

	/// <summary>
	/// 必殺技発動時のシャドウカラー
	/// </summary>
	public Color ShadowColor = LcUtility.StringToRgba("808080FF");

	/// <summary>
	/// アウトラインを有効にしたときの太さ
	/// </summary>
	public float OutlineWidth = 0.25f;
}   // AcBattleFxHeroExecSkillParam
