/*
 * Lets the user assign messages to phrase slots and saves the result on leaving. BeforeDisplay
 * loads the masters and phrase list, keeps a copy of the list as it was, and draws the current
 * tab's page. A slot click stores that slot's index. When the message list returns,
 * BeforeDisplayOnBack writes the chosen message id into that slot of the cached list and redraws.
 * OnBackButton compares the cached list with the copy and, if they differ, sends the whole list to
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using message;
using Network.WebSocket;
using UniRx;
using Main.Common;
using Main.CacheData;
using UnityEngine;
using UnityEngine.UI;
using structure;

namespace Main.Account.Phrase
{
	public class PhraseSlotView : MainContentView
	{
		[SerializeField]
		private PhraseSlot phraseAllSlot;
		[SerializeField]
		private PhraseSlot phraseBattleSlot;
		[SerializeField]
		private TabButtonPanel tabButtonPanel;
		// 変更前のメッセージリスト
		List<int> orgPhraseList = new List<int>();
		// 選択対象のフレーズIndex
		int selectPhraseSlotIdx = -1;

		protected override void Start()
		{
			base.Start();

			tabButtonPanel.OnSelectTab.AsObservable().Subscribe(i =>
			{
				SetChatData();
			});
		}

		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.Create<bool>(obs =>
			{
				// 画面情報のセットアップ
				var setMaster = Observable.WhenAll(
											ObservableMasterData.Load<AcMasterDataExItemMessage>(),
											ObservableUserData.GetPhraseList(),
											ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
											ObservableMasterData.LoadText(TEXT_GROUP_INDEX.EXITEM));

				setMaster.Subscribe(_ =>
				{
					orgPhraseList.Clear();
					// The list is copied element by element rather than by reference, so later
					// in-place edits of the cached list can still be detected in OnBackButton.
					ObservableUserData.PhraseList.List().ForEach( id => { orgPhraseList.Add(id); });
					// 種別タブの初期化 
					// 初期化した際は[タブ]で設定されているタブを優先し更新処理を行う
					tabButtonPanel.Init(0);
					// 設定更新
					SetChatData();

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

		/// <summary>
		/// 選択したフレーズスロットIndexを保持
		/// </summary>
		/// <param name="idx"></param>
		public void SetSelectPhraseSlotIdx( int idx )
		{
			selectPhraseSlotIdx = idx;
		}


		/// <summary>
		/// 戻り時に更新
		/// </summary>
		/// <param name="preview"></param>
		public override void BeforeDisplayOnBack(MainContentView preview)
		{
			// メッセージ一覧からの戻り時
			// 選択したメッセージのIDを受け取り保持
			int msgId = MainControl.Instance.Args().PhraseId;

			// 選択中のフレーズスロットIndexにメッセージフレーズを保持
			if( selectPhraseSlotIdx != -1 && msgId != 0 )
			{
				// The cached list is edited directly and nothing is sent until OnBackButton. If no
				// slot is selected or the message id is 0, the list is left untouched.
				ObservableUserData.PhraseList.List()[selectPhraseSlotIdx] = msgId;

				// 表示を更新
				SetChatData();
			}
		}

		/// <summary>
		/// 画面の設定データを設定
		/// </summary>
		private void SetChatData()
		{
			// Each tab is one page of the flat phrase list. For example, with a page size of 8,
			// tab 1 gets offset 8 and limit 16, covering indices 8 to 15.
			int tabIndex = tabButtonPanel.CurrentTabIndex;
			// 1ページのあたりの表示数
			int offset = tabIndex * AcMasterDataUtility.PHRASE_COUNT_PAGE;
			int limit = offset + AcMasterDataUtility.PHRASE_COUNT_PAGE;

			// スクロールリストの表示設定情報を設定
			phraseAllSlot.DataSource.Clear();
			phraseBattleSlot.DataSource.Clear();

			int dispindexAll = 0;
			int dispindexSide = 0;
			// Records of type 10 go to the all list and type 20 to the battle list, and each list
			// is numbered from 1 on its own. Unknown ids and other types are skipped. slotIdx
			// keeps the absolute index so that edits land in the right place.
			ObservableUserData.PhraseList.List().ForEachIdx((id, i) =>
			{
				//指定ページに該当するフレーズ情報を生成
				if (i >= offset && i < limit )
				{
					var record = AcMasterDataExItemMessage.GetRecordById(id);
					if(record != null && record.type == 10 )
					{
						dispindexAll++;
						var item = new PhraseSlotItem();
						item.displayIdx = dispindexAll;
						item.slotIdx = i;
						item.record = record;
						phraseAllSlot.DataSource.Add(item);
					}
					else if( record != null && record.type == 20 )
					{
						dispindexSide++;
						var item = new PhraseSlotItem();
						item.displayIdx = dispindexSide;
						item.slotIdx = i;
						item.record = record;
						phraseBattleSlot.DataSource.Add(item);
					}
				}
			});

			phraseAllSlot.UpdateItems();
			phraseBattleSlot.UpdateItems();
		}

		public override UniRx.IObservable<bool> OnBackButton(MainContentView preview)
		{
			// 変更前のフレーズスロットリストと比較し、変更があれば更新
			List<int> nowPhraseList = ObservableUserData.PhraseList.List();
			if (orgPhraseList.SequenceEqual(nowPhraseList) == false)
			{
				var usrData = new User();
				usrData.phrase.AddRange(nowPhraseList);
				var req = new ReqUpdateProfile();
				req.user = usrData;
				// The request is not awaited: navigation continues at once. Later, the cache is
				// replaced with the server's list on success or restored from the copy on error.
				ObservableSocket.Request(req).Subscribe(r =>
				{
					ObservableUserData.User.phrase.Clear();
					ObservableUserData.User.phrase.AddRange(r.user.phrase);

					ObservableUserData.PhraseList.List().Clear();
					ObservableUserData.PhraseList.AddAll(r.user.phrase);

				}, (e) =>
				{
					ObservableUserData.PhraseList.List().Clear();
					ObservableUserData.PhraseList.AddAll(orgPhraseList);
				});
			}

			// 操作を行ったスロットIDをリセット
			selectPhraseSlotIdx = -1;

			return base.OnBackButton(preview);
		}
	}
}
