/*
 * Shows one deck card: looks up the card's master record, derives its level from count, experience
 * and limit break, loads the deck and rarity sprites asynchronously, and fills the level and
 * limit-break texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Main.Common;
using UniRx;

namespace Main.Battle.Common
{
    public class DeckCard : FixedListPanelComponent<structure.CardInfo>
    {
        [SerializeField]
        private Image imgCard;
        [SerializeField]
        private Image imgRarity;
        [SerializeField]
        private Text txtLevel;
        [SerializeField]
        private Text txtLimitBreak;

        public override void SetData(structure.CardInfo cardInfo)
        {
            Item = cardInfo;
            var cardId = cardInfo.cardId;
            var record = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
            var levelInfo = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(record.id, cardInfo.count, cardInfo.exp, cardInfo.limitBreak);

            // The sprites are assigned when loading completes, which can be after SetData has
            // returned.
            record.DeckImage().LoadAssetAsObservable<Sprite>(true).Subscribe((obj) => imgCard.sprite = obj);
            record.ImageRarity().LoadAssetAsObservable<Sprite>(true).Subscribe((obj) => imgRarity.sprite = obj);
            txtLevel.text = StringBufferTemporary.Sbt.ToString(levelInfo.level);
            txtLimitBreak.text = StringBufferTemporary.Sbt.ToString (cardInfo.limitBreak);

            // The whole limit-break container, the label's parent, is hidden when limitBreak is 0
            // or less.
            txtLimitBreak.transform.parent.gameObject.SetActive (cardInfo.limitBreak > 0);
        }
    }
}
