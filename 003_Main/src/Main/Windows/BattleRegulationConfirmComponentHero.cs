/*
 * Draws a regulation row whose options hold hero ids, as a list of hero icons. SetData shows or
 * hides the row like its base class. On the first visible call it fills the hero list with one
 * entry per hero master record. It then clears every selection, selects the heroes whose id is in
 * options, shows the list's parent only when the rule is available with options, and redraws the
 * list.
 */
using Main.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    public class BattleRegulationConfirmComponentHero : BattleRegulationConfirmComponent
    {

        #region SerializeField
        [SerializeField]
        private BattleRegulationConfirmComponentHeroList heroList;
        #endregion

        /// <summary>
        /// Empty override, so the base Awake does not run for this row.
        /// </summary>
        protected override void Awake()
        {
        }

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

                tglAvailable.isOn = item.available && hasOption;
                imgCaution.SetActive(item.notSatisfy);

                /// DataSource 更新
                if (heroList.DataSource.Count == 0)
                {
                    // Filled only while the list is empty, so each row reads the hero master once.
                    foreach (AcMasterDataHeroRecord record in AcMasterDataHero.GetRecordList())
                    {
                        BattleRegulationComponentConfirmHeroItem heroItem = new BattleRegulationComponentConfirmHeroItem();
                        heroItem.heroId = record.id;
                        heroItem.selected = false;
                        heroList.DataSource.Add(heroItem);
                    }
                }

                // リセット
                heroList.DataSource.ForEach( si => si.selected = false );

                // 表示判定
                heroList.transform.parent.gameObject.SetActive(item.available && hasOption);

                // 簡易バリデーション敵なやつ
                if(item.available == true)
                {
                    if( hasOption)
                    {
                        heroList.DataSource.ForEach( si =>
                        {
                            // E.g. options [3, 7] selects heroes 3 and 7 and clears every other
                            // entry.
                            si.selected = item.options.Contains(si.heroId);
                        });
                    }
                }
                heroList.UpdateItems();
            }
        }
    }
}
