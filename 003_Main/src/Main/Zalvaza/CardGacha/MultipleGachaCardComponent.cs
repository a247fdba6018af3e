/*
 * Renders one card tile in the multi-draw gacha result list from a MultipleGachaCardItem. SetData
 * loads the card and rarity sprites asynchronously and plays or hides the new marker. It also
 * colours the limit-break counters and text window by whether the owned limit break is below the
 * level data's limit break. Start wires the info button to write the item's card id and list index
 * into the shared MainControl args and then open cardGachaResultView.
 */
namespace Main.Zalvaza.CardGacha
{
    using Common;
    using message;
    using structure;
    using System;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using uTools;

    public class MultipleGachaCardComponent : CustomListViewItem<MultipleGachaCardItem>
    {
        [SerializeField]
        private Image imgCard;
        [SerializeField]
        private Image imgRarity;
        [SerializeField]
        private Text txtLimitBreak;
        [SerializeField]
        private Text txtCardLevel;
        [SerializeField]
        private PlayTweeners isNew;
        [SerializeField]
        private GameObject imgShining;
        [SerializeField]
        private Text txtAquiredCount;
        [SerializeField]
        private Text txtRequireCount;
        [SerializeField]
        private Text txtPar;
        [SerializeField]
        private Text txtGetCount;
        [SerializeField]
        private Text txtTextWindow01;
        [SerializeField]
        private Image colTextWindow00;
        [SerializeField]
        private Image colTextWindow01;
        [SerializeField]
        private Button btnCardInfo;
        [SerializeField]
        private CardGachaResultView cardGachaResultView;

        public MultipleGachaCardComponent()
        {
        }

        protected override void Start()
        {
            base.Start();
            this.btnCardInfo.OnClickAsObservable().Subscribe<Unit>(delegate (Unit _) {
                // Both args are written before Show, so the result view opens with this tile's
                // card and its position in the list already set.
                Singleton<MainControl>.Instance.Args().CardId = base.Item.cardInfo.cardId;
                Singleton<MainControl>.Instance.Args().GachaCardIndex = base.Index;
                this.cardGachaResultView.Show();
            });
        }

        public override void SetData(MultipleGachaCardItem item)
        {
            // Item is stored here because the click handler, registered once in Start, reads
            // whichever item was set most recently.
            base.Item = item;
            structure.CardInfo cardInfo = item.cardInfo;
            structure.CardInfo ownCardInfo = item.ownCardInfo;
            AcMasterDataCardExp.LevelData after = item.after;
            AcMasterDataCardRecord cardMaster = item.cardMaster;
            string str = cardMaster.DeckImage();
            // The sprite is cleared only when its name is not the tail of the new asset path. A
            // component reused for a different card then shows no stale image while the load runs,
            // and the same card keeps its sprite without flicker.
            if ((this.imgCard.sprite != null) && !str.EndsWith(this.imgCard.sprite.name))
            {
                this.imgCard.sprite = null;
            }
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(str, true).Subscribe<Sprite>(delegate (Sprite obj) {
                this.imgCard.sprite = obj;
            });
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(cardMaster.ImageRarity(), true).Subscribe<Sprite>(delegate (Sprite obj) {
                this.imgRarity.sprite = obj;
            });
            // flag means the owned card is already at or above the maximum limit break, so no next
            // requirement is shown. flag2 means the owned limit break is lower than the level
            // data's limit break; it switches every counter and window to the second colour set
            // and turns on the shining effect.
            bool flag = item.ownCardInfo.limitBreak >= after.maxLimitBreak;
            bool flag2 = item.ownCardInfo.limitBreak < after.limitBreak;
            // Equal counts mean every owned copy came from this draw. For example, owned 1 and
            // drawn 1 plays the tween, while owned 3 and drawn 1 hides the marker.
            if (ownCardInfo.count == cardInfo.count)
            {
                this.isNew.Play();
            }
            else
            {
                this.isNew.gameObject.SetActive(false);
            }
            this.txtLimitBreak.text = StringBufferTemporary.Sbt.ToString(item.ownCardInfo.limitBreak, -1);
            // The whole badge container is hidden at limit break zero and shown from 1 upward.
            this.txtLimitBreak.transform.parent.gameObject.SetActive(item.ownCardInfo.limitBreak > 0);
            this.txtCardLevel.text = StringBufferTemporary.Sbt.ToString(after.level, -1);
            if (flag)
            {
                this.txtAquiredCount.text = StringBufferTemporary.Sbt.ToString(after.acquiredCount, -1);
                this.txtRequireCount.text = "-";
            }
            else
            {
                this.txtAquiredCount.text = StringBufferTemporary.Sbt.ToString(after.acquiredCount, -1);
                this.txtRequireCount.text = StringBufferTemporary.Sbt.ToString(after.requireCount, -1);
            }
            this.txtAquiredCount.color = !flag2 ? AcMasterDataUtility.LIMIT_BREAK_COLOR00 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
            this.txtPar.color = !flag2 ? AcMasterDataUtility.LIMIT_BREAK_COLOR00 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
            this.txtRequireCount.color = !flag2 ? AcMasterDataUtility.LIMIT_BREAK_COLOR00 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
            this.txtGetCount.text = StringBufferTemporary.Sbt.ToString(cardInfo.count, -1);
            this.txtTextWindow01.text = !flag2 ? AcMasterDataUtility.LIMIT_BREAK_TEXT01 : AcMasterDataUtility.LIMIT_BREAK_TEXT02;
            this.txtTextWindow01.color = !flag2 ? AcMasterDataUtility.LIMIT_BREAK_COLOR00 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
            this.colTextWindow01.color = !flag2 ? AcMasterDataUtility.LIMIT_BREAK_BG1_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_BG1_COLOR02;
            this.colTextWindow00.color = !flag2 ? AcMasterDataUtility.LIMIT_BREAK_BG2_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_BG2_COLOR02;
            this.imgShining.SetActive(flag2);
        }
    }
}
