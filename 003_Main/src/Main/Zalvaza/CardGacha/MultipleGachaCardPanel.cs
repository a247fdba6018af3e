/*
 * Turns a ResPlayCardGacha response into one MultipleGachaCardItem per drawn card and feeds them
 * to the tile view, which passes each item on to MultipleGachaCardComponent.SetData. Each item
 * pairs the drawn card with the cached owned card and with level data from before and after the
 * draw's experience.
 */
namespace Main.Zalvaza.CardGacha
{
    using Main.Common;
    using message;
    using structure;

    internal class MultipleGachaCardPanel : CustomTileView<MultipleGachaCardComponent, MultipleGachaCardItem>
    {
        public MultipleGachaCardPanel()
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public void SetData(ResPlayCardGacha resPlayCardGacha)
        {
            // The clear and all adds are bracketed by BeginUpdate and EndUpdate, with the scroll
            // reset to the top before EndUpdate.
            base.DataSource.BeginUpdate();
            base.DataSource.Clear();
            for (int i = 0; i < resPlayCardGacha.forEffect.Count; i++)
            {
                structure.CardInfo info = resPlayCardGacha.forEffect[i];
                int cardId = info.cardId;
                AcMasterDataCardRecord recordById = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
                structure.CardInfo info2 = Main.CacheData.ObservableUserData.Card.Get(cardId);
                // before uses owned exp minus the exp carried by the drawn card, and after uses
                // the current owned exp; both use the current count and limit break. For example,
                // owned exp 150 with drawn exp 40 gives before at 110.
                AcMasterDataCardExp.LevelData levelInfoByExp = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(recordById.id, info2.count, info2.exp - info.exp, info2.limitBreak);
                AcMasterDataCardExp.LevelData data3 = Singleton<AcMasterDataCardExp>.Instance.GetLevelInfoByExp(recordById.id, info2.count, info2.exp, info2.limitBreak);
                base.DataSource.Add(new MultipleGachaCardItem { 
                    ownCardInfo = info2,
                    cardInfo = info,
                    battleExp = resPlayCardGacha.addBbattleExp[i],
                    cardMaster = recordById,
                    before = levelInfoByExp,
                    after = data3
                });
            }
            base.SetScrollValue(0f, false);
            base.DataSource.EndUpdate();
            base.CalculateMaxVisibleItems();
        }

        protected override void SetData(MultipleGachaCardComponent component, MultipleGachaCardItem item)
        {
            component.SetData(item);
        }
    }
}
