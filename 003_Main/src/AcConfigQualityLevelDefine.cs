/// <summary>
/// クオリティレベル定義
/// </summary>
public static class AcConfigQualityLevelDefine
{
	/// <summary>クオリティ最小値</summary>
	public const int MIN_LEVEL = 1;
	/// <summary>クオリティ最大値</summary>
	public const int MAX_LEVEL = 5;
	/// <summary>クオリティ初期値</summary>
	public const int DEFAULT_LEVEL = 2;
	/// <summary>見出し文字装飾1 アウトライン</summary>
	public static int ENABLE_FONT_OUTLINE = 3;
	/// <summary>見出し文字装飾2 影</summary>
	public static int ENABLE_FONT_SHADOW = 3;
	/// <summary>デッキEffect1</summary>
	public static int ENABLE_DECK_EFFECT_HIGH = 3;
	/// <summary>他ヒーローIK</summary>
	public static int ENABLE_OTHER_IK = 3;
	/// <summary>自ヒーロー何らかのIK</summary>
	public static int ENABLE_SELF_IK = 2;
	/// <summary>視線IK</summary>
	public static int ENABLE_LOOK_IK = 2;
	/// <summary>足IK</summary>
	public static int ENABLE_SELF_IK_ITE = 3;
	/// <summary>他ヒーローの足IK</summary>
	public static int ENABLE_OTHER_IK_ITE = 4;
	/// <summary>ヒーロースキン：高品質ポリゴン</summary>
	public static int ENABLE_HERO_HIGH_POLYGON = 3;
	/// <summary> 画面ふち </summary>
	public static int ENABLE_CAMERAFRINGE = 2;
	/// <summary> 色調補正 </summary>
	public static int ENABLE_COLORFILTER = 2;
	/// <summary> BLOOM </summary>
	public static int ENABLE_BLOOM = 3;
	/// <summary> DOF </summary>
	public static int ENABLE_DOF = 5;
	/// <summary> VIGNETTING </summary>
	public static int ENABLE_VIGNETTING = 3;
	/// <summary> GlitchImageEffect </summary>
	public static int ENABLE_GLITCH = 3;
	/// <summary> 死亡演出のボクセル：最大数</summary>
	public static int ENABLE_DEATH_VOXEL_MAX = 3;
	/// <summary> 死亡演出のボクセル：中数</summary>
	public static int ENABLE_DEATH_VOXEL_MIDDLE = 2;
	/// <summary> 死亡演出のボクセル：低</summary>
	public static int ENABLE_DEATH_VOXEL_MIN = 1;
	/// <summary> 死亡演出のボクセル：NONE</summary>
	public static int ENABLE_DEATH_VOXEL = 1;
	/// <summary> 地形の領域外パネル演出</summary>
	public static int ENABLE_LAND_AREA = 3;
	/// <summary> バフ状態の体のエンチャント光表示</summary>
	public static int ENABLE_FX_BUFF_DEBUFF = 1;
	/// <summary> レンズ収差</summary>
	public static int ENABLE_LENSABERRATIONS = 5;
	/// <summary> レンズフレア</summary>
	public static int ENABLE_LENS_FLARE = 3;
	/// <summary> ゲーム内文字：プレイヤーの名前のSortingLayer分け</summary>
	public static int ENABLE_GUI_PLAYER_NAME_SORT = 1;
	/// <summary> ゲーム内文字：プレイヤーの名前の拡縮演出</summary>
	public static int ENABLE_GUI_PLAYER_NAME_SCALE = 1;
	/// <summary> ゲーム内文字：カード装備完了テキストの演出</summary>
	public static int ENABLE_GUI_CARD_EQUIP_TWEEN = 3;
	/// <summary> ゲーム内文字：被ダメテキストの拡縮演出</summary>
	public static int ENABLE_GUI_DAMAGE_TWEEN_SCALE = 2;
	/// <summary> ゲーム内文字：被ダメテキストの透明度演出</summary>
	public static int ENABLE_GUI_DAMAGE_TWEEN_ALPHA = 3;
	/// <summary> マップ：高品質Shader</summary>
	public static int ENABLE_MAP_SHADER_HIGH = 3;
	/// <summary> マップ：高品質PointLight</summary>
	public static int ENABLE_POINT_LIGHT = 4;
	/// <summary> マップ：マップパーティクル</summary>
	public static int ENABLE_MAP_PARTICLE = 3;
}
