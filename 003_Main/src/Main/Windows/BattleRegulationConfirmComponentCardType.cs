/*
 * Draws a regulation row whose options hold skill-type values, showing them as eleven checkboxes
 * instead of a formatted value. Awake builds a list of the toggles for resetting, plus a map from
 * skill type to toggle. SetData shows or hides the row like its base class, then clears every
 * toggle and turns on those whose skill type appears in options. The toggle panel is shown only
 * when the rule is available and has options.
 */
using System.Collections.Generic;
using Main.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    public class BattleRegulationConfirmComponentCardType : BattleRegulationConfirmComponent
    {
        #region SerializeField
        [SerializeField]
        private Toggle tglSkillType01;
        [SerializeField]
        private Toggle tglSkillType02;
        [SerializeField]
        private Toggle tglSkillType03;
        [SerializeField]
        private Toggle tglSkillType04;
        [SerializeField]
        private Toggle tglSkillType05;
        [SerializeField]
        private Toggle tglSkillType06;
        [SerializeField]
        private Toggle tglSkillType07;
        [SerializeField]
        private Toggle tglSkillType08;
        [SerializeField]
        private Toggle tglSkillType09;
        [SerializeField]
        private Toggle tglSkillType10;
        [SerializeField]
        private Toggle tglSkillType11;  
        [SerializeField]
        private GameObject objTogglePanel;
        #endregion

        #region member
	    /// <summary>
	    /// Used only to switch every checkbox off before options are applied.
	    /// </summary>
	    private List<Toggle>    tggleList;
        // Key: skillType
        private Dictionary<int, Toggle> tglSkillMap;
        #endregion

        /// <summary>
        /// SetData relies on both collections, so they are built here, after the base Awake.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // タイプチェックボックス
            tggleList = new List<Toggle>()
            {
                tglSkillType01,
                tglSkillType02,
                tglSkillType03,
                tglSkillType04,
                tglSkillType05,
                tglSkillType06,
                tglSkillType07,
                tglSkillType08,
                tglSkillType09,
                tglSkillType10,
                tglSkillType11,
            };

            // Keys run from 10 to 110 in steps of 10, the same values CardFilter's skill-type
            // toggles write.
            tglSkillMap = new Dictionary<int, Toggle>()
            {
                { 10,  tglSkillType01},
                { 20,  tglSkillType02},
                { 30,  tglSkillType03},
                { 40,  tglSkillType04},
                { 50,  tglSkillType05},
                { 60,  tglSkillType06},
                { 70,  tglSkillType07},
                { 80,  tglSkillType08},
                { 90,  tglSkillType09},
                { 100, tglSkillType10},
                { 110, tglSkillType11},
            };
        }

        /// <summary>
        /// Empty override, so the base Start does not run.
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
                var hasOption = !item.options.IsNullOrEmpty();
                // Available with no options counts as unavailable here: the toggle stays off and
                // the panel below stays hidden.
                tglAvailable.isOn = item.available && hasOption;
                imgCaution.SetActive(item.notSatisfy);

                // リセット
                tggleList.ForEach( t => t.isOn = false);
                
                // 表示判定
                objTogglePanel.SetActive(item.available && hasOption);

                // 簡易バリデーション敵なやつ
                if(item.available == true)
                {
                    if( hasOption)
                    {
                        // Each option value is looked up in the map; a value with no toggle, such
                        // as 15, turns nothing on, and duplicates just set the same toggle twice.
                        item.options.ForEach(skilltype => {
                            if (HashMap.Get(tglSkillMap, skilltype) != null)
                            {
                                HashMap.Get(tglSkillMap, skilltype).isOn = true;
                            }
                        });
                    }
                }
                // 条件満たしてない
                imgCaution.SetActive(item.notSatisfy);
            }
        }

    }
}
