/*
 * Tints the stage's materials and fog toward a skill color for a hero special skill and fades them
 * back afterwards. A state table, ticked every frame with the game timer's delta, waits in
 * WaitStageLoad until the battle stage is ready. It then wraps materials found under the StageRoot
 * and LandList objects in color controllers, records the fog color, and moves to Ready. SetColor,
 * RevertColor and the skill coroutine all work on that controller list and the saved fog color.
 * Before collection the list is empty, so they only change the fog. OnDestroy disposes every
 * controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// マップのベースカラーを操作するクラス
/// </summary>
public class AcBattleFxStageBaseColor : Singleton<AcBattleFxStageBaseColor> {
	/// <summary>
	/// 管理対象のマテリアルパラメータクラスリスト
	/// </summary>
	List< AcMaterialColorController> m_materialInfoList;

	/// <summary>
	/// 必殺技発動カラー
	/// </summary>
	[SerializeField]
	private Color m_heroSkillColor = Color.black;

	/// <summary>
	/// 必殺技発動遷移時間
	/// </summary>
	[SerializeField]
	private float m_heroSkillInDuration = 0.5f;

	/// <summary>
	/// 必殺技発動保持時間
	/// </summary>
	[SerializeField]
	private float m_heroSkillKeepDuration = 1.0f;

	/// <summary>
	/// 必殺技発動終了時間
	/// </summary>
	[SerializeField]
	private float m_heroSkillOutDuration = 0.5f;

	/// <summary>
	/// 状態
	/// </summary>
	private enum EState {
		Exception,
		WaitStageLoad,
		Ready,
		Ignore
	}   // EState

	/// <summary>
	/// イベント
	/// </summary>
	private enum EEvent {
		StageLoadComplete,
		Rematch,
		EndBattle
	}   // EEvent

	/// <summary>
	/// 状態管理構造体
	/// </summary>
	private LcStateTableTask< EState, EEvent > m_stateTableTask;

	/// <summary>
	/// デフォルトの霧の色
	/// </summary>
	private Color m_defaultColorFog;

	/// <summary>
	/// スカイボックスのマテリアル
	/// </summary>
	private AcMaterialColorController m_matInfoSkybox;

	/// <summary>
	/// 再戦
	/// </summary>
	public static bool Rematch() {
		// From both registered states the table sends this event to Exception, a state with no
		// task registered here.
		if(!Singleton< AcBattleFxStageBaseColor >.IsValid) {
			return false;
		}

		Singleton< AcBattleFxStageBaseColor >.Instance.m_stateTableTask.TransitionState(EEvent.Rematch);

		return true;
	}   // Rematch()

	/// <summary>
	/// バトル終了
	/// </summary>
	public static bool EndBattle() {
		if(!Singleton< AcBattleFxStageBaseColor >.IsValid) {
			return false;
		}

		// Like Rematch, this leads to Exception from both WaitStageLoad and Ready.
		Singleton< AcBattleFxStageBaseColor >.Instance.m_stateTableTask.TransitionState(EEvent.EndBattle);

		return true;
	}   // EndBattle()

	/// <summary>
	/// マップのベースカラーを変更する
	/// </summary>
	/// <param name="aColor">変更カラー</param>
	public static bool SetColor(Color aColor) {
		if(!Singleton< AcBattleFxStageBaseColor >.IsValid) {
			return false;
		}

		return Singleton< AcBattleFxStageBaseColor >.Instance._setColor(aColor);
	}   // SetColor()

	/// <summary>
	/// マップのベースカラーを元に戻す
	/// </summary>
	public static bool RevertColor() {
		if(!Singleton< AcBattleFxStageBaseColor >.IsValid) {
			return false;
		}

		return Singleton< AcBattleFxStageBaseColor >.Instance._revertColor();
	}   // RevertColor()

	/// <summary>
	/// ヒーロー必殺技の発動
	/// </summary>
	public static bool ExecHeroSkill() {
		if(!Singleton< AcBattleFxStageBaseColor >.IsValid) {
			return false;
		}

		return Singleton< AcBattleFxStageBaseColor >.Instance._execHeroSkill();
	}   // ExecHeroSkill()

	/// <summary>
	/// 破棄コールバック
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();

		// Each controller is disposed before the list is cleared. The list is created in Awake, so
		// Awake must have run first.
		for(int i = 0; i < m_materialInfoList.Count; i++) {
			m_materialInfoList[i].Dispose();
		}

		m_materialInfoList.Clear();
	}   // OnDestroy()

	/// <summary>
	/// 起動コールバック
	/// </summary>
	protected override void Awake() {
		base.Awake();

		//各メンバの初期化
		_initializeMember();
		
	}   // Awake()

	/// <summary>
	/// 各メンバの初期化
	/// </summary>
	private void _initializeMember() {
		m_materialInfoList = new List< AcMaterialColorController >();

		// Of the transitions registered below, only StageLoadComplete from WaitStageLoad reaches
		// Ready. Every other listed event, in either state, goes to Exception.
		m_stateTableTask = new LcStateTableTask< EState, EEvent >(EState.Exception, EState.Ignore);

		//状態遷移を登録
		//WaitStageLoad状態
		m_stateTableTask.RegistStateTransition(EState.WaitStageLoad
			, EEvent.StageLoadComplete, EState.Ready
			, EEvent.Rematch, EState.Exception
			, EEvent.EndBattle, EState.Exception);

		//Ready状態
		m_stateTableTask.RegistStateTransition(EState.Ready
			, EEvent.StageLoadComplete, EState.Exception
			, EEvent.Rematch, EState.Exception
			, EEvent.EndBattle, EState.Exception);

		//状態遷移タスクを登録
		//WaitStageLoad状態
		m_stateTableTask.RegistStateTask(EState.WaitStageLoad, null, null
			, ( float aDt ) => {
				// Polled every frame. Nothing is collected until the stage reports ready, so the
				// state stays WaitStageLoad until then.
				if(!AcBattleController.IsReadyStage()) {
					return;
				}

				GameObject go_stage_root = GameObject.Find("StageRoot");
				if(go_stage_root != null) {
					// Passing true includes inactive children, so renderers that are hidden at
					// load time are still collected.
					Renderer[] aRendererArray = go_stage_root.GetComponentsInChildren< Renderer >(true);

					foreach(Renderer renderer in aRendererArray) {
						// Each shared material of each renderer gets its own controller.
						// Controllers that SetMaterial rejects are disposed and skipped.
						foreach(Material material in renderer.sharedMaterials) {
							AcMaterialColorController material_info = new AcMaterialColorController();

							if(!material_info.SetMaterial(material)) {
								material_info.Dispose();
								continue;
							}

							material_info.SetRenderer(renderer);
							m_materialInfoList.Add(material_info);
						}
					}

					//デフォルトの色を取得
					m_defaultColorFog = RenderSettings.fogColor;
				}

				GameObject go_land_list = GameObject.Find("LandList");
				if(go_land_list != null) {
					Renderer[] aLandRendererArray = go_land_list.GetComponentsInChildren< Renderer >(true);

					foreach(Renderer renderer in aLandRendererArray) {
						AcMaterialColorController material_info = new AcMaterialColorController();

						// Land renderers use the renderer overload of SetMaterial with false, and
						// no SetRenderer call follows.
						if(!material_info.SetMaterial(renderer, false)) {
							material_info.Dispose();
							continue;
						}

						m_materialInfoList.Add(material_info);
					}
				}
		
				// This fires even when neither object was found. In that case the list stays empty
				// and the saved fog keeps its default value.
				m_stateTableTask.TransitionState(EEvent.StageLoadComplete);
			}, null);
		
		//Ready状態
		m_stateTableTask.RegistStateTask(EState.Ready, null, null
			, ( float aDt ) => {
				// Ready does nothing per frame. The collected list is kept until destruction.
				return;
			}, null);

		m_stateTableTask.SetInitialState(EState.WaitStageLoad);
	}   // _initializeMember()

	/// <summary>
	/// アップデートコールバック
	/// </summary>
	private void Update() {
		// The state table runs on the game timer's delta, while the skill coroutine advances by
		// Time.deltaTime.
		m_stateTableTask.Update(AcTimer.GetTimer(TIMER.GAME).deltaTime);
	}   // Update()

	/// <summary>
	/// マップのベースカラーを変更する
	/// </summary>
	/// <param name="aColor">変更カラー</param>
	private bool _setColor(Color aColor) {
		for(int i = 0; i < m_materialInfoList.Count; i++) {
			m_materialInfoList[i].SetColor(aColor);
		}

		// Fog takes the same color as the materials.
		RenderSettings.fogColor = aColor;
		return true;
	}	//_setColor()

	/// <summary>
	/// マップのベースカラーを元に戻す
	/// </summary>
	private bool _revertColor() {
		for(int i = 0; i < m_materialInfoList.Count; i++) {
			m_materialInfoList[i].RevertColor();
		}

		// Restores the fog color captured at stage load.
		RenderSettings.fogColor = m_defaultColorFog;
		return true;
	}	//_revertColor()
	
	/// <summary>
	/// ヒーロー必殺技の発動
	/// </summary>
	private bool _execHeroSkill() {
		// Stopping by name first means a skill that fires mid-effect restarts the sequence from
		// the beginning instead of running two fades at once.
		StopCoroutine("_crtnExecHeroSkill");
		StartCoroutine("_crtnExecHeroSkill");

		return true;
	}   // _execHeroSkill()

	/// <summary>
	/// ヒーロー必殺技の発動コルーチン
	/// </summary>
	private IEnumerator _crtnExecHeroSkill() {
		// Waits one frame before changing any colors.
		yield return 0;

		float duration = m_heroSkillInDuration;
		float elapsed = 0.0f;
		Color toColor = m_heroSkillColor;

		for(int i = 0; i < m_materialInfoList.Count; i++) {
			// Controllers flagged IsDefaultColor store their current color as DefaultColor before
			// the fade begins.
			if(m_materialInfoList[i].IsDefaultColor) {
				m_materialInfoList[i].DefaultColor = m_materialInfoList[i].GetColor();
			}
		}

		//発動
		while(elapsed <= duration) {
			// Example: with duration 0.5 and 0.2 s frames, the ratios are 0, 0.4 and 0.8, then
			// elapsed reaches 0.6 and the loop ends. The last ratio can fall short of 1.
			float ratio = elapsed / duration;

			for(int i = 0; i < m_materialInfoList.Count; i++) {		
				m_materialInfoList[i].SetLerpColor(ratio, toColor);
			}

			RenderSettings.fogColor = Color.Lerp(m_defaultColorFog, toColor, ratio);

			elapsed += Time.deltaTime;
			yield return 0;
		}

		// The skill color is held for m_heroSkillKeepDuration seconds before fading back.
		WaitForSeconds wait_for_seconds = new WaitForSeconds(m_heroSkillKeepDuration);
		//保持
		yield return wait_for_seconds;

		duration = m_heroSkillOutDuration;
		elapsed = 0.0f;

		//終了
		while(elapsed <= duration) {
			float ratio = elapsed / duration;

			for(int i = 0; i < m_materialInfoList.Count; i++) {
				// The extra false argument is the only difference from the fade-in call. Meanwhile
				// the fog lerps from the skill color back to the saved default.
				m_materialInfoList[i].SetLerpColor(ratio, toColor, false);
			}

			RenderSettings.fogColor = Color.Lerp(toColor, m_defaultColorFog, ratio);

			elapsed += Time.deltaTime;
			yield return 0;
		}

		//ベースの色に戻す
		RevertColor();
	}   // _crtnExecHeroSkill()
}   // AcBattleFxStageBaseColor
