/*
 * Shows a per-hero statistics table that the user can re-sort through a dropdown. BeforeDisplay
 * waits for hero master data, two text groups, the user's heroes and battle score totals. Once
 * they arrive it fills the dropdown labels once, builds one row per master hero on first display,
 * recomputes every row's five values and best-value flags, then sorts by the selected column.
 * SortRecords refills the panel's data source in the new order and shows the name and image of the
 * top row's hero. The static label array is shared by all instances and is written only when the
 * dropdown has no options yet.
 */
namespace Main.Account.Analyze
{
    using UnityEngine;
    using System.Linq;
    using System;
    using System.Collections.Generic;
    using UnityEngine.UI;
    using UniRx;
    using Main.CacheData;

    public class HeroReportView : Main.Common.MainContentView
    {

        /// <summary>
        /// Member order is the index into each row's values and bestFlags, into label, and the
        /// dropdown value, so ACTIBITY is column 0 and DEATH is column 3.
        /// </summary>
        private enum HeroReportType
        {
            ACTIBITY,
            WIN,
            KILL,
            DEATH,
            PORTAL,
        }

        /// <summary>
        /// Indexed by report type; SortRecords reads it for the report title, so InitDropDown must
        /// have run first.
        /// </summary>
        private static string[] label;

        [SerializeField] private UnityEngine.UI.Image imgHero;
        [SerializeField] private UnityEngine.UI.Text txtHeroName;
        [SerializeField] private UnityEngine.UI.Text txtReprtName;
        [SerializeField] private HeroReportPanel heroReportPanel;
        [SerializeField] private UnityEngine.UI.Dropdown drdReportType;
        /// <summary>
        /// Each row gets this same array instance in InitRedords, not a copy per row.
        /// </summary>
        [SerializeField] private UnityEngine.Color[] colText;
        [SerializeField] private int[] fontSize;

        private int drdReportSize;
        /// <summary>
        /// Stays -1 until the first successful BeforeDisplay, which then selects entry 0 once;
        /// later displays keep whatever the user picked.
        /// </summary>
        private int currentReportType;

        // Use this for initialization
        override protected void Start()
        {
            base.Start();
            // Any change of the dropdown value, including one set from code, re-sorts the table.
            this.drdReportType.onValueChanged.AsObservable().Subscribe(
                idx =>
                {
                    this.SortRecords(idx);
                });
            // Counts the enum members (5), which sizes each row's arrays and the loops over
            // columns.
            this.drdReportSize = Enum.GetValues(typeof(HeroReportType)).Length;
            this.currentReportType = -1;
        }

        override public UniRx.IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
        {
            // Emits exactly one bool and then completes: true once all loads finish and the table
            // is built, false if any load fails. The returned disposable does nothing, so
            // unsubscribing does not stop the loads.
            return Observable.Create<bool>(
                obs =>
            {
                var mdLoad = Observable.WhenAll(
                    Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
                    Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
                    Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                    Main.CacheData.ObservableUserData.GetHero(true),
                    Main.CacheData.ObservableUserData.GetBattleScoreTotal(true));
                mdLoad.Subscribe(
                    unit =>
                {
                    // Order matters: labels must exist before SortRecords reads label[reportType],
                    // and rows must hold fresh values before they are sorted.
                    this.InitDropDown();
                    this.InitRedords();
                    if(this.currentReportType < 0)
                    {
                        this.currentReportType = 0;
                        this.drdReportType.value = this.currentReportType;
                    }
                    // Sorts by the dropdown's current value so that an earlier user choice carries
                    // over to the next display.
                    this.SortRecords(this.drdReportType.value);


                    obs.OnNext(true);
                    obs.OnCompleted();
                },
                e => {
                    obs.OnNext(false);
                    obs.OnCompleted();
                });
                return Disposable.Create(() => { });
            });
        }

