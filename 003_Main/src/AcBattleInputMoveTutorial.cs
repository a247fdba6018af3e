/*
 * Runs the movement tutorial in four stages. Setup warps the player, sets a fixed camera and
 * slides the header and footer out. ZoomHero moves to a closer camera. ChangePlayerCamera restores
 * the player camera and slides the GUI back in. StartInputMove turns on the stick and tracks
 * walked distance on a progress bar. Each stage signals through a subject that emits once and
 * completes. Stick input stays off from setup until the move stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 移動入力チュートリアル.
/// </summary>
public class AcBattleInputMoveTutorial : AcBattleTutorialBase {
	#region EditScene

	[SerializeField]
	Transform m_transPlayerPosition;

	[SerializeField]
	CameraParam m_FirstCameraPosition;

	[SerializeField]
	CameraParam m_HeroUpCameraPosition;

	/// <summary>
	/// Path length, in world units, needed to finish the move stage; it is the denominator of the
	/// progress rate.
	/// </summary>
	[SerializeField]
	float m_needWalkDistance = 50.0f;

	#endregion // EditScene

	/// <summary>
	/// Used every frame of the move stage without a null check, so it must be assigned before
	/// StartInputMove.
	/// </summary>
	AcTutorialGuide m_guideCache = null;
	public AcTutorialGuide GuideCache { set { m_guideCache = value; } }

	Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();
	Subject<Unit> onZoomHeroCompleteSubject = new Subject<Unit>();
	Subject<Unit> onChangePlayerCameraCompleteSubject = new Subject<Unit>();
	Subject<Unit> onMoveCompleteSubject = new Subject<Unit>();

	/// <summary>
	/// セットアップ.
	/// </summary>
	public IObservable<Unit> SetupTutorial()
	{
		StartCoroutine(StateSetup());
		return this.onSetupCompleteSubject;
	}

	/// <summary>
	/// ヒーローを寄せる.
	/// </summary>
	public IObservable<Unit> ZoomHero()
	{
		StartCoroutine(StateZoomHero());
		return this.onZoomHeroCompleteSubject;
	}

	/// <summary>
	/// プレイヤーカメラに切り替え.
	/// </summary>
	public IObservable<Unit> ChangePlayerCamera()
	{
		StartCoroutine(StateChangePlayerCamera());
		return this.onChangePlayerCameraCompleteSubject;
	}

	/// <summary>
	/// 移動入力.
	/// </summary>
	public IObservable<Unit> StartInputMove(AcTutorialProgressBar aProgress)
	{
		StartCoroutine(StateInputMove(aProgress));
		return this.onMoveCompleteSubject;
	}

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

		AcBattleController.DisableStickInput();
		AcBattleController.HideAllStageLand();
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();

		// スキル、カードを非表示
		AcBattleDeckHeroManager.BlockSpecialSkill(true);
		AcBattleDeckCardManager.BlockCardEquip(true);
		AcBattleDeckCardManager.BlockCardSkill(true);

		AcBattleGuiChat.SetIsActive(false);
		AcBattleGuiStageLandNameManager.SetIsVisible(false);
		AcBattlePlayerManager.SetIsEnableSpecial(false);
		AcBattleGuiTutorialSkipButton.SetIsEnable(true);

		// プレイヤー移動
		hero.Warp(this.m_transPlayerPosition.position, this.m_transPlayerPosition.rotation);
		CameraParam cam = this.m_FirstCameraPosition;
		SetTutorialCamera(cam);

		AcBattleController.SkipPlyaerCameraInterporlation();


		//GUIOff
		AcBattleGuiFooter.SlideOut( true );
		// Header and footer stay out until ChangePlayerCamera slides them back in.
		AcBattleGuiHeader.SlideOut();

		// トランジットが終わったら、Doオペレーション
		Singleton<AcSceneManager>.Instance.PlayOpenTransitionAsObservable()
			.Subscribe(_ =>
				{
					this.onSetupCompleteSubject.OnNext(Unit.Default);
					this.onSetupCompleteSubject.OnCompleted();
				} );
	}

	/// <summary>
	/// ヒーローを寄せる.
	/// </summary>
	IEnumerator StateZoomHero()
	{
		CameraParam cam = this.m_HeroUpCameraPosition;
		SetTutorialCamera(cam);

		yield return new WaitForSeconds(2.0f);

		this.onZoomHeroCompleteSubject.OnNext(Unit.Default);
		this.onZoomHeroCompleteSubject.OnCompleted();
	}

	/// <summary>
	/// プレイヤーカメラに切り替え
	/// </summary>
	IEnumerator StateChangePlayerCamera()
	{
		// The player camera is restored and the GUI slides in; the subject fires 2 s later.
		AcBattleController.SetPlayerCamera(null);

		//GUIOn
		AcBattleGuiFooter.SlideIn();
		AcBattleGuiHeader.SlideIn();

		yield return new WaitForSeconds(2.0f);

		this.onChangePlayerCameraCompleteSubject.OnNext(Unit.Default);
		this.onChangePlayerCameraCompleteSubject.OnCompleted();
	}

	/// <summary>
	/// 移動入力.
	/// </summary>
	IEnumerator StateInputMove(AcTutorialProgressBar aProgress)
	{
		AcBattleController.EnableStickInput();
		AcBattleController.DisableDashInput();

		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		float amountWaklDistance = 0.0f;
		aProgress.SetMaxParam("100");
		aProgress.SetParamFormat("{0}");
		aProgress.SetParam(0.0f, 0);

		// 移動量判定
		while(amountWaklDistance < m_needWalkDistance)
		{
			Vector3 pos = hero.Hero.trans.position;
			yield return null;
			float dist = Vector3.Distance(pos, hero.Hero.trans.position);
			amountWaklDistance += dist;
			float rate = amountWaklDistance / this.m_needWalkDistance;
			aProgress.SetParam(rate, (int)(rate * 100.0f));

			// ガイド制御
			if (AcBattleController.IsInputStick())
			{
				m_guideCache.SetIsShowGuide(false);
			}else
			{
				m_guideCache.SetIsShowGuide(true);
			}
		}
		aProgress.SetParam(1.0f, 100);

		this.onMoveCompleteSubject.OnNext(Unit.Default);
		this.onMoveCompleteSubject.OnCompleted();
	}
}
