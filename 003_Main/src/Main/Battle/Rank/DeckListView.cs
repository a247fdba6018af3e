/*
 * Screen wrapper that fills its deck list once the main text data has loaded, and that writes
 * edited card IDs back into the cached deck list before redrawing.
 */
using Main.CacheData;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Rank
{
public class DeckListView : MainContentView
{
	[SerializeField] private Main.Battle.Common.DeckListPanel panel;

	public override IObservable<bool> BeforeDisplay(MainContentView preview)
	{
		// テキスト準備
		IObservable<Unit> preload =
			Observable.WhenAll(
				ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)
			);
		// The list fills only after the text load, but the base result is returned at once, so the
		// screen may appear before the list is populated.
		preload.Subscribe(_ =>
		{
			this.panel.SetData();
		});
		return base.BeforeDisplay(preview);
	}

	public void UpdateDeck(structure.DeckInfo deckInfo)
	{
		int deckIndex = deckInfo.index;
		// Writes into the cached deck at deckInfo.index, which must already exist in the list.
		ObservableUserData.Deck.List()[deckIndex].card1 = deckInfo.card1;
		ObservableUserData.Deck.List()[deckIndex].card2 = deckInfo.card2;
		ObservableUserData.Deck.List()[deckIndex].card3 = deckInfo.card3;
		ObservableUserData.Deck.List()[deckIndex].card4 = deckInfo.card4;
		panel.UpdateItems();
	}
}
}
