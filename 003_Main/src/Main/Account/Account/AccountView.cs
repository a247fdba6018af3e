/*
 * Loads the main text group and the account, reward, card and hero master data together before the
 * account screen is shown, then fills the right panel and reports readiness to the caller.
 */
using Main.CacheData;
using Main.Common;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Account.Account
{
	public class AccountView : MainContentView
	{
		[SerializeField]
		private RightPanel panel;

		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.Create<bool>((UniRx.IObserver<bool> obs) =>
			{
				// WhenAll emits once, after every load has finished; if any load fails, the error
				// handler emits false instead of true, and the panel is not filled.
				UniRx.IObservable<Unit> observable = Observable.WhenAll(new UniRx.IObservable<Unit>[]
				{
					ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
					ObservableMasterData.Load<AcMasterDataAccount>(),
					ObservableMasterData.Load<AcMasterDataReward>(),
					ObservableMasterData.Load<AcMasterDataCard>(),
					ObservableMasterData.Load<AcMasterDataHero>()
				});
				observable.Subscribe(delegate(Unit _)
				{
					panel.SetData();
					obs.OnNext(true);
					obs.OnCompleted();
				}, delegate(Exception e)
				{
					obs.OnNext(false);
					obs.OnCompleted();
				});
				return Disposable.Create(delegate
				{
				});
			});
		}
	}
}
