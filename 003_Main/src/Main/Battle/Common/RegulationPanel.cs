/*
 * A regulation list panel built from custom-rule master records sorted by id, with one item per
 * record. Records with a negative default_idx become hidden items. SetCustomRegulation fills the
 * items from the user's stored regulations as editable rows. SetOfficialRegulation fills them from
 * competition or default master values as read-only rows. In both modes, items flagged invalid for
 * competition are hidden in Compe edit mode, and UpdateItems then pushes each item into its
 * component.
 */
using UnityEngine;
using UnityEngine.UI;
using common;
using Main.Common;
using System.Linq;
using Main.CacheData;
using Main.Util;

namespace Main.Battle.Common
{
    public class RegulationPanel : PreInstantiatePanel<RegulationComponent, RegulationItem>
    {
        void MakeDataSource()
        {
            // Sorting by id fixes the row order regardless of the order the records come back in.
            Singleton<AcMasterDataCustomRule>.Instance.GetRecordList(true).OrderBy(r => r.id).ToList().ForEach(r => {
                RegulationItem item = new RegulationItem();
                item.type = r.type;
                // Hidden items keep only their type; the name, values and other fields stay unset.
                if(r.default_idx < 0) {
                    item.hidden = true;
                } else {
                    item.hidden = false;
                    item.name = r.Label();
                    item.selectedValue = r.DefaultValue();
                    item.valueFormatter = r.formatter;
                    item.values = r.ValueList().ToArray();
                    item.invalidCompe = r.invalid_compe > 0;
                }
                DataSource.Add(item);
            });

            // Scrolls the list back to the top after it is built.
            scrollRect.verticalNormalizedPosition = 1f;
        }

        public void SetDefaultRegulation()
        {
            UpdateItems();
        }

        public void SetCustomRegulation(ObservableUserData.EBattleRegulationEditType editType)
        {
            // The data source is built only once, on first use, and later calls just refresh its
            // values.
            if (DataSource.Count == 0)
            {
                MakeDataSource();
            }

            DataSource.ForEach(item => {
                item.editable = true;
                common.BattleRegulation br = ObservableUserData.GetBattleRegulationByType((int)item.type);
                item.available = br.enabled;
                item.selectedValue = br.ToFloatValue();
                // For example, an item flagged invalidCompe is hidden in Compe mode but shown in
                // Custom mode.
                item.hiddenCompe = item.invalidCompe && editType == ObservableUserData.EBattleRegulationEditType.Compe;
            });

            UpdateItems();
        }

        public void SetOfficialRegulation(ObservableUserData.EBattleRegulationEditType editType)
        {
            if (DataSource.Count == 0)
            {
                MakeDataSource();
            }

            DataSource.ForEach(item => {
                item.editable = false;
                AcMasterDataCustomRuleRecord r = Singleton<AcMasterDataCustomRule>.Instance.GetRecordByType(item.type);
                // A rule with a competition value is shown as on with that value; otherwise it is
                // shown as off with its default value.
                if(r.HasCompetitionValue()) {
                    item.available = true;
                    item.selectedValue = r.CompetitionValue();
                } else {
                    item.available = false;
                    item.selectedValue = r.DefaultValue();
                }
                item.hiddenCompe = item.invalidCompe && editType == ObservableUserData.EBattleRegulationEditType.Compe;
            });

            UpdateItems();
        }

        protected override void SetData(RegulationComponent component, RegulationItem item)
        {
            component.SetData(item);
        }
    }
}