        private void InitDropDown()
        {
            // The options check makes the labels and options get built only once; the label texts
            // come from the MAIN text group that BeforeDisplay loads first.
            if (this.drdReportType.options.Count == 0)
            {
                HeroReportView.label = new string[]
                {
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_HERO_REPORT_VIEW_ITEM01),
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_HERO_REPORT_VIEW_ITEM02),
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_HERO_REPORT_VIEW_ITEM03),
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_HERO_REPORT_VIEW_ITEM04),
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_HERO_REPORT_VIEW_ITEM05)
                };
                for (int i = 0; i < this.drdReportSize; ++i)
                {
                    var option = new UnityEngine.UI.Dropdown.OptionData();
                    option.text = HeroReportView.label[i];
                    this.drdReportType.options.Add(option);
                }
                // Makes the dropdown caption show the newly added option text.
                this.drdReportType.RefreshShownValue();
            }
        }

        /// <summary>
        /// Rows that have a value come first, then rows are ordered by the chosen column:
        /// descending, except DEATH, where lower is better and the order is ascending. Ties fall
        /// back to ACTIBITY, descending. For example, DEATH values 1.2, null and 0.5 end up as 0.5,
        /// 1.2, null.
        /// </summary>
        private void SortRecords(int reportType)
        {
            List<HeroReportItem> sortedRecords;
            if (reportType != (int)HeroReportType.DEATH)
            {
                sortedRecords = this.heroReportPanel.DataSource
                .OrderByDescending(item => item.values[reportType].HasValue)
                .ThenByDescending(item => item.values[reportType])
                .ThenByDescending(item => item.values[0])
                .ToList();
            }
            else
            {
                sortedRecords = this.heroReportPanel.DataSource
                .OrderByDescending(item => item.values[reportType].HasValue)
                .ThenBy(item => item.values[reportType])
                .ThenByDescending(item => item.values[0])
                .ToList();

            }
            // Stops scroll inertia and brackets the clear and refill in BeginUpdate and EndUpdate.
            // The list jumps to its top so the leading row is visible.
            this.heroReportPanel.ScrollRect.StopMovement();
            this.heroReportPanel.DataSource.BeginUpdate();
            this.heroReportPanel.DataSource.Clear();
            this.heroReportPanel.DataSource.AddRange(sortedRecords);
            this.heroReportPanel.ScrollTo(0);
            this.heroReportPanel.DataSource.EndUpdate();
            // The hero shown is the leader of the chosen column; the user's main hero is used only
            // when the list is empty.
            var item0 = this.heroReportPanel.DataSource.FirstOrDefault();
            var heroRecord = AcMasterDataHero.GetById(ObservableUserData.User.mainHeroId);
            if(item0 != null)
            {
                heroRecord = item0.hero;
            }
            this.imgHero.transform.parent.gameObject.SetActive(false);//アセットバンドルの取得taskが遅いので非表示
            this.txtReprtName.text = label[reportType];
            this.txtHeroName.text = heroRecord.Name;
            heroRecord.UiManMenu().LoadAssetAsObservable<Sprite>(true).Subscribe(obj =>
            {
                this.imgHero.sprite = obj;
            });
            // Makes the image holder visible again one frame later, whether or not the sprite load
            // has emitted.
            Observable.ReturnUnit().DelayFrame(1).Subscribe(_ =>
            {
                this.imgHero.transform.parent.gameObject.SetActive(true);
            });
        }

        /// <summary>
        /// Rows are created once from the hero master list; after that each call clears every value
        /// to null and every flag to false, then refills them from the battle score totals. A hero
        /// with no score entry keeps nulls and so sorts last.
        /// </summary>
        private void InitRedords()
        {
            if (this.heroReportPanel.DataSource.Count == 0)
            {
                AcMasterDataHero.GetRecordList().ForEachIdx((hero, i) =>
                {
                    var item = new HeroReportItem();
                    item.hero = AcMasterDataHero.GetById(hero.Id);
                    item.values = new float?[this.drdReportSize];
                    item.bestFlags = new bool[this.drdReportSize];
                    item.textColor = this.colText;
                    item.textSize = this.fontSize;
                    this.heroReportPanel.DataSource.Add(item);
                });
            }
            this.heroReportPanel.DataSource.ForEach(item =>
            {
                for (int i = 0; i < this.drdReportSize; ++i)
                {
                    item.values[i] = null;
                    item.bestFlags[i] = false;
                }
            });
            // ACTIBITY is the hero's share of all battles, in percent. For example, 30 of 120
            // total battles gives 25.
            var allBattleCount = ObservableUserData.BattleScoreTotal.List().Sum(s=>s.battleCount);
            this.heroReportPanel.DataSource.ForEach(item => {
                var score = ObservableUserData.BattleScoreTotal.Get(item.hero.id);
                if(score != null)
                {
                    if(allBattleCount != 0)
                    {
                        item.values[(int)HeroReportType.ACTIBITY] = (float)score.battleCount / (float)allBattleCount * 100.0f;
                    }
                    else
                    {
                        item.values[(int)HeroReportType.ACTIBITY] = 0.0f;
                    }
                    if (score.battleCount != 0)
                    {
                        // WIN is a percentage, while KILL, DEATH and PORTAL are per-battle
                        // averages. For example, 12 wins and 45 kills in 30 battles give 40 and
                        // 1.5.
                        item.values[(int)HeroReportType.WIN] =       (float)score.winCount /
                                                                     (float)score.battleCount * 100.0f;
                        item.values[(int)HeroReportType.KILL] =      (float)score.killCount /
                                                                     (float)score.battleCount;
                        item.values[(int)HeroReportType.DEATH] =     (float)score.deathCount /
                                                                     (float)score.battleCount;
                        item.values[(int)HeroReportType.PORTAL] =    (float)score.captureCount /
                                                                     (float)score.battleCount;
                    }
                    else
                    {
                        // A score with zero battles gets 0 in every column instead of dividing by
                        // zero, so that hero still counts as having values.
                        item.values[(int)HeroReportType.WIN] = 0.0f;
                        item.values[(int)HeroReportType.KILL] = 0.0f;
                        item.values[(int)HeroReportType.DEATH] = 0.0f;
                        item.values[(int)HeroReportType.PORTAL] = 0.0f;
                    }
                }
            });
            // Holds the best value of each column: the maximum, or the minimum for DEATH; null
            // when no row has a value.
            var bestValues = new float?[this.drdReportSize];
            // 指定した列のbestValueを取得する
            for( int column = 0; column < this.drdReportSize; ++column)
            {
                // The lambda captures the shared loop variable column, but the deferred Where is
                // fully consumed by Any and Max or Min within the same iteration, so it reads the
                // intended column.
                Func<HeroReportItem, bool> s = (item) => { return item.values[column].HasValue; };
                var validItems = this.heroReportPanel.DataSource.Where(s);
                if (validItems.Any())
                {
                    if (column != (int)HeroReportType.DEATH)
                    {
                        bestValues[column] = validItems.Max(item => item.values[column].Value);
                    }
                    else
                    {
                        bestValues[column] = validItems.Min(item => item.values[column].Value);

                    }
                }
                else
                {
                    bestValues[column] = null;
                }
            }
            
            this.heroReportPanel.DataSource.ForEach(
                item =>
                {
                    for (int column = 0; column < this.drdReportSize; ++column)
                    {
                        // Uses exact float equality, so every row that ties the best value is
                        // flagged. For example, two heroes with 0 deaths per battle, including a
                        // hero with zero battles, are both marked.
                        if (bestValues[column].HasValue &&
                            item.values[column] == bestValues[column])
                        {
                            item.bestFlags[column] = true;
                        }
                    }
                });
        }
    }
}
