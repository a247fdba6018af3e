/*
 * Holds battle tuning values in one singleton: public fields for compass, AI, targeting, capture,
 * camera and hero movement settings, plus a nested Debug block. Debug carries local-debug
 * selections and three Preset instances, each a set of stage, hero, costume and bot ids for a
 * manual slot, two friend slots and three enemy slots. The defaults are field initializers, so any
 * id written without one starts at 0.
 */
using UnityEngine;
using battle;

public class AcBattleParam : Singleton<AcBattleParam>
{
	/// <summary>
	/// One lineup of stage, hero, costume and bot ids; marked Serializable so it can be serialized
	/// as part of Debug.
	/// </summary>
	[System.Serializable]
	public class Preset
	{
		public int		stageId;
		
		public int		manualHeroId = 40;
		/// <summary>
		/// Starts at -1, while the friend and enemy costume ids below have no initializer and start
		/// at 0.
		/// </summary>
		public int		manualCostumeId = -1;
		public int		friendHeroId1 = 50;
		public int		friendHeroId2 = 60;
		public int		friendCosId1;
		public int		friendCosId2;
		public int		enemyHeroId1 = 40;
		public int		enemyHeroId2 = 50;
		public int		enemyHeroId3 = 60;
		public int		enemyCosId1;
		public int		enemyCosId2;
		public int		enemyCosId3;
		
		public int		friendBotId1 = 2;
		public int		friendBotId2 = 3;
		public int		enemyBotId1 = 1;
		public int		enemyBotId2 = 2;
		public int		enemyBotId3 = 3;
	}
	
	[System.Serializable]
	public class Debug
	{
		public int		STAGE_SELECT = 6;			// ローカルデバッグ時のスクリプト上のステージ選択(レベルインスペクタ指定できないScript生成時選択)
		
		public int		HERO_SELECT = 40;		// ローカルデバッグ時のインターフェイス用操作プレイヤー製作時に使用. 
		public int		COSTUME_SELECT;
		public int		AI_HERO_SELECT = 40;		// ローカルデバッグ時のインターフェイス用操作プレイヤー製作時に使用. 
		public int		AI_COS_SELECT;
		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		public string	AI_SELECT = string.Empty;	// ローカルデバッグ時のインターフェイス用操作プレイヤー製作時に使用. 
		public int		GROUP_ID;
		
		/// <summary>
		/// All three presets are built here with the same Preset defaults, so each one is non-null
		/// unless it is replaced.
		/// </summary>
		public Preset	preset1	= new Preset();
		public Preset	preset2	= new Preset();
		public Preset	preset3 = new Preset();
	}
	
	public float	COMPASS_BUTTON_ROTATE	= 60;
	
	// AI用パラメーター
	public float	AI_TARGET_UI_RANGE_RATIO		= 2.0f;
	public float	AI_IGNORE_INPUT_DASH_ANGLE_HALF	= 60f;

	public float AUTO_ATTACK_TARGET_ANGLE_PENALTY = 10f;

	/// <summary>
	/// Static, so one value is shared by all code that reads it, and Unity does not serialize it
	/// with the instance fields.
	/// </summary>
	public static float	HERO_LOOKIK_WEIGHT_INTER		= 2f;	// 何秒で戻りきるか

	public float	SKILL_TARGET_ANGLE_LIMIT		= 50.0f;		// ターゲット判定に入る最大角度度

	public float CAPTURE_NEUTRAL_LAND_TIME		= 9f;
	public float CAPTURE_ENEMY_LAND_TIME		= 9f;
	public float CAPTURE_BARRIER_COOLDOWN_TIME	= 8;
	
	public float CAPTURE_GUARD_AREA_SIZE_MIN	= 2f;	// 制圧地ガード範囲(範囲計算の都合)
	
	// カメラ
	public float CAMERA_HERO_TELEPORT_INTER = 3f;
	public float CAMERA_HERO_RESPAWN_INTER = 4f;
	public float CAMERA_HERO_LOOK_ROTATION_INTER = 15f;
	public float CAMERA_HERO_ROTATION_INTER = 15f;
	public float CAMERA_HERO_CHANGE_TARGET_POS_INTER = 12f;
	public float CAMERA_HERO_FINISH_TIME = 1f;
	
	public float HERO_PULL_POS_INTER = 6f;
	public float HERO_PULL_POS_MARGIN = 1f;
	
	public float HERO_BACKWARD_MOVE_ANGLE = 150;

	/// <summary>
	/// Built inline, so debug and its presets can be read without a null check unless they are
	/// replaced.
	/// </summary>
	public Debug debug = new Debug();
}
