/*
 * Defines the data for one deck row and the view that shows it. SetData fetches the deck's four
 * cards from cached user data, shows them with the deck's combined stats, and disables selection
 * when any card slot is 0. The select button stores the deck index in the shared main arguments,
 * then opens the next screen for the battle mode: rank-match waiting, the arena room, room ID
 * entry, the stage list or the friend deck list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Main.Common;
using UniRx;
using Main.Battle.Rank;
using Main.Battle.Single;
using structure;
using Main.Battle.Custom;

namespace Main.Battle.Common
{
	[System.Serializable]
	public class DeckListPanelItem
	{
		/// <summary>
		/// Hero whose parameters scale the deck stats shown in DeckParamPanel.
		/// </summary>
		public int heroId;
		public DeckInfo deckInfo;
		/// <summary>
		/// Starting state of the select button; SetData can still force it off.
		/// </summary>
		public bool interactable;
	}

	public class DeckListPanelComponent : Main.Common.CustomListViewItem<DeckListPanelItem>
	{
		[SerializeField]
		private Text deckName;
		[SerializeField]
		private Button selectButton;
		[SerializeField]
		private DeckCardList pnlCardList;
		[SerializeField]
		private DeckParamPanel deckParam;

		[SerializeField]
		private BattleRoomIdView battleRoomIdView;
		[SerializeField]
		private ArenaRoomView arenaRoomView;
		[SerializeField]
		private WaitingRankMatch waitingRankMatch;
		[SerializeField]
		private StageListView stageListView;
		[SerializeField]
		private FriendDeckListView friendDeckListView;

        protected override void Start()
        {
            base.Start();
            // 選択ボタン
            selectButton.OnClickAsObservable().Subscribe((x) =>
                {
                    // DeckIndex is written before navigating so the next view can read the chosen
                    // deck.
                    Singleton<MainControl>.Instance.Args().DeckIndex = this.Item.deckInfo.index;
                    
                    // A mode not listed here only stores DeckIndex and opens nothing.
                    switch (Singleton<MainControl>.Instance.Args().BattleViewMode)
                    {
                        case BattleViewMode.ARENA:
                            // Arena: without a room match the player waits for a rank match; a
                            // room host goes straight to the arena room; a guest first enters a
                            // room ID.
                            if (Singleton<MainControl>.Instance.Args().ArenaRoomMatch == false)
                            {
                                waitingRankMatch.Show();
                            }
                            else if (Singleton<MainControl>.Instance.Args().ArenaRoomHost)
                            {
                                arenaRoomView.Show();
                            }
                            else
                            {
                                battleRoomIdView.Show();
                            }
                            break;
                        case BattleViewMode.CUSTOM:
                            // Custom: the host picks a stage; a guest enters a room ID.
                            if (Singleton<MainControl>.Instance.Args().CustomRoomHost)
                            {
                                stageListView.Show();
							}
							else 
							{
								battleRoomIdView.Show();
							}
							break;
						case BattleViewMode.SINGLE:
							friendDeckListView.Show();
							break;
					}

	            });
	    }

		public override void SetData (DeckListPanelItem item)
		{
			Item = item;

			// The shown number is 1-based, so index 0 shows "DECK 1".
			deckName.text = StringBufferTemporary.Sbt.i + "DECK " + (item.deckInfo.index+1);

			// Set DeckCardList.
			var cardList = new List<CardInfo>();
			
			// The list keeps slot order card1 to card4; both DeckCardList and DeckParamPanel use
			// it.
			var card = Main.CacheData.ObservableUserData.Card.Get(item.deckInfo.card1);
			cardList.Add(card);
			card = Main.CacheData.ObservableUserData.Card.Get(item.deckInfo.card2);
			cardList.Add(card);
			card = Main.CacheData.ObservableUserData.Card.Get(item.deckInfo.card3);
			cardList.Add(card);
			card = Main.CacheData.ObservableUserData.Card.Get(item.deckInfo.card4);
			cardList.Add(card);

			pnlCardList.SetData(cardList);

			selectButton.interactable = item.interactable;

			// A slot value of 0 disables selection even when item.interactable is true.
			if(item.deckInfo.card1 == 0 )
			{
				selectButton.interactable = false;
			}
			if(item.deckInfo.card2 == 0 )
			{
				selectButton.interactable = false;
			}
			if(item.deckInfo.card3 == 0 )
			{
				selectButton.interactable = false;
			}
			if(item.deckInfo.card4 == 0 )
			{
				selectButton.interactable = false;
			}

			var heroInfo = Main.CacheData.ObservableUserData.Hero.Get (item.heroId);
			// A hero missing from cached data is replaced by a placeholder that carries only the
			// ID, so DeckParamPanel can still look up hero parameters by that ID.
			if(heroInfo == null)
			{
				heroInfo = new HeroInfo ();
				heroInfo.heroId = item.heroId;
			}

			// Set DeckParam.
			deckParam.SetData(new DeckParamItem{heroInfo=heroInfo, cardList=cardList});
		}
	}
}
