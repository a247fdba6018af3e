/*
 * Runs the capture tutorial as a chain of coroutine stages. Each public method starts one stage
 * and returns a subject that emits once and then completes when that stage ends. Setup spawns a
 * scripted enemy and resets every land. The look stage walks that enemy onto a land, waits out its
 * capture, then removes it. The dash, approach and capture stages update a progress bar each
 * frame. The look stage needs the enemy from setup and clears it, and the completion stage reads
 * the land already being captured, so the stages run in order.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 拠点占領チュートリアル.
/// </summary>
public class AcBattleCaptureTutorial : AcBattleTutorialBase {
	#region EditScene

	/// <summary>
	/// Hero and costume ids copied into the dummy enemy's data by CreateDummyPlayerInfo.
	/// </summary>
	[SerializeField]
	int m_enemyHeroId = 50; // エネミー

	[SerializeField]
	int m_enemyCostumeId;

	[SerializeField]
	Transform m_transPlayerPosition;

	/// <summary>
	/// Enemy spawn point; the mover is first aimed here, so the enemy holds still until the look
	/// stage retargets it to the capture point and then the away point.
	/// </summary>
	[SerializeField]
	Transform m_transEnemyFirstPosition;

	[SerializeField]
	Transform m_transEnemyCapturePosition;

	[SerializeField]
	Transform m_transEnemyAwayPosition;

	[SerializeField]
	CameraParam m_enemyLookParam;

	/// <summary>
	/// Total path length, in world units, the player must cover in the dash stage; it is the
	/// denominator of the progress rate.
	/// </summary>
	[SerializeField]
	float m_needDashDistance = 20.0f;

	#endregion // EditScene

	/// <summary>
	/// Set by the dummy-creation callback in setup and nulled when the look stage removes the
	/// enemy.
	/// </summary>
	AcBattleHeroMoveToPosition m_enemyPosition;
	AcBattleHeroControl m_enemyHero;

	/// <summary>
	/// Each subject marks the end of one stage by emitting a single value and then completing.
	/// </summary>
	Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();
	Subject<Unit> onLookEnemyCaptureSubject = new Subject<Unit>();
	Subject<Unit> onInputDashSubject = new Subject<Unit>();
	Subject<Unit> onWaitCaptureBeginSubject = new Subject<Unit>();
	Subject<Unit> onWaitCaptureCompleteSubject = new Subject<Unit>();

	/// <summary>
	/// False only while the dummy enemy is being created, so CanSkip returns false during that
	/// wait.
	/// </summary>
	bool m_canSkip = true;

	/// <summary>
	/// Optional guide; when set, the dash and approach stages hide it while the stick is in use and
	/// show it otherwise.
	/// </summary>
	AcTutorialGuide m_guideCacheStick = null;
	public AcTutorialGuide GuideCacheStick { set { m_guideCacheStick = value; } }

	/// <summary>
	/// セットアップ.
	/// </summary>
	public UniRx.IObservable<Unit> SetupTutorial()
	{
		// The coroutine runs up to its first yield inside StartCoroutine; the subject is returned
		// right after and signals later.
		StartCoroutine(StateSetup());
		return this.onSetupCompleteSubject;
	}

	/// <summary>
	/// 敵が拠点を占領しているところを見せる.
	/// </summary>
	public UniRx.IObservable<Unit> LookEnemyCapture()
	{
		StartCoroutine(StateLookEnemyCapture());
		return this.onLookEnemyCaptureSubject;
	}

	/// <summary>
	/// ダッシュ入力.
	/// </summary>
	public UniRx.IObservable<Unit> InputDash(AcTutorialProgressBar aProgress)
	{
		StartCoroutine(StateInputDash(aProgress));
		return this.onInputDashSubject;
	}

	/// <summary>
	/// 占領待ち開始.
	/// </summary>
	public UniRx.IObservable<Unit> WaitCaptureBegin(AcTutorialProgressBar aProgress)
	{
		StartCoroutine(StateWaitCaptureBegin(aProgress));
		return this.onWaitCaptureBeginSubject;
	}

	/// <summary>
	/// 占領待ち完了.
	/// </summary>
	public UniRx.IObservable<Unit> WaitCaptureComplete(AcTutorialProgressBar aProgress)
	{
		StartCoroutine(StateWaitCaptureComplete(aProgress));
		return this.onWaitCaptureCompleteSubject;
	}

	public override bool CanSkip() { return m_canSkip; }

	/// <summary>
	/// セットアップ.
	/// </summary>
	IEnumerator StateSetup()
	{
		// ヒーローが生成されるのを待つ
		while(AcBattleController.GetManualPlayer() == null)
		{
			yield return null;
		}

		// Stick input stays off until the dash stage turns it back on.
		AcBattleController.DisableStickInput();
		AcBattleController.ShowAllStageLand();
		AcBattleController.ChangeStageLands(4);
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();

		// スキル、カードを非表示
		AcBattleDeckHeroManager.BlockSpecialSkill(true);
		AcBattleDeckCardManager.BlockCardEquip(true);
		AcBattleDeckCardManager.BlockCardSkill(true);

		AcBattleGuiChat.SetIsActive(false);
		AcBattleGuiStageLandNameManager.SetIsVisible(false);
		AcBattleGuiBaseDestruction.RefreshView();
		AcBattleGuiBaseDestruction.SetIsFlashEnable(false);
		AcBattlePlayerManager.SetIsEnableSpecial(false);
		AcBattleGuiTutorialSkipButton.SetIsEnable(true);

		// エネミーを生成完了まで待つ
		{
			bool isEnd = false;
			// Skipping is blocked until the first callback below sets the flag back to true.
			m_canSkip = false;
			AcBattleController.GetTutorialManager().CreateDummyPlayer(
				this.CreateDummyPlayerInfo(),
				this.m_transEnemyFirstPosition.position,
				this.m_transEnemyFirstPosition.rotation,
				(ctrl) => 
				{
					ctrl.SetIsScriptControllableAI(true);
					// The added mover is aimed at the spawn point, so the enemy stays put until
					// the look stage changes its target.
					this.m_enemyPosition = ctrl.gameObject.AddComponent<AcBattleHeroMoveToPosition>();
					this.m_enemyPosition.TargetPosition = this.m_transEnemyFirstPosition.position;
					this.m_enemyHero = ctrl;
					isEnd = true;
					m_canSkip = true;
				},
				(ctrl) =>
				{
					ctrl.SetIsScriptControllableAI(true);
				} );
			// Only the first callback sets isEnd, so this loop waits for that one.
			while(!isEnd){ yield return null; }
		}

		// プレイヤー側を移動して、チーム移動用カメラからプレイヤー視点にする
		hero.Warp(this.m_transPlayerPosition.position, this.m_transPlayerPosition.rotation);
		AcBattleController.SetPlayerCameraFromTeamCamera(null);

		// 2フレーム待つ
		{
			WaitForFixedUpdate wait = new WaitForFixedUpdate();
			yield return wait;
			yield return wait;
		}

		// 全ての地点の名前を表示する
		List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
		int land_num = lands.Count;
		for(int i = 0; i < land_num; ++i)
		{
			// Capture state is reset on every land before its name label is registered, and the
			// key-colour effect is refreshed after that reset.
			lands[i].ResetCaptureLand();
			AcBattleGuiStageLandNameManager.RegistStageLand(lands[i]);
			AcBattleGuiStageLandNameManager.SetIsVisibleId(true, (EStageLandId)lands[i].LandId);
			
			AcStageLandFxKeyColor fx = lands[i].GetComponentInChildren<AcStageLandFxKeyColor>();
			if(fx != null)
			{
				fx.UpdateColor();
			}
		}

		// トランジットが終わったら、Doオペレーション
		Singleton<AcSceneManager>.Instance.PlayOpenTransitionAsObservable()
			.Subscribe(_ =>
				{
					// Setup completion is signalled only when the open transition emits, not when
					// the loop above finishes.
					this.onSetupCompleteSubject.OnNext(Unit.Default);
					this.onSetupCompleteSubject.OnCompleted();
				} );
	}

	/// <summary>
	/// 敵が拠点を占領しているところを見せる.
	/// </summary>
	IEnumerator StateLookEnemyCapture()
	{
		// The tutorial camera holds the enemy view for 2 s, then the player camera is pointed at
		// the enemy hero using that hero's current camera parameters.
		SetTutorialCamera(this.m_enemyLookParam);

		yield return new WaitForSeconds(2.0f);

		AcBattleController.SetPlayerCameraParam(this.m_enemyHero, this.m_enemyHero.GetCurrentCameraParam());

		// Retargeting the mover sends the enemy to the capture point.
		this.m_enemyPosition.TargetPosition = this.m_transEnemyCapturePosition.position;

		// Two loops: first wait for the enemy's capture to start, then for it to stop, whatever
		// ends it.
		while(!this.m_enemyHero.Hero.IsLandCapturing())
		{
			yield return null;
		}

		while(this.m_enemyHero.Hero.IsLandCapturing())
		{
			yield return null;
		}

		yield return new WaitForSeconds(3.0f);

		// After 3 s the enemy is sent away, and the camera returns to the manual player with its
		// target rotation set to the hero's facing.
		this.m_enemyPosition.TargetPosition = this.m_transEnemyAwayPosition.position;
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		AcBattleController.SetPlayerCameraParam(hero, hero.GetCurrentCameraParam());
		AcBattleController.SetBattleCameraTargetRotation(hero.Hero.trans.rotation);

		yield return new WaitForSeconds(3.0f);

		// The enemy leaves the battle object area before all dummies are removed; both fields are
		// nulled, so this stage needs a fresh setup to run again.
		AcBattleController.LeaveEnteredBattleObjectArea(this.m_enemyHero);
		this.m_enemyHero = null;
		this.m_enemyPosition = null;
		AcBattleController.GetTutorialManager().RemoveAllDummyPlayer();

		yield return new WaitForSeconds(2.0f);

		this.onLookEnemyCaptureSubject.OnNext(Unit.Default);
		this.onLookEnemyCaptureSubject.OnCompleted();
	}

	/// <summary>
	/// ダッシュ入力.
	/// </summary>
	IEnumerator StateInputDash(AcTutorialProgressBar aProgress)
	{
		// For this stage stick and dash input are on and move input is off, and capture-area
		// objects stay inactive until the approach stage re-enables them.
		AcBattleController.EnableStickInput();
		AcBattleController.EnableDashInput();
		AcBattleController.DisableMoveInput();

		this.SetEnableCaptureAreaAllLand(false);

		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		float amountDahsDistance = 0.0f;
		aProgress.SetMaxParam("100");
		aProgress.SetParamFormat("{0}");
		aProgress.SetParam(0.0f, 0);

		// Progress is summed path length, not displacement: the position is sampled before the
		// yield and compared after it, so back-and-forth motion counts. With 20 needed and 0.5 per
		// frame, 10 frames cover 5, rate 0.25, shown as 25. The last frame can overshoot, e.g.
		// 20.3 gives 101, which the call after the loop resets to 1 and 100.
		while(amountDahsDistance < m_needDashDistance)
		{
			Vector3 pos = hero.Hero.trans.position;
			yield return null;
			float dist = Vector3.Distance(pos, hero.Hero.trans.position);
			amountDahsDistance += dist;
			float rate = amountDahsDistance / this.m_needDashDistance;
			aProgress.SetParam(rate, (int)(rate * 100.0f));

			// ガイド制御
			if (m_guideCacheStick != null)
			{
				if (AcBattleController.IsInputStick())
				{
					m_guideCacheStick.SetIsShowGuide(false);
				}else
				{
					m_guideCacheStick.SetIsShowGuide(true);
				}
			}
		}
		aProgress.SetParam(1.0f, 100);

		// Dash input goes off here; the approach stage turns it on again together with move input.
		AcBattleController.DisableDashInput();

		this.onInputDashSubject.OnNext(Unit.Default);
		this.onInputDashSubject.OnCompleted();
	}

	/// <summary>
	/// 占領待ち開始.
	/// </summary>
	IEnumerator StateWaitCaptureBegin(AcTutorialProgressBar aProgress)
	{
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		AcBattleController.EnableDashInput();
		AcBattleController.EnableMoveInput();

		this.SetEnableCaptureAreaAllLand(true);

		// 最も近い地点の距離を測る
		List<AcStageLandArea> areas = new List<AcStageLandArea>();
		
		// max_dist starts as the nearest edge gap at the start of the stage and becomes the
		// progress denominator.
		float max_dist = float.MaxValue;
		{
			List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
			float max_dist2 = float.MaxValue;
			for(int i= 0; i < lands.Count; ++i)
			{
				AcStageLandArea area = lands[i].CaptureArea;
				if(area != null)
				{
					areas.Add(area);
					// Edge gap is centre distance minus both radii: centres 35 apart with radii 1
					// and 4 give 30. Lands without a capture area are skipped and never tracked.
					float area_dist = Vector3.Distance(hero.Hero.trans.position, area.transform.position);
					area_dist -= hero.Hero.Radius + area.Radius;
					if(area_dist < max_dist2)
					{
						max_dist2 = area_dist;
					}
				}
			}
			max_dist = max_dist2;
		}

		aProgress.SetMaxParam("100");
		// "{0:#}" shows a rounded whole number and prints 0 as an empty string.
		aProgress.SetParamFormat("{0:#}");
		aProgress.SetParam(0.0f, 0.0f);

		// Runs until the manual player starts capturing, and recomputes the nearest gap after each
		// frame.
		while(!hero.Hero.IsLandCapturing())
		{
			yield return null;

			float near_land_dist = float.MaxValue;
			for(int i= 0; i < areas.Count; ++i)
			{
				AcStageLandArea area = areas[i];
				float area_dist = Vector3.Distance(hero.Hero.trans.position, area.transform.position);
				area_dist -= hero.Hero.Radius + area.Radius;
				if(area_dist < near_land_dist)
				{
					near_land_dist = area_dist;
				}
			}

			// If the player gets farther away than the current denominator, the denominator grows
			// to that gap, so the rate becomes 0 rather than negative.
			if(max_dist < near_land_dist)
			{
				max_dist = near_land_dist;
			}

			// With max_dist 30 and nearest gap 12, rate is 1 - 12/30 = 0.6, shown as 60. A
			// negative gap while overlapping pushes the rate above 1, and only the displayed
			// number is clamped.
			float rate = 1.0f - (near_land_dist / max_dist);
			aProgress.SetParam(rate, Mathf.Clamp(rate * 100.0f, 0.0f, 100.0f));

			// ガイド制御
			if (m_guideCacheStick != null)
			{
				if (AcBattleController.IsInputStick())
				{
					m_guideCacheStick.SetIsShowGuide(false);
				}
				else
				{
					m_guideCacheStick.SetIsShowGuide(true);
				}
			}
		}
		aProgress.SetParam(1.0f, 100.0f);

		// Move input is off during the capture wait and is restored when the capture stage ends.
		AcBattleController.DisableMoveInput();

		this.onWaitCaptureBeginSubject.OnNext(Unit.Default);
		this.onWaitCaptureBeginSubject.OnCompleted();
	}

	/// <summary>
	/// 占領待ち完了.
	/// </summary>
	IEnumerator StateWaitCaptureComplete(AcTutorialProgressBar aProgress)
	{
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		
		aProgress.SetMaxParam("100");
		aProgress.SetParamFormat("{0:#}");
		aProgress.SetParam(0.0f, 0.0f);

		// Depends on the capture begun in the approach stage: hero.TargetObj is read as the land
		// being captured.
		AcStageLand capturing_land = hero.TargetObj.GetComponent<AcStageLand>();
		// start_size is the area left to shrink at the start. With AreaSize 12 and MinAreaSize 2
		// it is 10; when AreaSize falls to 6, rate is 1 - 4/10 = 0.6.
		float start_size = capturing_land.AreaSize - capturing_land.MinAreaSize;
		while(hero.Hero.IsLandCapturing())
		{
			float rate = 1.0f - ((capturing_land.AreaSize - capturing_land.MinAreaSize) / start_size);
			// Once the land's group equals the player's group, the bar is forced full.
			if(capturing_land.GroupId == hero.Hero.GroupId)
			{
				rate = 1.0f;
			}
			aProgress.SetParam(rate, Mathf.Clamp(rate * 100.0f, 0.0f, 100.0f));
			yield return null;
		}

		aProgress.SetParam(1.0f, 100.0f);

		// Move input comes back, and the end signal follows 2 s later.
		AcBattleController.EnableMoveInput();

		yield return new WaitForSeconds(2.0f);

		this.onWaitCaptureCompleteSubject.OnNext(Unit.Default);
		this.onWaitCaptureCompleteSubject.OnCompleted();
	}

	/// <summary>
	/// 敵のデータを作る.
	/// </summary>
	structure.Player CreateDummyPlayerInfo()
	{
		// Builds the enemy record with a four-card deck, the serialized hero and costume ids,
		// group 2, and a display name taken from master text.
		structure.Player heroInfo = new structure.Player();

		structure.BattleDeckInfo deckInfo = new structure.BattleDeckInfo();
		deckInfo.card1 = new structure.CardInfo();
		deckInfo.card2 = new structure.CardInfo();
		deckInfo.card3 = new structure.CardInfo();
		deckInfo.card4 = new structure.CardInfo();

		deckInfo.card1.cardId = 100001;
		deckInfo.card2.cardId = 100002;
		deckInfo.card3.cardId = 120001;
		deckInfo.card4.cardId = 120002;

		heroInfo.heroInfo = new structure.HeroInfo();
		heroInfo.heroInfo.heroId = this.m_enemyHeroId;
		heroInfo.heroInfo.costumeNo = this.m_enemyCostumeId;
		heroInfo.battleDeckInfo = deckInfo;
		heroInfo.groupId = 2;

		// HACK：deck_index != 0 だと、 deck_info が引かれるので、特殊なものを設定。
		heroInfo.deckId = 1;

		heroInfo.user = new structure.User();
		heroInfo.user.name = AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_DUMMY_1);

		return heroInfo;
	}

	/// <summary>
	/// 地点を見ている場合に拠点占領可能エリアを表示するかどうか
	/// </summary>
	void SetEnableCaptureAreaAllLand(bool aIsEnable)
	{
		// Toggles the active state of a child named CaptureArea under each land; lands without
		// that child are skipped, and a null list does nothing.
		List<AcStageLand> lands = AcBattleController.GetAllLandPoint();

		if (lands != null)
		{
			for(int i = lands.Count - 1; i >= 0; --i)
			{
				Transform area = lands[i].trans.FindChild("CaptureArea");

				if (area != null)
				{
					area.gameObject.SetActive(aIsEnable);
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		// Land name labels are cleared only while that singleton is still valid, and the base
		// cleanup runs after.
		if (Singleton<AcBattleGuiStageLandNameManager>.IsValid) {
			Singleton<AcBattleGuiStageLandNameManager>.Instance.ClearAllLandNames();
		}
		base.OnDestroy();
	}
}
