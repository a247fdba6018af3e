/*
 * Shows the challenge menu's hero list after loading the masters along with the user's board and
 * follow data. BeforeDisplay emits one value and completes: true after heroListPanel.SetData has
 * filled the list, or false if any load fails.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Single
{
	/// <summary>
	/// 小手調べメニュービュー
	/// </summary>
	internal class SingleMenuView : Main.Common.MainContentView
	{
		[SerializeField]
		private Text txtChallengeCount;
		[SerializeField]
		private HeroListPanel heroListPanel;

		// Use this for initialization
		protected override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// データ取得・表示前の処理
		/// </summary>
		/// <param name="preview">1つ前に表示されていたメインコンテンツ</param>
		/// <returns>処理の終了通知を発行するストリーム</returns>
		public override UniRx.IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			// A load error reaches the caller as false rather than as OnError, so the display flow
			// always receives a completion value once loading ends.
			return Observable.Create<bool>(obs => {

				var master = Observable.WhenAll(
					Main.CacheData.ObservableMasterData.Load<AcMasterDataAccount>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHeroLevel>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHeroChallenge>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCardExp>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCardSkill>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataSingleChallenge>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataSingleBoardReward>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataSingleBot>(),
					Main.CacheData.ObservableUserData.GetSingleBoard(),
					Main.CacheData.ObservableUserData.GetFollow()
				);

				master.Subscribe(_ => {
					// The panel is filled only after every load in the WhenAll has finished, so it
					// can read the cached masters directly.
					heroListPanel.SetData();
					obs.OnNext(true);
					obs.OnCompleted();
				}, e => {
					obs.OnNext(false);
					obs.OnCompleted();
				});

				return Disposable.Create(() => {

				});
			});
		}
	}
}
