/*
 * Shared battle vocabulary: enums, small interfaces and one struct that other battle code passes
 * around, with no behaviour of its own. Many enums set explicit numbers, often spaced in tens or
 * hundreds, while others count up implicitly from the previous member. Where members are implicit,
 * inserting a new name in the middle renumbers every member after it. Several enums give one value
 * more than one name, so switching or comparing on any alias matches the same underlying value.
 */
using UnityEngine;
using System;

public interface AiBattleHeroFacialEventReceiver
{
	/// <summary>
	/// aIndex defaults to 0. C# fills optional defaults in at each call site, so changing a default
	/// here has no effect on callers built before the change.
	/// </summary>
	void SendFacial(int aFacialId, int aIndex = 0);

	void ResetFacial(int aIndex = 0);

	void SendFacialDefault(int aFacialId, int aIndex = 0);

	void SendFacialDefaultOnce(int aFacialId, int aIndex = 0);
}
public enum BattleColorFilterExtent
{
	/// <summary>
	/// Values are spaced 0, 1, 100 and 1000, so the numbers are not contiguous and cannot be used
	/// directly as array indices.
	/// </summary>
	DEFAULT = 0,
	ALL = 1,

	TEAM = 100,

	LOCAL = 1000,
}

public enum BattleColorFilterPriority
{
	Top = 0,
	Dead = 100,
	FreezeTime = 110,
	Effect = 200,
	SKILL = 300,

	Max = 99999,
}
/// <summary>
/// Members have no explicit values, so they run 0 to 4 in declaration order, with None at 0 and Obj
/// at 4.
/// </summary>
public enum EBuffDebuffArea
{
	None,				// なし.

	Personal,           // 個人.
	PersonalPermanent,  // 個人.永続(降臨で使用).
	Land,               // フィールド.(現在なし).
	Obj,                // オブジェクト.(砦).
}

public enum EBattleRenderQueue
{
	/// <summary>
	/// All four queues sit just above Unity's Transparent queue of 3000, and Unity draws lower
	/// queue numbers first, so the two local entries draw before the other two.
	/// </summary>
	HeroOutlineLocal = 3001,	
	HeroFaceLocal = 3002,
	HeroOutline = 3003,
	HeroFace = 3004,
}

/// <summary>
/// バフ・デバフ.エフェクト隠し方.
/// </summary>
public enum BuffDebuffEffectHideType
{
	ScaleOnly = 1,			// スケールのみ(子は対象外：パーティク制御のため).
	RendererOff = 2,		// レンダラーOFF(子すべて)：パーティクル制御が不要なもの.
}

/// <summary>
/// イベントのフラグ.
/// </summary>
[Flags]
public enum EventFlag : uint
{
	/// <summary>
	/// Because of [Flags] and single-bit values, flags combine with bitwise OR; for example,
	/// OnlyManual | Once is 0x3, and a flag is tested with (value &amp; flag) != 0.
	/// </summary>
	None				= 0x0u,			//!< 初期化.

	OnlyManual			= 0x1u,			//!< 手動時のみ.
	Once				= 0x2u,			//!< 1回のみ.

	OnlyRemote			= 0x4u,			//!< リモート呼び出し前提のイベント.
}

/// <summary>
/// 状態保存タイプ.
/// </summary>
public enum ESaveBattleResult
{
	IsMostRankUp = 0,	// ハイスコアによるランクアップ判定フラグ.
}

public enum EAudioVoice
{
	None = 0,

