namespace Main.Account.DeckEdit
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;
	using Main.Common;
	using Main.CacheData;
	using Main.Windows;

	/// <summary>
	/// The Card tab: the card list of the deck being edited. Tapping a card opens its edit window
	/// under its row. The decks are saved to the server (ObservableUserData.SetDeck) when the tab is
	/// left, or by SaveDeck.
	/// </summary>
	public class EditDeckView2 : MainContentView
	{
		[SerializeField] CardList cardList;

		/// <summary>Set when the card list must be rebuilt on the next display.</summary>
		public bool ReDrawCardList { get; set; }

		private bool isDrawn = false;

		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.Create<bool>(obs =>
			{
				Observable.WhenAll(
						ObservableMasterData.Load<AcMasterDataCard>(),
						ObservableMasterData.Load<AcMasterDataCardExp>(),
						ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
						ObservableUserData.GetCard(),
						ObservableUserData.GetDeck())
					.Subscribe(_ =>
					{
						if (!isDrawn || ReDrawCardList)
						{
							cardList.SetData(ObservableUserData.User.mainDeckNo);
							isDrawn = true;
							ReDrawCardList = false;
						}
						obs.OnNext(true);
						obs.OnCompleted();
					}, e =>
					{
						obs.OnNext(false);
						obs.OnCompleted();
					});
				return Disposable.Empty;
			});
		}

		/// <summary>Leaving the tab saves the decks; an error keeps the tab open.</summary>
		public override UniRx.IObservable<bool> OnBackButton(MainContentView preview)
		{
			return SaveDeck()
				.Do(_ => cardList.CloseCardEditWindow())
				.Catch<bool, Exception>(e =>
				{
					Singleton<MainControl>.Instance.ShowInfomationDialog(e);
					return Observable.Return(false);
				});
		}

		/// <summary>Sends the cached decks to the server (true once saved; nothing to send is true too).</summary>
		public UniRx.IObservable<bool> SaveDeck()
		{
			if (ObservableUserData.Deck.List().Count == 0)
			{
				return Observable.Return(true);
			}
			return ObservableUserData.SetDeck().Select(_ => true);
		}

		/// <summary>A card of the list was tapped: the other rows make room for (or close) its edit window.</summary>
		public void OnClickCardAtCardList(int cardId, bool isShow, float offsetCardEditWindow)
		{
			cardList.UpdateOtherRow(cardId, isShow, offsetCardEditWindow);
		}

		/// <summary>
		/// The display setting's sort (CardDisplaySetting.onSortCard): the list is drawn again in the
		/// order of its first key (stars are the rarity).
		/// </summary>
		public void OnSortCard(Main.Account.CardSort sort)
		{
			switch (sort.sortParam1)
			{
				case SortParam.SORT_PARAM_STAR: ObservableUserData.SortType = CardList.SortType.RARITY; break;
				case SortParam.SORT_PARAM_LEVEL: ObservableUserData.SortType = CardList.SortType.LEVEL; break;
				case SortParam.SORT_PARAM_ATTACK: ObservableUserData.SortType = CardList.SortType.ATTACK; break;
				case SortParam.SORT_PARAM_GUARD: ObservableUserData.SortType = CardList.SortType.GUARD; break;
				case SortParam.SORT_PARAM_LIFE: ObservableUserData.SortType = CardList.SortType.LIFE; break;
				default: ObservableUserData.SortType = CardList.SortType.NONE; break;
			}
			cardList.SetData(ObservableUserData.User.mainDeckNo);
		}

		/// <summary>Opens the card filter window; the list is drawn again with its filters and order when it is submitted.</summary>
		public void OnClickFilter()
		{
			Singleton<WindowsManager>.Instance.Show<CardFilter, bool>(_ => cardList.SetData(ObservableUserData.User.mainDeckNo));
		}
	}

	/// <summary>
	/// The edit window opened under a card row: the card's parameters, a button that puts an owned
	/// card into a deck (ChangeDeckCard) and one that tries the card in a trial battle. Show toggles
	/// it for a card (tapping the open card closes it).
	/// </summary>
	public class CardEditWindow2 : MonoBehaviour
	{
		[SerializeField] CardParamPanel cardParamPanel;
		[SerializeField] Button btnChange;
		[SerializeField] Button btnTrial;

		private int cardId = 0;
		private int cardIndex = -1;

		void Start()
		{
			btnChange.OnClickAsObservable().Subscribe(_ => OpenChangeDeckCard()).AddTo(this);
			btnTrial.OnClickAsObservable().Subscribe(_ => StartTrial()).AddTo(this);
		}

		/// <summary>
		/// Opens ChangeDeckCard for the card and the main deck (the deck the list shows); once a deck
		/// was changed the list shows the cards in use again. The decks are sent when the tab is left.
		/// </summary>
		public void OpenChangeDeckCard()
		{
			int deckNo = ObservableUserData.User.mainDeckNo;
			Singleton<WindowsManager>.Instance.Show<ChangeDeckCard, Pair<int>, bool>(new Pair<int>(deckNo, cardId), changed =>
			{
				if (changed)
				{
					GetComponentInParent<CardList>().UpdateCardUsing(deckNo);
				}
			});
		}

		/// <summary>
		/// Tries the card: a trial battle (Game scene, Trial mode) with the main hero and deck, the card
		/// in the first slot unless the deck holds it. Leaving it returns to Main, which shows the card
		/// menu again (MainControl.ShowMainInit).
		/// </summary>
		public void StartTrial()
		{
			var user = ObservableUserData.User;
			var deck = ObservableUserData.BattleDeck(user.mainDeckNo);
			if (deck.card1.cardId != cardId && deck.card2.cardId != cardId && deck.card3.cardId != cardId && deck.card4.cardId != cardId)
			{
				deck.card1 = ObservableUserData.Card.Get(cardId) ?? new structure.CardInfo { cardId = cardId, count = 1 };
			}
			var game = new AcGameStatus.TrialGame(user.mainHeroId, ObservableUserData.Hero.Get(user.mainHeroId).costumeNo, deck);
			game.sourceSceneName = "Main";
			Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Trial;
			Singleton<AcGameStatus>.Instance.trialGame = game;
			MainControl.Instance.SetBlocking(true);
			MainControl.Instance.HeroManager.DestroyHeroModel();
			Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");
		}

		/// <summary>Opens the window for the card, or closes it when that card is already open; true when open.</summary>
		public bool Show(int aCardId, int aCardIndex)
		{
			if (aCardId == cardId && aCardIndex == cardIndex)
			{
				Close();
				return false;
			}
			SetData(aCardId, aCardIndex);
			return true;
		}

		/// <summary>Shows the card (opening the window).</summary>
		public void SetData(int aCardId, int aCardIndex)
		{
			cardId = aCardId;
			cardIndex = aCardIndex;
			gameObject.SetActive(true);
			UpdateData();
		}

		/// <summary>Shows the card again (after its data changed).</summary>
		public void UpdateData()
		{
			if (cardId == 0)
			{
				return;
			}
			var info = ObservableUserData.Card.Get(cardId);
			// Only an owned card goes into a deck; a card not owned is shown as StartTrial builds it.
			btnChange.interactable = info != null && info.count > 0;
			if (cardParamPanel.GetOpendCardId() != cardId)
			{
				cardParamPanel.Show(info ?? new structure.CardInfo { cardId = cardId, count = 1 }, cardIndex);
			}
		}

		/// <summary>Closes the window; its panel folds when a card was open (the panel's Start, a frame after the first Show, cleared the panel's own id).</summary>
		public void Close()
		{
			if (cardId != 0)
			{
				cardParamPanel.Close();
			}
			cardId = 0;
			cardIndex = -1;
		}
	}
}
