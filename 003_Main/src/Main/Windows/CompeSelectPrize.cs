/*
 * Lets the player pick competition prizes, keeping a working list that is edited while the window
 * is open apart from a fixed list of confirmed choices. Init builds the working list from four
 * reward groups, each led by a title item, totals the cost, copies the list to the fixed one and
 * binds the panel. BeforeOpen waits for the reward and text master data, then copies the fixed
 * list back over the working list and rebinds it, so edits not confirmed by submit are dropped.
 * Submit copies working to fixed and returns the panel.
 */
using System.Collections.Generic;
using Main.Common;
using structure;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Main.Competition;

namespace Main.Windows
{
    // ********** CompeSelectPrize

    public class CompeSelectPrize : BaseWindowCallback<VoidItem, CompePrizeList>
    {
        // ********** serialize field

        [SerializeField] Button m_btnSubmit;               // 提出する
        [SerializeField] CompePrizeList m_prizeList;       // 賞品リスト
        [SerializeField] Text m_txtCost;                   // コスト

        // ********** system field

        private List<CompePrizeItem> m_prizeItemListWork = new List<CompePrizeItem>();      // ウィンドウ開封中ワーク
        private List<CompePrizeItem> m_prizeItemListFix = new List<CompePrizeItem>();       // 確定した選択肢
        private int m_cost;                                                                 // コスト

        // ********** public method

        // ウィンドウ作成時処理
        public CompePrizeList Init()
        {
            // プライズリスト作成

            m_prizeItemListWork.Clear();
            // A group whose record list is null or empty adds neither a title nor items.
            var rewardRecordList = Singleton<AcMasterDataCompeReward>.Instance.GetBasicRecordList();
            if (!rewardRecordList.IsNullOrEmpty())
            {
                //  タイトル

                m_prizeItemListWork.Add(new CompePrizeItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1704378147), true));

                foreach (var rewardRecord in rewardRecordList)
                {
	                // A reward with a fixed selection hides the prize name and gets the changeable
	                // check. Every reward item is handed _onChangePrize as its change callback.
	                m_prizeItemListWork.Add(new CompePrizeItem(isSelectable: true, isPrizeNameVisible: !rewardRecord.IsFixSelection(), isChangeableCheck: rewardRecord.IsFixSelection(), compeRewardId: rewardRecord.id, selectedRewardCost: 0, onChangePrize: _onChangePrize));
	            }
            }

            var topRecordList = Singleton<AcMasterDataCompeReward>.Instance.GetTopRecordList();
            if (!topRecordList.IsNullOrEmpty())
            {
                m_prizeItemListWork.Add(new CompePrizeItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1674219972), true));

                foreach (var rewardRecord in topRecordList)
                {
                    m_prizeItemListWork.Add(new CompePrizeItem(isSelectable: true, isPrizeNameVisible: !rewardRecord.IsFixSelection(), isChangeableCheck: rewardRecord.IsFixSelection(), compeRewardId: rewardRecord.id, selectedRewardCost: 0, onChangePrize: _onChangePrize));
                }
            }

            var personalRecordList = Singleton<AcMasterDataCompeReward>.Instance.GetPersonalRecordList();
            if (!personalRecordList.IsNullOrEmpty())
            {
                m_prizeItemListWork.Add(new CompePrizeItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 2134592273), false));

                foreach (var rewardRecord in personalRecordList)
                {
	                m_prizeItemListWork.Add(new CompePrizeItem(isSelectable: true, isPrizeNameVisible: !rewardRecord.IsFixSelection(), isChangeableCheck: rewardRecord.IsFixSelection(), compeRewardId: rewardRecord.id, selectedRewardCost: 0, onChangePrize: _onChangePrize));
                }
            }

            var specialRecordList = Singleton<AcMasterDataCompeReward>.Instance.GetSpecialRecordList();
            if (!specialRecordList.IsNullOrEmpty())
            {
                m_prizeItemListWork.Add(new CompePrizeItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1094138280), false));

                foreach (var rewardRecord in specialRecordList)
                {
	                m_prizeItemListWork.Add(new CompePrizeItem(isSelectable: true, isPrizeNameVisible: !rewardRecord.IsFixSelection(), isChangeableCheck: rewardRecord.IsFixSelection(), compeRewardId: rewardRecord.id, selectedRewardCost: 0, onChangePrize: _onChangePrize));
                }
            }

            // Cost is totalled before _apply, so the fixed list starts out equal to the working
            // list.
            _onChangePrize();

            _apply();

            // The panel is bound to the working list, and the caller gets the same panel object
            // the window edits.
            m_prizeList.SetData(m_prizeItemListWork);

            return m_prizeList;
        }

        protected override void Start()
        {
            base.Start();
            Singleton<WindowsManager>.Instance.Add<CompeSelectPrize>(this);

            m_btnSubmit.OnClickAsObservable().Subscribe(_ =>
            {
                _apply();

                // The caller receives the panel itself rather than a copy of the chosen items.
                DoSubmitDelegate(m_prizeList);
                Close();

            });

            gameObject.SetActive(false);
        }

        protected override void BeforeOpen()
        {
            Observable.WhenAll(Main.CacheData.ObservableMasterData.Load<AcMasterDataCompeReward>(), Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)).Subscribe(_ =>
            {
                // The working list is rebuilt from the fixed list once both loads finish, and the
                // cost is then recomputed for it.
                _revert();

                m_prizeList.SetData(m_prizeItemListWork);

                _onChangePrize();

            }, e =>
            {
                // Load errors are ignored, leaving the list as it was.
                return;
            });
        }

        // ********** private method

        // 賞品が変動した
        private void _onChangePrize()
        {
            // Sums Cost over every item in the working list, titles included; for example, items
            // costing 0, 100 and 250 give 350.
            m_cost = 0;
            foreach (var item in m_prizeItemListWork)
            {
                m_cost += item.Cost();
            }
            m_txtCost.text = m_cost.ToString();
        }

        // 施用
        private void _apply()
        {
            // Confirms the current working choices by overwriting the fixed list.
            _copy(m_prizeItemListWork, m_prizeItemListFix);
        }

        // 戻す
        private void _revert()
        {
            // Drops unconfirmed edits by overwriting the working list with the fixed one.
            _copy(m_prizeItemListFix, m_prizeItemListWork);
        }

        // コピー
        private void _copy(List<CompePrizeItem> aSrc, List<CompePrizeItem> aDest)
        {
            // The destination is cleared and refilled with new items. SelectedReward is rebuilt
            // through its constructor, while the other fields, including the record, reward list
            // and callback, are assigned directly.
            aDest.Clear();
	        foreach (var itemSrc in aSrc)
	        {
	            CompePrizeItem itemDest = new CompePrizeItem()
	            {
	                IsTitle = itemSrc.IsTitle,
                    Title = itemSrc.Title,
                    IsLock = itemSrc.IsLock,
                    Editable = itemSrc.Editable,
                    IsChangeableCheck = itemSrc.IsChangeableCheck,
                    IsCheck = itemSrc.IsCheck,
                    PrizeName = itemSrc.PrizeName,
                    CompeRewardRecord = itemSrc.CompeRewardRecord,
                    SelectedReward = new CompePrizeItemRewardInfo(itemSrc.SelectedReward),
                    RewardInfoList = itemSrc.RewardInfoList,
                    OnChangePrize = itemSrc.OnChangePrize,
	            };

	            aDest.Add(itemDest);
	        }
        }
    }
}
