/*
 * Lets the player put one card into a slot of one or more decks and previews how each deck's total
 * attack, guard and life would change. BeforeOpen takes a pair whose Previous is the starting deck
 * index, which is also marked as the main deck, and whose Current is the card id to place. It then
 * clears pending changes, sizes the two item lists and draws the view. Deck buttons call
 * UpdateDeckIndex and card slots call ClickCardAtDeck, and both redraw through SetDeckInfo, which
 * reads the shared changes dictionary. Submit writes every pending slot into the cached deck data,
 * reports true when anything changed, and closes.
 */
using System.Collections.Generic;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using structure;

namespace Main.Windows
{
    public class ChangeDeckCard : BaseWindowCallback<Pair<int>, bool>
    {
        //-----------------------------------------------------------------------
        [SerializeField] ChangeDeckCard_DeckButtonList		deckButtonList;
        [SerializeField] ChangeDeckCard_CardList          	cardList;
        [SerializeField] PlayTweeners						imgBlockChange;
        [SerializeField] Text                               txtAttack, txtGuard, txtLife;
        [SerializeField] Color[]							colUpDown;
        [SerializeField] Image[]							imgAttack;
        [SerializeField] Image[]							imgGuard;
        [SerializeField] Image[]							imgLife;
        [SerializeField] Text[]                             txtSkillName;
        [SerializeField] Image								imgCardRep;
        [SerializeField] Image								imgRarityRep;
        [SerializeField] Text								txtLevelRep;
        [SerializeField] Text								txtLimitBreakRep;
        [SerializeField] Button                             btnSubmit;
        //-----------------------------------------------------------------------
        private int currentDeckIndex;
        private int currentCardId;
        private int mainDeckIndex;
        /// <summary>
        /// Default colour of the parameter texts, read in Start and restored by FillAmount when a
        /// value is unchanged.
        /// </summary>
        private Color paramTextClor;

        /// <summary>
        /// Card ids of the shown deck's four slots in card1..card4 order, rebuilt by SetDeckInfo
        /// and indexed by ClickCardAtDeck.
        /// </summary>
        private int[] usingCardIdList;
        /// <summary>
        /// Pending replacements keyed by deck index; the value holds the chosen slot (0 to 3) and
        /// the card id that slot held when it was chosen. There is one entry per deck, so changes
        /// to several decks can be pending at once, and all of them are written on submit.
        /// </summary>
        private Dictionary<int, KeyValuePair<int, int>> changes = new Dictionary<int, KeyValuePair<int, int>>();
        /// <summary>
        /// Attack, defence and life totals of the shown deck before any replacement; this is the
        /// baseline FillAmount compares against.
        /// </summary>
        private float[] initParam = new float[3];

