/*
 * Displays one card's artwork, rarity, level and limit-break count from a CardInfo and reports
 * clicks on it. SetData stores the info and fills the UI from master data. The two sprites are
 * assigned whenever their asset loads complete. Start forwards Button clicks through the OnClick
 * subject once data has been set.
 */
using UnityEngine;
using UnityEngine.UI; 
using UniRx;
using Main.Common;
using structure;

namespace Main.Common
{
    /// <summary>
    /// カード画像表示用UI
    /// </summary>
    public class CardIcon : MonoBehaviour
	{
        public Subject<CardInfo> OnClick = new Subject<CardInfo>();

        [SerializeField]
		Image imgCard;
		[SerializeField]
		Image imgRarity;
        [SerializeField]
        Text txtLevel;
        [SerializeField]
        Text txtLimitBreak;

        CardInfo cardInfo = null;

        void Start()
        {
            var btn = GetComponent<Button>();
            if(btn != null)
            {
				btn.OnClickAsObservable()
					.Subscribe( _ => 
					{ 
						// Clicks made before the first SetData publish nothing.
						if(cardInfo != null)
						{
							OnClick.OnNext(cardInfo);
						}
					});
            }
        }

        public void SetData(CardInfo cardInfo)
        {
            this.cardInfo = cardInfo;

			// マスタデータ
			AcMasterDataCardRecord card = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardInfo.cardId);
            // The level is derived from count, experience and limit break, not read from CardInfo.
            AcMasterDataCardExp.LevelData levelData = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(card.id, cardInfo.count, cardInfo.exp, cardInfo.limitBreak);

            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(card.DeckImage(), true).Subscribe(obj => { imgCard.sprite = obj; });
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(card.ImageRarity(), true).Subscribe(obj => { imgRarity.sprite = obj; });
            txtLevel.text = StringBufferTemporary.Sbt.ToString(levelData.level);
            txtLimitBreak.text = StringBufferTemporary.Sbt.ToString(cardInfo.limitBreak);
            // Hides the limit-break badge's parent when the count is 0.
            txtLimitBreak.transform.parent.gameObject.SetActive(cardInfo.limitBreak > 0);
        }
    }
}
