/*
 * Attaches hero special-skill aura and unleash effect components to a battle player's linked hero
 * object, and supplies them with tuning parameters held on this singleton. The static entry points
 * do nothing when the singleton is absent. Once the stage is ready and the stage hero color
 * setting exists, Update copies its shadow colors into two of the parameter objects, one time
 * only. Those are the same instances that later aura SetParam calls receive.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 生成時に初期設定が必要なエフェクトを設定するクラス
/// </summary>
public class AcBattleFxSetupper : Singleton<AcBattleFxSetupper> {
	/// <summary>
	/// ヒーロー必殺技クラスのパラメータ構造体
	/// </summary>
	[SerializeField]
	private AcBattleFxHeroExecSkillParam m_heroExecSkillParam = null;

	/// <summary>
	/// Second parameter set. GetAuraColor reads its aura colors for both groups, and Update
	/// overwrites its shadow color with the stage's non-bloom value.
	/// </summary>
	[SerializeField]
	private AcBattleFxHeroExecSkillParam m_heroExecSkillParamLow = null;

	/// <summary>
	/// Third parameter set, passed to each aura with the other two. Update never writes to it.
	/// </summary>
	[SerializeField]
	private AcBattleFxHeroExecSkillParam m_heroExecSkillParamNonHdr = null;

	/// <summary>
	/// ヒーロー必殺技のオーラ実体
	/// </summary>
	private List<AcBattleFxHeroExecSkillAura> m_auraList = new List<AcBattleFxHeroExecSkillAura>();

	/// <summary>
	/// マップとタイムラインに対する色変更の状態
	/// </summary>
	private enum EMapSettingAdaptState {
		None,
		Complete
	}   // EMapSettingAdaptState

	/// <summary>
	/// マップとタイムラインに対する色変更の状態
	/// </summary>
	private EMapSettingAdaptState m_mapSettingAdaptState = EMapSettingAdaptState.None;

	/// <summary>
	/// ヒーロー必殺技のオーラの関連付け
	/// </summary>
	/// <param name="aBattlePlayer">関連付けでデータ参照に使用するプレイヤー</param>
	public static void SetupAura(AcBattlePlayer aBattlePlayer) {
		// If the singleton does not exist yet or has been destroyed, setup is skipped silently and
		// no component is added.
		if(!Singleton< AcBattleFxSetupper >.IsValid) {
			return;
		}

		Singleton< AcBattleFxSetupper >.Instance._setupAura(aBattlePlayer);
	}   // SetupAura()

	/// <summary>
	/// ヒーロー解放エフェクトの関連付け
	/// </summary>
	/// <param name="aBattlePlayer">関連付けでデータ参照に使用するプレイヤー</param>
	public static void SetupUnleash(AcBattlePlayer aBattlePlayer) {
		if(!Singleton< AcBattleFxSetupper >.IsValid) {
			return;
		}

		Singleton< AcBattleFxSetupper >.Instance._setupUnleash(aBattlePlayer);
	}   // SetupUnleash()

	/// <summary>
	/// カラー情報の取得
	/// </summary>
	/// <param name="aGroupId">取得する陣営</param>
	public static Color GetAuraColor(int aGroupId) {
		// With no singleton, white is returned so callers still get a color.
		if(!Singleton< AcBattleFxSetupper >.IsValid) {
			return Color.white;
		}

		// Only Blue gets the blue color. Every other group id, including invalid ones, gets red.
		if(aGroupId == ( int )EGroupId.Blue) {
			return Singleton< AcBattleFxSetupper >.Instance.m_heroExecSkillParamLow.SpecialAuraColorBlue;
		} else {
			return Singleton< AcBattleFxSetupper >.Instance.m_heroExecSkillParamLow.SpecialAuraColorRed;
		}
	}   // GetAuraColor()

	/// <summary>
	/// 破棄コールバック
	/// </summary>
	protected override void OnDestroy() {
		// Only the list's references are dropped here. The aura components stay on their hero
		// objects.
		m_auraList.Clear();

		base.OnDestroy();
	}   // OnDestroy()
	
	/// <summary>
	/// ヒーロー必殺技のオーラの関連付け
	/// </summary>
	/// <param name="aBattlePlayer">関連付けでデータ参照に使用するプレイヤー</param>
	private bool _setupAura(AcBattlePlayer aBattlePlayer) {
		if(aBattlePlayer == null) {
			return false;
		}

		// A player without a linked hero has no object to carry the effect, so false is returned.
		if(!aBattlePlayer.IsHeroControllerLinked()) {
			return false;
		}

		// Each call adds a new component, so two calls for the same player leave two auras on the
		// hero object and two entries in the list.
		AcBattleFxHeroExecSkillAura fx_skill_aura = aBattlePlayer.HeroLink.gameObject.AddComponent< AcBattleFxHeroExecSkillAura >();
		if(fx_skill_aura == null) {
			return false;
		}

		// True only for the Blue group. It is passed as the last SetParam argument.
		bool a_enemy = aBattlePlayer.GroupId == ( int )EGroupId.Blue;
		fx_skill_aura.SetParam(aBattlePlayer.IsOwner(), m_heroExecSkillParam, m_heroExecSkillParamLow, m_heroExecSkillParamNonHdr, a_enemy);
		aBattlePlayer.BattlePlayerEffectHolder.RegistBattleFxHeroExecSkillAura(fx_skill_aura);

		// This list is only cleared in OnDestroy. Unleash components below are not added to it.
		m_auraList.Add(fx_skill_aura);

		return true;
	}   // _setupAura()

	private bool _setupUnleash(AcBattlePlayer aBattlePlayer) {
		if(aBattlePlayer == null) {
			return false;
		}

		if(!aBattlePlayer.IsHeroControllerLinked()) {
			return false;
		}

		AcBattleFxHeroUnleash effect_hero_unleash = aBattlePlayer.HeroLink.gameObject.AddComponent< AcBattleFxHeroUnleash >();
		if(effect_hero_unleash == null) {
			return false;
		}

		// The shared prefab is looked up by name. The factory singleton's instance is used without
		// a validity check, so it must already exist.
		GameObject go_layers = Singleton<AcBattleFactory>.Instance.GetEffectPrefab("fx_hero_unleash00");

		effect_hero_unleash.SetParam(aBattlePlayer, go_layers);
		aBattlePlayer.BattlePlayerEffectHolder.RegistBattleFxHeroUnleash(effect_hero_unleash);
		return true;
	}   // _setupUnleash()
	
	/// <summary>
	/// 更新コールバック
	/// </summary>
	private void Update() {
		// After the shadow colors have been copied, every later frame returns here.
		if(m_mapSettingAdaptState == EMapSettingAdaptState.Complete) {
			return;
		}

		if(!AcBattleController.IsReadyStage()) {
			return;
		}

		if(!Singleton< AcStageHeroColorSetting >.IsValid) {
			return;
		}

		// The bloom shadow goes to the main set and the non-bloom shadow to the low set. Both
		// readiness checks above must pass in the same frame, in whatever order they became true.
		m_heroExecSkillParam.ShadowColor = AcStageHeroColorSetting.GetShadowColorBloom();
		m_heroExecSkillParamLow.ShadowColor = AcStageHeroColorSetting.GetShadowColorNonBloom();

		m_mapSettingAdaptState = EMapSettingAdaptState.Complete;
	}   // Update()
}   // AcBattleFxSetupper
