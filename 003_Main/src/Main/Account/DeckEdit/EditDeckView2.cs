namespace Main.Account.DeckEdit
{
	using System;
	using UnityEngine;
	using UniRx;
	using Main.Common;
	using Main.CacheData;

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
	}

	/// <summary>
	/// The edit window opened under a card row: the card's parameters. Show toggles it for a card
	/// (tapping the open card closes it).
	/// </summary>
	public class CardEditWindow2 : MonoBehaviour
	{
		[SerializeField] CardParamPanel cardParamPanel;

		private int cardId = 0;
		private int cardIndex = -1;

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
			if (info != null && cardParamPanel.GetOpendCardId() != cardId)
			{
				cardParamPanel.Show(info, cardIndex);
			}
		}

		public void Close()
		{
			cardId = 0;
			cardIndex = -1;
			if (cardParamPanel.IsOpen())
			{
				cardParamPanel.Close();
			}
		}
	}
}