        protected override void Start()
        {
	        base.Start();
            Singleton<WindowsManager>.Instance.Add<ChangeDeckCard>(this);

            // For each deck with a pending entry, the recorded slot index picks which of
            // card1..card4 receives currentCardId, and slot values outside 0 to 3 write nothing.
            // The callback gets true only when at least one deck had an entry, and the window
            // closes either way.
            btnSubmit.OnClickAsObservable().Subscribe(_ =>
            {
                if(changes.Count > 0)
                {
                    foreach(KeyValuePair<int, KeyValuePair<int, int>> d in changes)
                    {
                        int deckIdx = d.Key;
                        int cardIdx = d.Value.Key;

                        if(cardIdx == 0)
                        {
                            Main.CacheData.ObservableUserData.Deck.Get(deckIdx).card1 = currentCardId;
                        }
                        else if(cardIdx == 1)
                        {
                            Main.CacheData.ObservableUserData.Deck.Get(deckIdx).card2 = currentCardId;
                        }
                        else if(cardIdx == 2)
                        {
                            Main.CacheData.ObservableUserData.Deck.Get(deckIdx).card3 = currentCardId;
                        }
                        else if(cardIdx == 3)
                        {
                            Main.CacheData.ObservableUserData.Deck.Get(deckIdx).card4 = currentCardId;
                        }
                    }
	                DoSubmitDelegate(true);
                }
                else
                {
                    DoSubmitDelegate(false);
                }
                Close();
            });

            // The colour is captured before the window is hidden, so FillAmount has the original
            // to restore when a parameter returns to its baseline.
            paramTextClor = txtAttack.color;
            imgBlockChange.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        public void UpdateDeckIndex(int deckIndex)
        {
            // Clicking the deck already shown does no redraw. Otherwise pending changes are kept,
            // and the new deck is drawn with its own entry, if it has one.
            if(currentDeckIndex == deckIndex)
            {
                return;
            }
            currentDeckIndex = deckIndex;
            SetDeckInfo();
        }

        /// <summary>
        /// Makes two passes over the shown deck's slots. The first sums the stats of the cards
        /// actually in the deck into initParam. The second swaps in currentCardId at this deck's
        /// pending slot, fills the card list items and sums again, and the difference between the
        /// two sums drives the coloured bars.
        /// </summary>
        private void SetDeckInfo()
        {
            // Assumes deckButtonList.DataSource has at least one item per deck, which BeforeOpen
            // creates on the first opening.
            Main.CacheData.ObservableUserData.Deck.List().ForEachIdx((d, i) =>
            {
                deckButtonList.DataSource[i].deckIndex = d.index;
                deckButtonList.DataSource[i].isLocked = d.IsLock();
                deckButtonList.DataSource[i].isMainDeck = d.index == mainDeckIndex;
                deckButtonList.DataSource[i].isSelected = d.index == currentDeckIndex;
            });
            deckButtonList.UpdateItems();

            DeckInfo current = Main.CacheData.ObservableUserData.Deck.Get(currentDeckIndex);
            usingCardIdList = new [] { current.card1, current.card2, current.card3, current.card4 };
            AcMasterDataCard.CardParam deckParam = new AcMasterDataCard.CardParam();
            usingCardIdList.ForEachIdx((cardId, i) => 
            {
                // Each card's stats come from row level, column 0 of its parameter table, with the
                // level worked out from the owned count, exp and limit break.
                AcMasterDataCard.CardParam[,] paramList = Singleton<AcMasterDataCard>.Instance.GetParamById(cardId);
                CardInfo info = Main.CacheData.ObservableUserData.Card.Get(cardId);
                var level = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(cardId, info.count, info.exp, info.limitBreak).level;

                deckParam.Attack  += paramList[level, 0].Attack;
                deckParam.Defence += paramList[level, 0].Defence;
                deckParam.Life    += paramList[level, 0].Life;
            });


            initParam[0] = deckParam.Attack;
            initParam[1] = deckParam.Defence;
            initParam[2] = deckParam.Life;

            // -1 when the card to place is not in this deck yet. When it is, for example at slot
            // 2, that slot is marked as using, every slot becomes non-interactable and the block
            // overlay plays.
            int usingIdx = System.Array.IndexOf(usingCardIdList, currentCardId);
            deckParam = new AcMasterDataCard.CardParam();
            usingCardIdList.ForEachIdx((cardId, idx) =>
            {
                // Reassigning cardId only changes this iteration's value; usingCardIdList keeps
                // the original ids, so ClickCardAtDeck still records the replaced card.
                if (changes.ContainsKey(currentDeckIndex) && changes.Get(currentDeckIndex).Key == idx)
                {
                    cardId = currentCardId;
                    cardList.DataSource[idx].isReplace = true;
                }
                else
                {
                    cardList.DataSource[idx].isReplace = false;
                }
                cardList.DataSource[idx].cardId = cardId;
                cardList.DataSource[idx].isUsing = idx == usingIdx;
                cardList.DataSource[idx].interactable = usingIdx == -1;

                AcMasterDataCardRecord rec = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
                AcMasterDataCard.CardParam[,] paramList = Singleton<AcMasterDataCard>.Instance.GetParamById(cardId);
                CardInfo info = Main.CacheData.ObservableUserData.Card.Get(cardId);
                var level = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(cardId, info.count, info.exp, info.limitBreak).level;

                deckParam.Attack  += paramList[level, 0].Attack;
                deckParam.Defence += paramList[level, 0].Defence;
                deckParam.Life    += paramList[level, 0].Life;
                // A card whose skill id finds no record shows an empty skill name.
                var skillRec = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(rec.skill_id);
                if(skillRec != null)
                {
                    txtSkillName[idx].text = skillRec.Info();
                }
                else
                {
                    txtSkillName[idx].text = string.Empty;
                }
            });
            cardList.UpdateItems();

            imgBlockChange.gameObject.SetActive(usingIdx != -1);
            if(usingIdx != -1)
            {
	            imgBlockChange.Play();
            }

            // Totals are floored for display, so 1234.7 shows as 1234, while FillAmount still
            // compares the unfloored values.
            txtAttack.text     = Mathf.FloorToInt(deckParam.Attack).ToString("0");
            txtGuard.text      = Mathf.FloorToInt(deckParam.Defence).ToString("0");
            txtLife.text       = Mathf.FloorToInt(deckParam.Life).ToString("0");

            // Bar maximums come from the master data entry HOME_DECK_PARAM_MAX: param1 for attack,
            // param2 for guard and param3 for life.
            FillAmount(imgAttack, initParam[0], deckParam.Attack, AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param1, txtAttack);
            FillAmount(imgGuard , initParam[1], deckParam.Defence, AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param2, txtGuard);
            FillAmount(imgLife  , initParam[2], deckParam.Life, AcMasterDataAll.GetById("HOME_DECK_PARAM_MAX").param3, txtLife);

            // Enabled when any deck, not only the shown one, has a pending replacement.
            btnSubmit.interactable = changes.Count > 0;
        }

        /// <summary>
        /// Draws one stat as layered bars: bars[1] is the base fill and bars[0] the coloured
        /// overlay, while bars[2] is shown on an increase and bars[3] on a decrease, under a shared
        /// parent. Needs at least four bars and two colours in colUpDown, index 0 for up and 1 for
        /// down. With max 1000, before 300 and after 400 gives an up-coloured overlay at 0.4 over a
        /// base of 0.3 with bars[2] shown. Before 400 and after 300 gives a down-coloured overlay
        /// at 0.4 over a base of 0.3 with bars[3] shown.
        /// </summary>
        private void FillAmount(Image[] bars, float paramBefore, float paramAfter, float paramMax, Text txtParam)
        {
            // This is an exact float comparison, so any difference, however small, shows the up or
            // down state.
            if(paramBefore == paramAfter)
            {
                bars[0].gameObject.SetActive(false);
                bars[1].fillAmount = paramAfter / paramMax;
                bars[2].gameObject.SetActive(false);
                bars[3].gameObject.SetActive(false);
                bars[2].gameObject.transform.parent.gameObject.SetActive(false);
                txtParam.color = paramTextClor;
            }
            else if(paramBefore < paramAfter)
            {
                bars[0].gameObject.SetActive(true);
                bars[0].fillAmount = paramAfter / paramMax;
                bars[0].color = colUpDown[0];
                bars[1].fillAmount = paramBefore / paramMax;
                bars[2].gameObject.transform.parent.gameObject.SetActive(true);
                bars[2].gameObject.SetActive(true);
                bars[3].gameObject.SetActive(false);
                txtParam.color = colUpDown[0];
            }
            else
            {
                bars[0].gameObject.SetActive(true);
                bars[0].fillAmount = paramBefore / paramMax;
                bars[0].color = colUpDown[1];
                bars[1].fillAmount = paramAfter / paramMax;
                bars[2].gameObject.transform.parent.gameObject.SetActive(true);
                bars[2].gameObject.SetActive(false);
                bars[3].gameObject.SetActive(true);
                txtParam.color = colUpDown[1];
            }
        }

        /// <summary>
        /// Shows the card being placed: its deck image and rarity icon, which load asynchronously
        /// and are set when the sprites arrive, plus its level and its limit break count, whose
        /// badge is hidden at zero.
        /// </summary>
        private void SetRepCardnfo()
        {
            AcMasterDataCardRecord rec = Singleton<AcMasterDataCard>.Instance.GetRecordById(currentCardId);
            CardInfo info = Main.CacheData.ObservableUserData.Card.Get(currentCardId);
            var level = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(rec.id, info.count, info.exp, info.limitBreak).level;

            rec.DeckImage().LoadAssetAsObservable<Sprite>().Subscribe(obj =>
            {
                imgCardRep.sprite = obj;
            });
            rec.ImageRarity().LoadAssetAsObservable<Sprite>().Subscribe(obj =>
            {
                imgRarityRep.sprite = obj;
            });
            
            txtLevelRep.text = (string)(StringBufferTemporary.Sbt.i + "Lv " + level);
            txtLimitBreakRep.text = StringBufferTemporary.Sbt.ToString(info.limitBreak);
            txtLimitBreakRep.transform.parent.gameObject.SetActive(info.limitBreak > 0);
        }

        /// <summary>
        /// Slot buttons are disabled during the redraw and enabled again after it. With no entry
        /// for this deck, the clicked slot and the id it holds are recorded. With an entry, the Key
        /// of the value Rm returns is compared: a different slot gets a new entry for the clicked
        /// one, while clicking the recorded slot again adds none.
        /// </summary>
        public void ClickCardAtDeck(int cardIdx)
        {
            cardList.SetButtonInteractable(false);
            if(!changes.ContainsKey(currentDeckIndex))
            {
                changes.Add(currentDeckIndex, new KeyValuePair<int, int>(cardIdx, usingCardIdList[cardIdx]));
            }
            else
            {
                if(changes.Rm(currentDeckIndex).Key != cardIdx)
                {
                    changes.Add(currentDeckIndex, new KeyValuePair<int, int>(cardIdx, usingCardIdList[cardIdx]));
                }
            }
	        SetDeckInfo();
            cardList.SetButtonInteractable(true);
        }

        /// <summary>
        /// The deck button list is created once with one item per deck, and the card list once with
        /// four items, one per deck slot; both must exist before SetDeckInfo indexes them. Pending
        /// changes are cleared so selections from an earlier opening are not carried over.
        /// </summary>
        protected override void BeforeOpen(Pair<int> deckIdxCardId)
        {
            if(deckButtonList.DataSource.Count == 0)
            {
                for(int i = 0; i < Main.CacheData.ObservableUserData.Deck.List().Count; ++i)
                {
                    deckButtonList.DataSource.Add(new DeckButtonItem());
                }
            }

            changes.Clear();
            mainDeckIndex = deckIdxCardId.Previous;
            currentDeckIndex = deckIdxCardId.Previous;
            currentCardId = deckIdxCardId.Current;

            if(cardList.DataSource.Count == 0)
            {
                for(int i = 0; i < 4; ++i)
                {
                    cardList.DataSource.Add(new CardItem());
                }
            }
            SetDeckInfo();
            SetRepCardnfo();
        }
    }

