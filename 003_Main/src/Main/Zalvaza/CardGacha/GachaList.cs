/*
 * Builds the card-gacha list. SetData clears DataSource and adds one GachaItem for each on-sale
 * master record that has a nonzero table pattern, then calls UpdateItems. Each row is then filled
 * by GachaComponent.SetData.
 */
using Main.Common;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Network.WebSocket;
using structure;
using Main.CacheData;
using Main.GameScene;

namespace Main.Zalvaza.CardGacha
{
    class GachaList : FixedListPanel<GachaComponent, GachaItem>
    {
        #region define
        #endregion // define

        #region implement
        #endregion // implement

        #region public
        public void SetData()
        {
            DataSource.Clear();
            var records = Singleton<AcMasterDataCardGacha>.Instance.GetRecordList();
            foreach (var record in records)
            {
                if (!record.IsOnSale())
                    continue;
                // Records of type 30 are dropped once the user's total_count reaches type_param1;
                // for example, a type_param1 of 1 with a total_count of 1 is skipped.
                if (record.type == 30)
                {
                    var gachaCount = ObservableUserData.CardGacha.Get(record.id);
                    if (gachaCount != null && gachaCount.total_count >= record.type_param1)
                        continue;
                }
                int pattern = Singleton<AcMasterDataCardGachaTable>.Instance.FindPattern(record.id);
                // A pattern of 0 from FindPattern drops the record from the list.
                if (pattern == 0)
                    continue;
                GachaItem item = new GachaItem();
                item.gachaId = record.id;
                item.pattern = pattern;
                DataSource.Add(item);
            }
            UpdateItems();
        }
        #endregion // public

        #region override
        protected override void SetData(GachaComponent component, GachaItem item)
        {
            component.SetData(item);
        }
        #endregion // override
    }
}
