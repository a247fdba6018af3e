/*
 * Runs the screen where the player picks exactly two support decks before a single-player
 * challenge, and then starts the battle. BeforeDisplay waits for master data and follow data. It
 * then fills the list from one of three sources chosen by the challenge record: two fixed bots,
 * the server's friend decks, or nothing when the player follows no one. Selection is kept in the
 * items' selected flags. Row buttons call CheckFriendDeck, and _CheckFriendDeck recounts, locks or
 * unlocks toggling, and refreshes every row. The start button reads SingleHeroId and
 * SingleChallengeNo, which the hero list and the challenge panel wrote into the shared args
 * earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using MainContentView = Main.Common.MainContentView; // Main.Battle.Common has one too
using ExSpan = ExtensionSpan;
using SliderEx = ES2.SliderEx;
using structure;
using Main.CacheData;
using Main.Battle.Common;
using Network.WebSocket;
using System.Linq;
using System;

namespace Main.Battle.Single
{
	public class FriendDeckListView : MainContentView
	{
		[SerializeField]
		FriendDeckListPanel friendDeckListPanel;
		[SerializeField]
		Text txtStartInfo;
		[SerializeField]
		Button btnStart;
		[SerializeField]
		GameObject imgNotEnough;

		protected override void Start()
		{
			base.Start();

			//ハンドラの登録

			//戦闘開始
			btnStart.OnClickAsObservable()
				.Subscribe(_ =>
				{
					//選択されているデッキ取得
					List<structure.FriendDeckInfo> listFriendDeckInfo = new List<structure.FriendDeckInfo>();
					for (int i = 0; i < friendDeckListPanel.DataSource.Count; i++)
					{
						FriendDeckListItem item = friendDeckListPanel.DataSource[i];
						if (item.selected)
						{
							// Only selected items are added, in DataSource order.
							listFriendDeckInfo.Add(item.frendDeck);
						}
					}

					//チャレンジしているHEROId
					int heroId = MainControl.Instance.Args().SingleHeroId;

					// If the player has no HeroInfo for this hero, the costume falls back to 0.
					int costumeNo = 0;
					structure.HeroInfo heroInfo = ObservableUserData.Hero.Get(heroId);
					if (heroInfo != null)
					{
						costumeNo = heroInfo.costumeNo;
					}

					MainControl.Instance.SetBlocking(true);

					MainControl.Instance.HeroManager.DestroyHeroModel();

					Singleton<AcGameStatus>.Instance.battleRoom = null;
					Singleton<Network.WebSocket.SignalStatus>.Instance.SetActive(false);

					// コマンドの構築
					Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Single;
					// The deck passed in is the one at DeckIndex in the args, together with the
					// collected support decks.
					Singleton<AcGameStatus>.Instance.singleGame = new AcGameStatus.SingleGame(
						heroId,
						costumeNo,
						MainControl.Instance.Args().SingleChallengeNo,
						ObservableUserData.BattleDeck(MainControl.Instance.Args().DeckIndex),
						listFriendDeckInfo);

					Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");

				});

			// Hidden until BeforeDisplay decides which branch applies.
			imgNotEnough.SetActive(false);

		}

		//データセット
		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			// Emits true once the list is ready, or false when a load or request fails, and
			// completes in both cases. The returned disposable does nothing, so unsubscribing does
			// not cancel loads that are already running.
			return Observable.Create<bool>(obs =>
			{
				UniRx.IObservable<Unit> masterLoading = Observable.WhenAll(
					ObservableMasterData.Load<AcMasterDataAccount>(), // 大本のユーザパラメーター
					ObservableMasterData.Load<AcMasterDataHero>(),
					ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
					ObservableMasterData.LoadText(TEXT_GROUP_INDEX.SINGLE),
					ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
					ObservableMasterData.Load<AcMasterDataHeroLevel>(),
					ObservableMasterData.Load<AcMasterDataHeroChallenge>(),
					ObservableMasterData.Load<AcMasterDataCard>(),
					ObservableMasterData.Load<AcMasterDataCardExp>(),
					ObservableMasterData.Load<AcMasterDataCardSkill>(),
					ObservableUserData.GetFollow(true));

				masterLoading.Subscribe(_ =>
				{
					//マスターデータから情報を取得
					int heroId = MainControl.Instance.Args().SingleHeroId;
					int challengeNo = MainControl.Instance.Args().SingleChallengeNo;
					// Shown by default. The bot branch hides it, the friend branch keeps it only
					// when there are fewer than two decks, and the no-follow branch leaves it on.
					imgNotEnough.SetActive(true);

					//ボットサポートマスターID取得
					AcMasterDataSingleChallengeRecord challenge = Singleton<AcMasterDataSingleChallenge>.Instance.GetRecordByKey(heroId, challengeNo);

					// Bot challenges skip the server. Both bots start selected with enableToggle
					// false, so _CheckFriendDeck counts 2 and enables the start button at once.
					if (challenge.support_type == (int)AcMasterDataSingleChallengeRecord.SUPPORT_TYPE.BOT)
					{
						imgNotEnough.SetActive(false);

						var list = new List<FriendDeckListItem>();
						list.Add(new FriendDeckListItem
						{
							supportBot = true,
							botId = challenge.support_bot_id_1,
							selected = true,
							enableToggle = false,
						});
						list.Add(new FriendDeckListItem
						{
							supportBot = true,
							botId = challenge.support_bot_id_2,
							selected = true,
							enableToggle = false,
						});
						//ビューにデータセット
						friendDeckListPanel.SetData(list);
						_CheckFriendDeck();
						obs.OnNext(true);
						obs.OnCompleted();
					}
					else if (ObservableUserData.FollowIds().Count > 0)
					{
						//friendDeckリストの取得
						message.ReqGetFriendDeck req = new message.ReqGetFriendDeck();
						// Runs only when the player follows at least one user. Decks are sorted
						// with favourite follows first, then by the total experience of the four
						// cards, highest first. For example, two non-favourites with totals 900
						// and 1200 come out as 1200, then 900.
						ObservableSocket.Request(req)
							.Subscribe(mes =>
							{
								//受け取ったデータからフレンドデッキリストを作成する
								List<FriendDeckListItem> list = new List<FriendDeckListItem>();
								foreach (structure.FriendDeckInfo record in mes.deckList)
								{
									FriendDeckListItem item = new FriendDeckListItem();
									item.supportBot = false;
									item.frendDeck = record;
									item.selected = false;
									item.enableToggle = true;
									list.Add(item);
								}

								//favorite、デッキ総戦力でソートして、キャッシュしておく
								var sortList = list
.OrderByDescending(i => ObservableUserData.IsFollowFavorite(i.frendDeck.user.userId))
				.ThenByDescending(i =>

						i.frendDeck.deckInfo.card1.exp +
						i.frendDeck.deckInfo.card2.exp +
						i.frendDeck.deckInfo.card3.exp +
						i.frendDeck.deckInfo.card4.exp

				).ToList();

								//ビューにデータセット
								friendDeckListPanel.SetData(
sortList
				);

								// list and sortList hold the same items, so either count works for
								// the fewer-than-two check.
								imgNotEnough.SetActive(list.Count < 2);
								_CheckFriendDeck();
								obs.OnNext(true);
								obs.OnCompleted();
							},
							//フレンドデッキリストにデータがない場合
							(e) =>
							{
								// A failed request reports false rather than an error, so the
								// caller always sees the sequence complete.
								obs.OnNext(false);
								obs.OnCompleted();
							});
					}
					else
					{
						//フレンド0の場合は「フレンドがいない」表示のみ
						friendDeckListPanel.DataSource.Clear();
						// With no follows, the list is emptied and redrawn, and _CheckFriendDeck
						// shows two picks still needed.
						friendDeckListPanel.UpdateItems();
						_CheckFriendDeck();
						obs.OnNext(true);
						obs.OnCompleted();
					}

				},
				//マスターデータ読み込めなかったとき
				(e) =>
				{
					obs.OnNext(false);
					obs.OnCompleted();
				});


				return Disposable.Create(() =>
				{ });
			});
		}


		//チェックを入れたデッキ以外はトグルを効かないようにする処理
		public void CheckFriendDeck(int index, bool flg)
		{
			// Only the item at index changes. An index outside the list changes nothing, but the
			// recount still runs.
			for (int i = 0; i < friendDeckListPanel.DataSource.Count; i++)
			{
				FriendDeckListItem item = friendDeckListPanel.DataSource[i];
				if (i == index)
				{
					item.selected = flg;
				}
			}

			_CheckFriendDeck();
		}

		//トグルで選択/非選択をいじった場合の表示回りの処理
		void _CheckFriendDeck()
		{
			int count = 0;
			for (int i = 0; i < friendDeckListPanel.DataSource.Count; i++)
			{
				FriendDeckListItem item = friendDeckListPanel.DataSource[i];
				if (item.selected)
				{
					count++;
				}
			}

			//2つ選択されていたら戦闘開始ボタンを有効
			if (count == 2)
			{
				txtStartInfo.text = string.Empty;
				// With two picked, every row loses toggling. Only selected rows keep a usable
				// button (see FriendDeckListComponent), so the player can only deselect from here.
				friendDeckListPanel.DataSource.ForEach(i => i.enableToggle = false);
				btnStart.interactable = true;
			}
			else
			{
				// The text's format slot gets the number still missing; with one deck selected it
				// receives 1.
				txtStartInfo.text = string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_2_PEOPLE_CHOOSE), 2 - count);
				friendDeckListPanel.DataSource.ForEach(i => i.enableToggle = true);
				btnStart.interactable = false;
			}

			// Redraws the rows so each one runs SetData again with its new enableToggle and
			// selected values.
			friendDeckListPanel.UpdateItems();
		}

		//inputフィールドを通った場合の処理
		public override void BeforeDisplayOnBack(MainContentView preview)
		{
			//inputFieldからの戻りだった場合、フレンドデッキの再取得
			if (preview is Community.User.SearchUserView)
			{
				//friendDeckリストの取得
				message.ReqGetFriendDeck req = new message.ReqGetFriendDeck();
				// Only a return from SearchUserView refetches the decks. This path sorts by total
				// card experience alone, with no favourites-first step, starts with every
				// selection cleared, and ignores request errors.
				ObservableSocket.Request(req)
					.Subscribe(mes =>
					{
						//受け取ったデータからフレンドデッキリストを作成する
						List<FriendDeckListItem> list = new List<FriendDeckListItem>();
						foreach (structure.FriendDeckInfo record in mes.deckList)
						{
							FriendDeckListItem item = new FriendDeckListItem();
							item.supportBot = false;
							item.frendDeck = record;
							item.selected = false;
							item.enableToggle = true;
							list.Add(item);
						}

						//ビューにデータセット
						list = list.OrderByDescending(i => i.frendDeck.deckInfo.card1.exp + i.frendDeck.deckInfo.card2.exp + i.frendDeck.deckInfo.card3.exp + i.frendDeck.deckInfo.card4.exp).ToList();
						friendDeckListPanel.SetData(list);

						imgNotEnough.SetActive(list.Count < 2);
						_CheckFriendDeck();
					},
					//フレンドデッキリストにデータがない場合
					(e) =>
					{
					});
			}
		}

	}
}
