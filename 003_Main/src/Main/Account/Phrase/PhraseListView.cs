/*
 * Shows a phrase list that follows the selected tab: tab 0 calls SetData(10) and any other tab
 * calls SetData(20). BeforeDisplay first waits for the message master, the user's phrase list and
 * two text groups. It then fills the list for the starting tab and emits one bool: true on
 * success, false on any load error.
 */
using System;
using UniRx;
using UnityEngine;
using Main.Common;
using Main.CacheData;
using UniRx.Operators;

namespace Main.Account.Phrase
{
	public class PhraseListView : MainContentView
	{
		[SerializeField]
		private PhraseList phraseList;
		[SerializeField]
		private TabButtonPanel tabButtonPanel;

		protected override void Start()
		{
			// Every later tab change refills the list. BeforeDisplay makes the same 10/20 choice,
			// so the two places must be changed together.
			tabButtonPanel.OnSelectTab.AsObservable().Subscribe(i =>
			{
				if (i == 0)
				{
					phraseList.SetData(10);
				}
				else
				{
					phraseList.SetData(20);
				}
			});

			base.Start();
		}

		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.Create<bool>(obs =>
			{
				// 画面情報のセットアップ
				var setMaster = Observable.WhenAll(
											ObservableMasterData.Load<AcMasterDataExItemMessage>(),
											ObservableUserData.GetPhraseList(),
											ObservableMasterData.LoadText(TEXT_GROUP_INDEX.EXITEM),
											ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN));

				setMaster.Subscribe(_ =>
				{
					// 種別タブの初期化 
					// 初期化した際は[タブ]で設定されているタブを優先し更新処理を行う
					if (tabButtonPanel.Init(0))
					{
						phraseList.SetData(10);
					}
					else if (tabButtonPanel.CurrentTabIndex == 0)
					{
						phraseList.SetData(10);
					}
					else
					{
						phraseList.SetData(20);
					}

					obs.OnNext(true);
					obs.OnCompleted();
				}, (e) =>
				{
					obs.OnNext(false);
					obs.OnCompleted();
				});

				return Disposable.Create(() =>
				{
				});
			});
		}

		public override UniRx.IObservable<bool> OnBackButton(MainContentView preview)
		{
			// PhraseSlotView.BeforeDisplayOnBack skips writing when PhraseId is 0, so clearing it
			// keeps a stale choice out of a slot.
			MainControl.Instance.Args().PhraseId = 0;
			return base.OnBackButton(preview);
		}
	}
}
