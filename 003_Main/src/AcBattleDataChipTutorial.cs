/*
 * Runs the data-chip tutorial. Setup reuses the base battle setup, then starts a timed game with
 * full input and land name labels. WaitBattleEnd ticks the timer each frame and ends the game on
 * timeout or when the player's group holds every land. WaitShowDataChip waits for the result
 * reward view. Each stage signals through its own subject, which emits once and completes.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// データチップ報酬説明チュートリアル.
/// </summary>
public class AcBattleDataChipTutorial : AcBattleTeamTutorialBase {
	#region EditScene

	[SerializeField]
	float m_restGameTime = 60.0f;

	#endregion // EditScene

	Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();
	Subject<Unit> onWaitBattleEndSubject = new Subject<Unit>();
	Subject<Unit> onWaitShowDataChipSubject = new Subject<Unit>();

	/// <summary>
	/// セットアップ.
	/// </summary>
	public IObservable<Unit> SetupTutorial()
	{
		StartCoroutine(StateSetup());
		return this.onSetupCompleteSubject;
	}

	/// <summary>
	/// 戦闘終了待ち.
	/// </summary>
	public IObservable<Unit> WaitBattleEnd()
	{
		StartCoroutine(StateWaitBattleEnd());
		return this.onWaitBattleEndSubject;
	}

	/// <summary>
	/// データチップ表示待ち.
	/// </summary>
	public IObservable<Unit> WaitShowDataChip()
	{
		StartCoroutine(StateWaitDispDataChip());
		return this.onWaitShowDataChipSubject;
	}

	IEnumerator StateSetup()
	{
		// バトルの基本的なセットアップ
		yield return base.StartCoroutine(StateSetupBattle());

		// ゲーム時間
		AcBattleController.GetTutorialManager().SetGameTimer(this.m_restGameTime);
		// The timer is set before the game resumes, and skills and cards are unblocked here.
		AcBattleController.GetTutorialManager().ResumeGame();
		AcBattleGuiGameTimeLimit.SetIsEnable(true);

		AcBattleController.SetPlayerCamera(null);
		AcBattleController.EnableStickInput();
		AcBattleController.EnableDashInput();
		AcBattleController.EnableMoveInput();
		AcBattleDeckHeroManager.BlockSpecialSkill(false);
		AcBattleDeckCardManager.BlockCardEquip(false);
		AcBattleDeckCardManager.BlockCardSkill(false);
		AcBattleGuiChat.SetIsActive(false);

		// 名前表示
		List<AcStageLand> lands = AcBattleController.GetAllLandPoint();
		int land_num = lands.Count;
		for(int i = 0; i < land_num; ++i)
		{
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
					this.onSetupCompleteSubject.OnNext(Unit.Default);
					this.onSetupCompleteSubject.OnCompleted();
				} );
	}

	IEnumerator StateWaitBattleEnd()
	{
		AcBattleManagerTutorial manager = AcBattleController.GetTutorialManager();
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		List<AcStageLand> list = AcBattleController.GetAllLandPoint();

		AcBattleGuiGameTimeLimit.SetIsEnable(true);

		while(true)
		{
			// The yield comes first, so at least one frame passes before any end check.
			yield return null;

			// 時間制限	
			manager.SetGameTimer(Mathf.Max(0, manager.GameTimer - AcGameTimer.Game.unscaledDeltaTime));
			// The timer drops by unscaled delta each frame and is floored at 0, so time-scale
			// changes do not slow it. The check reads AcBattleController.GameTimer. At 60 fps, 60
			// s is about 3600 frames.
			if(AcBattleController.GameTimer <= Mathf.Epsilon) { break; }
			
			// 全て占領していたら終了
			bool isCaptureAll	= true;
			// Ends when every land's CompleteGroupId equals the player's GroupId; with an empty
			// land list this holds on the first frame.
			int	all_land		= list.Count;
			for( int i=0; i<all_land ; i++ )
			{				
				if( hero.Hero.GroupId != list[ i ].CompleteGroupId )
				{
					isCaptureAll = false;
					break;
				}
			}
			if( isCaptureAll )	{ break; }
		}
		
		//	TutorialBattle用スキップ処理機能が正常に動作しないため、ゲーム終了直前で機能を完全無効化
		AcTutorialManager.Instance.SkipBattleTutorial = ()=>
		{
			return;
		};

		// EndGame runs only after the skip delegate has been replaced.
		AcBattleController.GetTutorialManager().EndGame();
		
		this.onWaitBattleEndSubject.OnNext(Unit.Default);
		this.onWaitBattleEndSubject.OnCompleted();
	}

	IEnumerator StateWaitDispDataChip()
	{
		while(true)
		{
			yield return null;
			// GetComponentInChildren skips inactive objects by default, so this polls each frame
			// until an active reward view exists, then waits 1 s.
			AcBattleGuiResultTimeReward reward = Singleton<AcBattleGuiGameCallManager>.Instance.gameObject.GetComponentInChildren<AcBattleGuiResultTimeReward>();
			if(reward != null) { break; }
		}
		yield return new WaitForSeconds(1.0f);
		this.onWaitShowDataChipSubject.OnNext(Unit.Default);
		this.onWaitShowDataChipSubject.OnCompleted();
	}
}
