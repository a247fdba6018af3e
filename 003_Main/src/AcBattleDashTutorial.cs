/*
 * Waits for the manual player to exist, hides all stage lands, warps the player to the serialized
 * spot, switches to the player camera, and signals setup complete once the open transition emits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// ダッシュチュートリアル.
/// </summary>
public class AcBattleDashTutorial : AcBattleTutorialBase {
	#region EditScene

	[SerializeField]
	Transform m_transPlayerPosition;

	#endregion // EditScene
	
	Subject<Unit> onSetupCompleteSubject = new Subject<Unit>();

	/// <summary>
	/// セットアップ.
	/// </summary>
	public IObservable<Unit> SetupTutorial()
	{
		// The returned subject emits once and completes when the transition finishes.
		StartCoroutine(StateSetup());
		return this.onSetupCompleteSubject;
	}

	/// <summary>
	/// セットアップ処理.
	/// </summary>
	IEnumerator StateSetup()
	{
		// ヒーローが生成されるのを待つ
		while(AcBattleController.GetManualPlayer() == null)
		{
			yield return null;
		}

		AcBattleController.HideAllStageLand();
		AcBattleHeroControl hero = AcBattleController.GetManualPlayer();
		hero.Warp(this.m_transPlayerPosition.position, this.m_transPlayerPosition.rotation);
		AcBattleController.SetPlayerCameraFromTeamCamera(null);

		// トランジットが終わったら、Doオペレーション
		Singleton<AcSceneManager>.Instance.PlayOpenTransitionAsObservable()
			.Subscribe(_ =>
				{
					this.onSetupCompleteSubject.OnNext(Unit.Default);
					this.onSetupCompleteSubject.OnCompleted();
				} );
	}
}
