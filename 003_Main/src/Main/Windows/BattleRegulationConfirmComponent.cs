/*
 * Draws one regulation row: SetData stores the item and hides the row when it is hidden or hidden
 * for Compe; otherwise it shows the row and fills in the name, formatted value, availability
 * toggle and caution icon.
 */
using Main.Common;
using UnityEngine.UI;

namespace Main.Windows
{
    public class BattleRegulationConfirmComponent : FixedListPanelComponent<BattleRegulationConfirmItem>
    {
        #region SerializeField
        [UnityEngine.SerializeField]
        protected Toggle tglAvailable;
        [UnityEngine.SerializeField]
        protected Text txtName;
        [UnityEngine.SerializeField]
        protected Text txtValue;
        [UnityEngine.SerializeField]
        protected UnityEngine.GameObject imgCaution;

        #endregion

        /// <summary>
        /// Empty override, so the base Start does not run for rows.
        /// </summary>
        protected override void Start()
        {
        }

        public override void SetData(BattleRegulationConfirmItem item)
        {
            Item = item;
            // 使わないパラメータは非表示
            if (item.hidden || item.hiddenCompe)
            {
                if (this.gameObject.activeSelf)
                {
                    this.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!this.gameObject.activeSelf)
                {
                    this.gameObject.SetActive(true);
                }
                txtName.text = item.name;
                // Reached only for visible rows, so hidden rows, which have no formatter, are
                // never formatted; e.g. a formatter "{0}%" with 50 shows "50%".
                txtValue.text = string.Format(item.valueFormatter, item.selectedValue);
                tglAvailable.isOn = item.available;
                imgCaution.SetActive(item.notSatisfy);
            }
        }
    }
}
