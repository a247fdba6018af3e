/*
 * Shows the details of one challenge before it is started: after the masters and user data load,
 * it shows a clear mark if the user has cleared that challenge, along with the challenge's rule
 * text and its bot teams. The hero and challenge number come from the main-content arguments.
 * BeforeDisplay must finish loading before SetData runs, because SetData reads the cached masters
 * synchronously.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Single
{
	/// <summary>
	/// 小手調べバトル挑戦開始ビュー
	/// </summary>
	internal class SingleBattleInfoView : Main.Common.MainContentView
	{
		[SerializeField]
		private GameObject objClear;
		[SerializeField]
		private Text txtRule;
		[SerializeField]
		private BotTeamList botTeamList;
		[SerializeField]
		private Button btnStart;

		public SingleBattleInfoView()
			: base()
		{
		}

		/// <summary>
		/// メインコンテンツを使用するかどうか
		/// </summary>
		// 適当に戻り値返す
		public override bool UseMainArgs()
		{
			return true;
		}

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
			// Emits exactly one value and then completes: true after SetData has filled the view,
			// or false if any load fails, so a load error reaches the caller as false rather than
			// as OnError.
			return Observable.Create<bool>(obs => {

				// SetData reads the hero, card, bot and challenge masters and the user's cards, decks and
				// board, so all of them must be loaded first.
				var masters = Observable.WhenAll(
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataSingleBot>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataSingleChallenge>(),
					Main.CacheData.ObservableUserData.GetCard(),
					Main.CacheData.ObservableUserData.GetDeck(),
					Main.CacheData.ObservableUserData.GetSingleBoard()
				);

				masters.Subscribe(_ => {
					SetData();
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

		private void SetData()
		{
			int singleHeroId = Singleton<MainControl>.Instance.Args().SingleHeroId;
			int challengeNo  = Singleton<MainControl>.Instance.Args().SingleChallengeNo;

			AcMasterDataSingleChallengeRecord singleChallengeMaster = Singleton<AcMasterDataSingleChallenge>.Instance.GetRecordByKey(singleHeroId, challengeNo);

			structure.SingleBoard singleBoardInfo = Main.CacheData.ObservableUserData.SingleBoard.Get(singleHeroId);
			// The mark is hidden first so that a view shown again for another challenge does not
			// keep the mark from the previous one; it is switched on only by the check below.
			objClear.SetActive(false);
			if (singleBoardInfo != null) {
				singleBoardInfo.challengeList.ForEach(singleBoard => {
					// The comparison relies on the enum order, so any state ordered at or after
					// CLEAR also shows the mark.
					if (singleBoard.challengeNo == challengeNo && singleBoard.state >= structure.SingleChallenge.State.CLEAR) {
						objClear.SetActive(true);
					}
				});
			}
			txtRule.text = singleChallengeMaster.GetRuleText();
			// The bot team list fills its own entries from the same hero and challenge number.
			botTeamList.SetData(singleHeroId, challengeNo);
		}
	}
}