	/// <summary>
	/// Numbering starts at 1 after None and counts up one per line, so this member is 1 and the
	/// last member, vo_sys_guide_base14, is 62; any stored integer depends on declaration order.
	/// </summary>
	vo_sys_arena_main00,
	vo_sys_arena_match00,
	vo_sys_arena_num00,
	vo_sys_arena_stage00,
	vo_sys_arena_start00,
	vo_sys_arena_wait00,
	vo_sys_battle_base_e_A00,
	vo_sys_battle_base_e_B00,
	vo_sys_battle_base_e_C00,
	vo_sys_battle_base_e_D00,
	vo_sys_battle_base_e_E00,
	vo_sys_battle_base_f_A00,
	vo_sys_battle_base_f_B00,
	vo_sys_battle_base_f_C00,
	vo_sys_battle_base_f_D00,
	vo_sys_battle_base_f_E00,
	vo_sys_battle_draw00,
	vo_sys_battle_e_base_attack00,
	vo_sys_battle_e_base_destory00,
	vo_sys_battle_enemy_death00,
	vo_sys_battle_enemy_down00,
	vo_sys_battle_enemy_win00,
	vo_sys_battle_friend_death00,
	vo_sys_battle_friend_down00,
	vo_sys_battle_friend_win00,
	vo_sys_battle_game_end00,
	vo_sys_battle_game_start00,
	vo_sys_battle_time_10sec,
	vo_sys_battle_time_1min,
	vo_sys_battle_time_2min,
	vo_sys_battle_time_30sec,
	vo_sys_menu_signup00,
	vo_sys_menu_welcome00,
	vo_sys_battle_enemy_death10,
	vo_sys_battle_enemy_death20,
	vo_sys_battle_enemy_death30,
	vo_sys_battle_enemy_death40,
	vo_sys_battle_enemy_death50,
	vo_sys_battle_start_blue00,
	vo_sys_battle_start_red00,
	vo_sys_replay_start_00,
	vo_sys_replay_start_01,
	vo_sys_replay_blue_base00,
	vo_sys_replay_blue_kill00,
	vo_sys_replay_blue_win00,
	vo_sys_replay_red_base00,
	vo_sys_replay_red_kill00,
	vo_sys_replay_red_win00,
	vo_sys_battle_9,
	vo_sys_battle_12,
	vo_sys_battle_watch_blue00,
	vo_sys_battle_watch_red00,
	vo_sys_guide_base00,
	vo_sys_guide_base01,
	vo_sys_guide_base02,
	vo_sys_guide_base03,
	vo_sys_guide_base04,
	vo_sys_guide_base10,
	vo_sys_guide_base11,
	vo_sys_guide_base12,
	vo_sys_guide_base13,
	vo_sys_guide_base14,
}

public enum ERole
{
	None		= 0,
	
	Attacker	= 10,			//!< 突撃タイプ.
	Defender	= 20,			//!< 防御タイプ.
	Gunner		= 30,			//!< 砲撃タイプ.
}

public enum EStageLandId
{
	None = 0,

	A	= 11,		//!< A領地.
	B	= 12,		//!< B領地.
	C	= 13,		//!< C領地.
	D	= 14,		//!< D領地.
	E	= 15,		//!< E領地.
	SUPPORT_SP_BL	= 21,	// AI support spot of Blue
	SUPPORT_SP_RD	= 22,	// AI support spot of Red
	/// <summary>
	/// Both aliases equal None (0), so Enum.ToString on 0 may return any of the three names; .NET
	/// does not guarantee which one.
	/// </summary>
	E_STAGE_LAND_ID_Null = None,
	NONE = None,
}

/// <summary>
/// 戦闘内でのグループ判定情報.
/// </summary>
public enum EGroupId
{
	None = 0,

	Blue = 1,
	Red = 2,

	/// <summary>
	/// どのチームに所属するかではなく、
	/// 単独で動作する事を示すIDとして使用する想定.
	/// </summary>
	Free = 11,
	// Lands nobody holds carry Free.
	Other = Free,
	/// <summary>
	/// Free, Other, NEUTRAL and Neutral are all 11, so they compare equal and are interchangeable
	/// in switches.
	/// </summary>
	NEUTRAL = Free,
	Neutral = Free,
	NONE = None,
	/// <summary>
	/// Num is a fixed 3 and is not derived from the other members; it is unrelated to Free (11).
	/// </summary>
	Num = 3,
}

/// <summary>
/// 戦闘内でのグループ配列用Index情報.
/// </summary>
public enum EGroupIndex
{
    /// <summary>
    /// For the two teams the array index is one less than the EGroupId value: Blue is id 1 and
    /// index 0, Red is id 2 and index 1.
    /// </summary>
    Blue = 0,
    Red = 1,
}

