/*
 * Fills one row of the friend-deck picker, either from a friend's deck sent by the server or from
 * a support bot defined in master data. Both paths end by giving the same four cards to the card
 * list and the parameter panel, so the bot path first builds CardInfo values from master levels.
 * Pressing the use button asks the owning FriendDeckListView to flip this row's selection. The
 * view then recounts the selections and pushes new enableToggle values back through SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using ExSpan = ExtensionSpan;
using SliderEx = ES2.SliderEx;
using structure;
using Main.Battle.Common;
using System.Linq;

namespace Main.Battle.Single
{
	//SV_FriendDeckListのデータ
	[System.Serializable]
	public class FriendDeckListItem
	{
		//サポートボットかどうか
		public bool supportBot;
		//フレンドデッキ情報
		public FriendDeckInfo frendDeck;
		//サポートボットID
		public int botId;
		//選択されているか
		public bool selected;
		//トグル可能か
		public bool enableToggle;
	}

	public class FriendDeckListComponent : CustomListViewItem<FriendDeckListItem>
	{
		[SerializeField]
		Text txtUserName;
		[SerializeField]
		Image imgUserIcon;
		[SerializeField]
		GameObject imgPrime;
		[SerializeField]
		Text txtUserLevel;
		[SerializeField]
		Image imgHero;
		[SerializeField]
		Text txtHeroName;
		//カード一覧リスト
		[SerializeField]
		DeckCardList deckCardList;
		//デッキパラメーター
		[SerializeField]
		DeckParamPanel deckParamPanel;
		[SerializeField]
		Button btnUse;
		[SerializeField]
		GameObject imgSelected;
		/// <summary>
		/// The view that owns selection state; rows never change Item.selected themselves.
		/// </summary>
		[SerializeField]
		FriendDeckListView friendDeckListView;

		protected override void Start()
		{
			base.Start();

			//ハンドラの登録

			btnUse.OnClickAsObservable()
				.Subscribe(_ =>
				{
					// Index is this row's position in the panel's DataSource, which
					// CheckFriendDeck compares against.
					friendDeckListView.CheckFriendDeck(Index, !Item.selected);
				});
		}

		// コマをセットする.
		override public void SetData(FriendDeckListItem item)
		{
			Item = item;
			// Bots have no user profile, so the icon and the level block are hidden for them.
			imgUserIcon.gameObject.SetActive(!item.supportBot);
			txtUserLevel.transform.parent.gameObject.SetActive(!item.supportBot);
			// Every call first hides the prime badge, so a bot row never shows it and a friend row
			// shows it only when UserEx.IsPrime says so.
			imgPrime.transform.parent.gameObject.SetActive(false);

			if (!item.supportBot)	//フレンド
			{
				LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(UserEx.IconPath(Item.frendDeck.user), true)
					.Subscribe(obj => imgUserIcon.sprite = obj);
				imgPrime.transform.parent.gameObject.SetActive(UserEx.IsPrime(Item.frendDeck.user));
				txtUserName.text = UserEx.Name(Item.frendDeck.user);
				txtUserLevel.text = StringBufferTemporary.Sbt.ToString(UserEx.Level(Item.frendDeck.user));

				//ヒーローマスターデータ取得
				AcMasterDataHeroRecord hero = AcMasterDataHero.GetById(Item.frendDeck.heroInfo.heroId);
				txtHeroName.text = hero.Name;

				string fileName = Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(Item.frendDeck.heroInfo.heroId);

				LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(fileName, true)
				.Subscribe(
					obj =>
					{
						imgHero.sprite = obj;
					});

				deckCardList.SetData(Item.frendDeck.deckInfo.card1, Item.frendDeck.deckInfo.card2, Item.frendDeck.deckInfo.card3, Item.frendDeck.deckInfo.card4);
				deckParamPanel.SetData(new DeckParamItem
				{
					heroInfo = item.frendDeck.heroInfo,
					cardList = new CardInfo[]
					{
						item.frendDeck.deckInfo.card1, item.frendDeck.deckInfo.card2,
						item.frendDeck.deckInfo.card3, item.frendDeck.deckInfo.card4
					}.ToList()
				});
			}
			else //サポートボット
			{
				// botId is support_bot_id_1 or support_bot_id_2 of the challenge record, as set by
				// FriendDeckListView.
				AcMasterDataSingleBotRecord bot = Singleton<AcMasterDataSingleBot>.Instance.GetRecordById(item.botId);
				txtUserName.text = bot.name();

				//ヒーローマスターデータ取得
				AcMasterDataHeroRecord hero = AcMasterDataHero.GetById(bot.hero_id);
				txtHeroName.text = hero.Name;

				string fileName = Singleton<AcMasterDataHero>.Instance.GetMenuListImageFileById(bot.hero_id);

				LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(fileName, true)
				.Subscribe(
					obj =>
					{
						imgHero.sprite = obj;
					});
				// Bot cards are given as levels in master data, but CardInfo holds experience.
				// Each level is therefore turned into that card's experience at that level, and
				// count is fixed at 1.
				CardInfo card1 = new CardInfo
				{
					cardId = bot.card1_id,
					exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel(bot.card1_id, bot.card1_lv),
					count = 1,
				};
				CardInfo card2 = new CardInfo
				{
					cardId = bot.card2_id,
					exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel(bot.card2_id, bot.card2_lv),
					count = 1,
				};
				CardInfo card3 = new CardInfo
				{
					cardId = bot.card3_id,
					exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel(bot.card3_id, bot.card3_lv),
					count = 1,
				};
				CardInfo card4 = new CardInfo
				{
					cardId = bot.card4_id,
					exp = Singleton<AcMasterDataCardExp>.Instance.GetExpByLevel(bot.card4_id, bot.card4_lv),
					count = 1,
				};
				// The bot's variation_no becomes the costume number shown by the parameter panel.
				HeroInfo heroInfo = new HeroInfo
				{
					heroId = bot.hero_id,
					costumeNo = bot.variation_no,
				};

				deckCardList.SetData(card1, card2, card3, card4);
				deckParamPanel.SetData(new DeckParamItem
				{
					heroInfo = heroInfo,
					cardList = new CardInfo[] { card1, card2, card3, card4 }.ToList()
				});
			}

			imgSelected.SetActive(item.selected);
			// A selected row keeps a usable button so it can be deselected, even after two picks
			// have turned toggling off. An unselected row is blocked only while the view has set
			// enableToggle to false.
			if (!item.enableToggle && !item.selected)
			{
				btnUse.interactable = false;
			}
			else
			{
				btnUse.interactable = true;
			}
		}
	}
}
