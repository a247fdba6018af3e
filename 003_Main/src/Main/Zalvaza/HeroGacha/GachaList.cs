/*
 * Builds the gacha list from every hero gacha master record. It skips records not on sale, records
 * of type 30 whose play history has reached type_param1, and records for which FindPattern returns
 * 0. Each remaining record becomes a GachaItem holding its ID and pattern, and UpdateItems then
 * refreshes the panel, handing each item to GachaComponent.SetData.
 */
using Main.CacheData;
using Main.Common;
using System.Collections.Generic;

namespace Main.Zalvaza.HeroGacha
{
    class GachaList : FixedListPanel<GachaComponent, GachaItem>
    {
        public void SetData()
        {
            // Cleared first so that repeated calls rebuild the list instead of appending to it.
            DataSource.Clear();

            List<AcMasterDataHeroGachaRecord> list = AcMasterDataHeroGacha.Instance.GetRecordList();

            foreach (AcMasterDataHeroGachaRecord rec in list)
            {
                // 開始日判定
                if (!rec.IsOnSale()) continue;

                // ガチャが終了していないか
                if (rec.type == 30)
                {
                    structure.HeroGacha historyGacha = ObservableUserData.HeroGacha.Get(rec.id);
                    if (historyGacha != null)
                    {
                        if (historyGacha.total_count >= rec.type_param1) continue;
                    }
                }

                int pattern = AcMasterDataHeroGachaTable.Instance.FindPattern(rec.id);
                if (pattern == 0) continue;

                GachaItem item = new GachaItem();
                item.gachaId = rec.id;
                item.pattern = pattern;
                DataSource.Add(item);
            }

            UpdateItems();
        }

        protected override void SetData(GachaComponent component, GachaItem item)
        {
            component.SetData(item);
        }
    }
}