    /// <summary>
    /// Display state of one deck slot: the card id shown, whether it is the pending replacement,
    /// whether it already holds the card being placed, and whether it may be clicked.
    /// </summary>
    public class CardItem
    {
        public int cardId;
        public bool isReplace;
        public bool isUsing;
        public bool interactable;
    }

    public class ChangeDeckCard_Card : FixedListPanelComponent<CardItem>
    {
        [SerializeField] Image 		imgCard;
        [SerializeField] Image      imgRarity;
        [SerializeField] Text       txtLevel, txtLimitBrake;
        [SerializeField] Button     btnSelect;
        [SerializeField] GameObject imgChange, imgReplace;
        [SerializeField] ChangeDeckCard 	changeDeckCard;

        protected override void Start()
        {
            base.Start();

            btnSelect.OnClickAsObservable().Subscribe(_ =>
            {
                // The slot's list Index is passed as the slot number, so the panel order must
                // match card1..card4.
                changeDeckCard.ClickCardAtDeck(Index);
            });

            imgReplace.SetActive(false);
        }

        /// <summary>
        /// The change and replace marks are chosen by isReplace, and a non-interactable slot hides
        /// both; for example, isReplace true with interactable false shows neither.
        /// </summary>
        public override void SetData(CardItem item)
        {
            Item = item;
            AcMasterDataCardRecord rec = Singleton<AcMasterDataCard>.Instance.GetRecordById(item.cardId);
            CardInfo info = Main.CacheData.ObservableUserData.Card.Get(item.cardId);
            var level = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(item.cardId, info.count, info.exp, info.limitBreak).level;

            rec.DeckImage().LoadAssetAsObservable<Sprite>().Subscribe(obj =>
            {
                imgCard.sprite = obj;
            });
            rec.ImageRarity().LoadAssetAsObservable<Sprite>().Subscribe(obj =>
            {
                imgRarity.sprite = obj;
            });
            txtLevel.text = StringBufferTemporary.Sbt.ToString(level);
            txtLimitBrake.text = StringBufferTemporary.Sbt.ToString(info.limitBreak);
            txtLimitBrake.transform.parent.gameObject.SetActive(info.limitBreak > 0);

            imgChange.SetActive(!item.isReplace);
            imgReplace.SetActive(item.isReplace);
            btnSelect.interactable = item.interactable;
            if(! item.interactable)
            {
                imgReplace.SetActive(item.interactable);
                imgChange.SetActive(item.interactable);
            }
        }
    }
    class ChangeDeckCard_CardList : FixedListPanel<ChangeDeckCard_Card, CardItem>
    {
        /// <summary>
        /// Forwards each CardItem to its slot component.
        /// </summary>
        protected override void SetData(ChangeDeckCard_Card component, CardItem item)
        {
            component.SetData(item);
        }
    }