/// <summary>
/// 対象側の判定.
/// </summary>
public enum ETeamSide
{
	None = 0,

	Friend = 1,
	Enemy = 2,

	/// <summary>
	/// どのチームに所属するかではなく、
	/// 単独で動作する事を示すIDとして使用する想定.
	/// </summary>
	Free = 11,
}
public enum EWidgetState
{
	/// <summary>
	/// Implicit values run 0 to 3 in open/close cycle order, with Close at 0.
	/// </summary>
	Close = 0,
	Opening,
	Open,
	Closing,
}

public enum EBattleCameraMode
{
	None = 0,

	Player = 1,
	Overhead = 2,
	Stage = 3,
	Free = 4,
	Tutorial = 5,	// チュートリアル時のみ.ログイン以外からは非対応.
	Live = 6,
}

/// <summary>
/// Local保存用ラベル.
/// </summary>
public enum ESaveBattleWatch
{
	UiState = 0,		// タイトルを保存.
	CameraMode,			// カメラの状態.
	GroupId,			// チーム情報.
}

/// <summary>
	/// 状態保存タイプ.
/// </summary>
public enum ESaveMGArchCastle
{
	RankingCount	= 0,		// 次回ランキング確認可能回数.
	RankingScore,				// 次回ランキング確認可能時のスコア.
}
public enum EEmotionType
{
	None = 0,

	NormalCenter,
	WinkMiddle,			// 通常細まぶたウィンク中間（あ）.
	Wink,				// 細目ウィンク.
	NormalRight,
	NormalLeft,
	SlantEyeCenter,
	SlantEyeRight,
	SlantEyeLeft,
	SlantEyeOpenMouthCenter,
	SlantEyeOpenMouthRight,
	SlantEyeOpenMouthLeft,
	Surprise,

	// ダメージ.
	Damage_01,
	Damage_02,
	Damage_03,
	Damage_04,

	// 勝利.
	// 勝利するor敵チームの領地Barrier破壊.
	Win_01,
	Win_02,

	// 敗北.
	// 敗北orライフが０になった瞬間.
	Lose_01,

	// 引き分け.
	// 制限時間終了or終了時に敵チームより防御の部位が下がった状態.
	Draw_01,

	/// <summary>
	/// SIZE_OF counts the members before it: None is 0 and Draw_01 is 20, so SIZE_OF is 21. A new
	/// emotion added before it raises that count and shifts any later values.
	/// </summary>
	SIZE_OF,
}

public enum EFaceBlinkPatternType
{
	None = 0,

	Normal = 1,			// 通常パターン.
}

/// <summary>
/// 顔のパターンによって必要な目ポリゴン数を減らせるかもしれない.
/// </summary>
public enum EFacePatternType
{
	None = 0,

	/// <summary>
	/// Each value equals the number in its name: 8, 16 or 24.
	/// </summary>
	Type_8 = 8,
	Type_16 = 16,
	Type_24 = 24,
}

public enum EAttributeType
{
	None	= 0,

	Fire	= 10,
	Water	= 20,
	Tree	= 30,
}

public enum EBattleExpType
{
	None = 0,

	Add = 1,
	Scale = 2,
}

/// <summary>
/// バフ・デバフの種類.
/// </summary>
public enum EBuffOrDebuff
{
	None = 0,
	Buff,
	Debuff,
	
	/// <summary>
	/// SIZE_OF is 3 here, one past Debuff (2), which includes None in the count.
	/// </summary>
	SIZE_OF,
}

/// <summary>
/// 読み込み状態.
/// </summary>
public enum ELoadState
{
	None = 0,

	Loading = 1,
	Complete = 2,
	Failed = 3,
}
public interface IHeroActionDamageModifierWork
{
	float GetModifier();
}

/// <summary>
/// キャラ脱出アクション用の展開レシオ取得.
/// </summary>
public interface IHeroActionExpansionRatioModifierWork
{
	float GetExpansionRatio();
}
public interface IAnimatorHolder
{
	int GroupId { get; }

	int GetStateHash();
	int GetStateTagHash();
	bool IsDamaging();
}
/// <summary>
/// Plain mutable value type, so assigning or passing it copies all three fields.
/// </summary>
public struct HeroSkillTrig
{
	public int	index;
	public float atk_rate;
	public int	atk_attr;
}

