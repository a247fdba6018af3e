/*
 * Shows a window listing battle regulation rules as rows drawn by the panel's components. InitData
 * fills the panel's DataSource once, with one item per custom-rule master record sorted by id. On
 * each open, BeforeOpen resets every item to its master default. It then overlays the enabled
 * state, value and options from the context's regulation list, flags the types in ngTypes, and has
 * the panel redraw. Start registers the window with WindowsManager and hides it until it is
 * opened.
 */
using System.Collections.Generic;
using System.Linq;
using Main.CacheData;
using Main.Common;
using UnityEngine;

namespace Main.Windows
{
    public class BattleRegulationConfirm : BaseWindow<BattleRegulationConfirm.OpenContext>
    {
        /// <summary>
        /// Open-time input: a null regulations leaves every row at its master default and marked
        /// unavailable.
        /// </summary>
        public class OpenContext {
            public bool isCustom;
            public common.BattleRegulationList regulations;
            public List<common.BattleRegulation.RegulationType> ngTypes ;
            public ObservableUserData.EBattleRegulationEditType type;
        }

        #region Member
        [SerializeField]
        private GameObject imgWarning;
        [SerializeField]
        private BattleRegulationConfirmPanel panel;


        #endregion

        protected override void Start()
        {
            base.Start();
            Singleton<WindowsManager>.Instance.Add(this);
            this.gameObject.SetActive(false);
        }

        protected override void BeforeOpen(BattleRegulationConfirm.OpenContext context)
        {
            // InitData must come first, because on the first open DataSource is empty and the
            // ForEach below would do nothing.
            InitData();
            imgWarning.SetActive(!context.ngTypes.IsNullOrEmpty());
            panel.DataSource.ForEach(item =>
            {
                item.isCustom = context.isCustom;
                item.selectedValue = item.defaultValue;
                item.available = false;
                item.notSatisfy = false;
                if (context.regulations != null)
                {
                    // Matches by the enum type cast to int; the first match wins, and no match
                    // leaves the values reset above.
                    var regulation = context.regulations.regulations.FirstOrDefault(r => (int)r.type == item.type);
                    var ng = context.ngTypes != null && context.ngTypes.Any(t => (int)t == item.type);
                    if (regulation != null)
                    {
                        item.available = regulation.enabled;
                        item.selectedValue = regulation.ToFloatValue();
                        // A type in ngTypes is flagged only when the regulation list also holds
                        // that type.
                        item.notSatisfy = ng;
                        item.options = regulation.options;
                    }
                }

                // Recomputed on each open: true only for rules marked invalid for Compe while the
                // edit type is Compe, which makes the row hide itself.
                item.hiddenCompe = item.invalidCompe && context.type == ObservableUserData.EBattleRegulationEditType.Compe;
            });
            panel.UpdateItems();
        }
    
        /// <summary>
        /// マスター設定をぶち込む
        /// </summary>
        public void InitData()
        {
            // Builds the items only while DataSource is empty, so master data is read once and
            // later calls change nothing.
            if (panel.DataSource.IsNullOrEmpty())
            {
                Singleton<AcMasterDataCustomRule>.Instance.GetRecordList(true)
                .OrderBy(r => r.id)
                .ToList()
                .ForEach(r =>
                {
                    var item = new BattleRegulationConfirmItem();
                    item.type = r.type;
                    // A negative default_idx marks an unused rule: the item keeps only its type,
                    // is still added, and its component hides it.
                    if (r.default_idx < 0)
                    {
                        item.hidden = true;
                    }
                    else
                    {
                        item.hidden = false;
                        item.name = r.Label();
                        item.defaultValue = r.DefaultValue();
                        item.selectedValue = item.defaultValue;
                        item.valueFormatter = r.formatter;
                        item.available = false;
                        item.notSatisfy = false;
                        item.invalidCompe = r.invalid_compe > 0;
                        item.hiddenCompe = false;
                    }
                    panel.DataSource.Add(item);
                });
            }
        }
    }

    [System.Serializable]
    public class BattleRegulationConfirmItem
    {
        public bool isCustom;
        public int type;
        public string name;
        public float defaultValue;
        public float selectedValue;
        public string valueFormatter;
        public bool available;
        public bool notSatisfy;
        /// <summary>
        /// Read as skill-type values by the card-type row and as hero ids by the hero row.
        /// </summary>
        public List<int> options;
        public bool hidden;
        public bool invalidCompe; // competeで使われない
        public bool hiddenCompe;
    }
}
