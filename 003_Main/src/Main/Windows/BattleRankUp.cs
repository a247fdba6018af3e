/*
 * Fills the rank-up window from an item that holds the new BattleRank and a flag for whether
 * unlocked cards should be shown. BeforeOpen loads the previous and new rank icons. When the flag
 * is set and the card master data has non-event cards at the new rank, it shows up to five of
 * them, sorted by star_max descending, together with their total count. Otherwise it fills every
 * imgNoCard slot with a placeholder card sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using structure;
using UniRx;
using System.Linq;
using System;
using Main.Common;

/// <summary>
/// バトルランクアップ
/// </summary>
namespace Main.Windows {
	public class BattleRankUp : BaseWindow<UniRx.Tuple<BattleRank, bool>> {
        [SerializeField] Image imgRankBefore;
        [SerializeField] Image imgRankAfter;
        [SerializeField] GameObject objUnlockCard;
        [SerializeField] Image[] imgCard;
        [SerializeField] Image[] imgCardRank;
        [SerializeField] Text txtOpenCardNum;
        [SerializeField] Image[] imgNoCard;
        [SerializeField] GameObject objNoUnlock;

		protected override void Start() 
        {
			base.Start();
			Singleton<WindowsManager>.Instance.Add<BattleRankUp>(this);
            gameObject.SetActive(false);
        }
        
		protected override void BeforeOpen(UniRx.Tuple<BattleRank, bool> item)
		{
            BattleRank rank = item.Item1;
            bool openDisp = item.Item2;

            // Arithmetic on the enum value gives the member one below, so a rank of 3 yields 2 for
            // the "before" icon.
            BattleRank rankBefore = rank - 1;

            // The query is lazy, so Count() and Take(5) each run the filter over all card records
            // again.
            IOrderedEnumerable<AcMasterDataCardRecord> cards = Singleton<AcMasterDataCard>.Instance.GetAllRecords()
                .Where(c => c.get_rank == (int)rank && c.is_event == 0)
                .OrderByDescending(c => c.star_max);
            bool isOpenCards = openDisp && cards.Count() > 0;

            objUnlockCard.SetActive(isOpenCards);
            objNoUnlock.SetActive(!isOpenCards);
            if (isOpenCards)
            {
                // The index i picks the matching slot in imgCard and imgCardRank, so both arrays
                // need as many entries as the cards taken, up to five. The sprites arrive
                // asynchronously.
                cards.Take(5).ForEachIdx((c, i) =>
                {
                    c.DeckImage().LoadAssetAsObservable<Sprite>(true)
                        .Subscribe(obj =>
                        {
                            imgCard[i].sprite = obj;
                        });
                    c.ImageRarity().LoadAssetAsObservable<Sprite>(true)
                        .Subscribe(obj =>
                        {
                            imgCardRank[i].sprite = obj;
                        });
                });
                txtOpenCardNum.text = StringBufferTemporary.Sbt.ToString(cards.Count(), -1);
            }
            else
            {
                imgNoCard.ForEachIdx((img, i) =>
                {
                    "CardUI/Deck00/ui_game_deck_card9999".LoadAssetAsObservable<Sprite>(true)
                        .Subscribe(obj =>
                        {
                            img.sprite = obj;
                        });
                });
            }
            rankBefore.RankPath().LoadAssetAsObservable<Sprite>(true)
                .Subscribe(obj =>
                {
                    imgRankBefore.sprite = obj;
                });
            rank.RankPath().LoadAssetAsObservable<Sprite>(true)
                .Subscribe(obj =>
                {
                    imgRankAfter.sprite = obj;
                });
        }
	}
}