public enum HeroEventType
{
	None = 0,

	SE,				// サウンド.
	Effect,			// エフェクト.
	Attack,			// こうげき.
	Footstep,		// あしおと.
	Face,			// 表情.
	Voice,			// ボイス.

	Skill,			// スキル.

	SkillEffect,	// スキルエフェクト.
	BoneScale,
	FaceSecond,		// 表情第二モード.
	ClearBonseScale,// スケール初期化.
	MutekiOn,		// 無敵オン.
	MutekiOff,      // 無敵オフ.
	EnableCard,     // 表示状態.
	DisableCard,    // 非表示状態.
	AttackRigid,    // 攻撃硬直.
	ResetAttackRigid,	// 攻撃硬直解除.
	LODAutoOn,		// LOD制御を自動にする.


	/// <summary>
	/// The implicit members before Custom run from None (0) to LODAutoOn (18), so new members can
	/// be added before Custom up to 30 without clashing with 31.
	/// </summary>
	Custom = 31,	// カスタム.
}

public enum HeroAttachType
{
	None,

	All,
	Position,
	LocalPosition,
}

public enum HeroCutInType
{
	Normal = 0,		// 通常.
	Dead,			// 死亡.
}

/// <summary>
/// 高画質オプションとしてユーザーが選ぶ.
/// </summary>
public enum EQualityLevel
{
	/// <summary>
	/// No member is 0, so default(EQualityLevel) and an uninitialised field hold 0, which is not a
	/// named level.
	/// </summary>
	Lv1 = 1,
	Lv2 = 2,
	Lv3 = 3,
	Lv4 = 4,
	Lv5 = 5,
}

/// <summary>
/// 画質設定.
/// SettingManager側でQualitySettings.
/// </summary>
public enum EQualityType
{
	None = 0,

	High,
	Low,
	HighNonHdr,		// [T4213(OSM-180513)]
}
public enum EUserType
{
	None = 0,

	/// <summary>
	/// The explicit values 1 to 3 keep each user type's number stable even if members are
	/// reordered.
	/// </summary>
	Owner = 1,		// own client user.
	Other = 2,		// other online user.
	Cpu = 3,		// cpu user.
}

public enum EWinLoseType
{
	None = 0,

	Win = 1,
	Lose = 2,
	Draw = 3,
}
/// <summary>
/// Because it extends IEventSystemHandler, Unity's ExecuteEvents can dispatch SetDistance to any
/// component on a GameObject that implements it.
/// </summary>
public interface ITargetDistanceHandler : UnityEngine.EventSystems.IEventSystemHandler
{
	void SetDistance(float distance);
}
public interface IInOutEffectHandler : UnityEngine.EventSystems.IEventSystemHandler
{
	void PlayIn(bool reset);

    // [T3050(OSM-116103)]
    void PlayOut(bool reset, int outEffectIndex = 0);
}
public interface ITeamColorEffectHandler : UnityEngine.EventSystems.IEventSystemHandler
{
	void SetTeamColor(EGroupId groupId);
}
public interface ISynchronizableHeroComponent
{
	/// <summary>
	/// Both members take the same SyncHeroInfo type, so one instance can be handed to each
	/// component in turn.
	/// </summary>
	void PrepareSync(structure.SyncHeroInfo syncHeroInfo);
	void ApplySync(structure.SyncHeroInfo syncHeroInfo);
}
/// <summary>
/// コンパス機能でのアイコン操作委譲
/// </summary>
public interface IBattleCompassIconCallback
{
	void OnClickIcon(AcBattleCompassIcon aIcon);
	void OnTouchBeginIcon(AcBattleCompassIcon aIcon);
	void OnTouchEndIcon(AcBattleCompassIcon aIcon);
}
public interface IRecyclable
{
	/// <summary>
	/// Set-only, so implementers can be switched but callers cannot read the cache state back
	/// through this interface.
	/// </summary>
	bool IsCacheEnabled { set; }
	bool IsActive { get; }

	void Reset();
}