    public class DeckButtonItem
    {
        public int deckIndex;
        public bool isMainDeck;
        public bool isSelected;
        public bool isLocked;
    }

    public class ChangeDeckCard_DeckButton : FixedListPanelComponent<DeckButtonItem>
    {
        [SerializeField] Text   	    txtDeckNo;
        [SerializeField] GameObject     imgLock, imgMainDeck;
        [SerializeField] LayoutElement  layoutElement;
        [SerializeField] Button         btnSelect;
        [SerializeField] ChangeDeckCard changeDeckCard;
        
        private uTools.uTweener tweener;

        protected override void Awake()
        {
            base.Awake();
            // The tweener is looked up on the same GameObject and replayed on each click.
            tweener = GetComponent<uTools.uTweener>();
        }

        protected override void Start()
        {
            base.Start();

            btnSelect.OnClickAsObservable().Subscribe(_ =>
            {
	            tweener.RePlayCustom();
                changeDeckCard.UpdateDeckIndex(Item.deckIndex);
            });
        }

        public override void SetData(DeckButtonItem item)
        {
			Item = item;
            // Deck numbers are shown 1-based, so deck index 0 shows as 1.
            txtDeckNo.text = StringBufferTemporary.Sbt.ToString(item.deckIndex + 1);
            imgMainDeck.SetActive(item.isMainDeck);
            imgLock.SetActive(item.isLocked);
            // The selected deck's button takes twice the flexible width of the others.
            if(item.isSelected)
            {
                layoutElement.flexibleWidth = 2.0f;
            }
            else
            {
                layoutElement.flexibleWidth = 1.0f;
            }
            // A button can switch decks only when its deck is neither shown nor locked, so this
            // button never calls UpdateDeckIndex for a locked deck.
            btnSelect.interactable = !item.isSelected && !item.isLocked;
        }
    }

    class ChangeDeckCard_DeckButtonList : FixedListPanel<ChangeDeckCard_DeckButton, DeckButtonItem>
    {
        protected override void SetData(ChangeDeckCard_DeckButton component, DeckButtonItem item)
        {
            component.SetData(item);
        }
    }
}
