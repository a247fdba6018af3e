/*
 * Builds the rows of the competition prize-winner list from a competition result held by the view.
 * Ready stores the server result. BeforeDisplay then waits for the master data and text loads,
 * sets the reconnect flag and hands the built rows to m_prizeWinnerList.
 * _createPrizeWinnerItemList wraps each winner in a CompePrizeWinnerInfo, which resolves the
 * reward record and the chosen reward id. It then splits the winners into three prize groups,
 * sorts each group by reward order and emits a header row followed by that group's winner rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SerializeField = UnityEngine.SerializeField;
using UniRx;
using message;
using common;
using structure;

namespace Main.Competition
{
    public class CompePrizeWinnersView : Main.Common.MainContentView
    {
        /// <summary>
        /// Chosen for condition-10 rows: blue when the result's winTeam is TEAM_1, red for any
        /// other winTeam value.
        /// </summary>
        private const string TEAM_SPRITE_BLUE = "Compe/ui_Main_CompetitionRoot_KeyBlue";         //!< チームのアイコン
        private const string TEAM_SPRITE_RED  = "Compe/ui_Main_CompetitionRoot_KeyRed";          //!< チームのアイコン
        [SerializeField]                                                      private /*****/ CompePrizeWinnerList m_prizeWinnerList;              //!< 受賞者リスト  
                                                                              /// <summary>
                                                                              /// Set only by Ready and read by
                                                                              /// _createPrizeWinnerItemList, so Ready must be
                                                                              /// called before BeforeDisplay's loads finish.
                                                                              /// </summary>
                                                                              private /*****/ ResGetCompetitionResult m_resCompeResult;             //!< 対抗戦マッチング解除情報

        public CompePrizeWinnersView() {}
        protected override void Start() {
            base.Start();
        }

        //========================================
        /**
        @brief   表示前の初期化
        @return  初期化すると高い確率で実行が終了する非同期処理を流すObservable
        */ 
        //========================================
        public override UniRx.IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview) {

            // The returned observable emits true and completes only after every load below
            // succeeds and the list is built. If any load fails, the error is forwarded through
            // OnError and no rows are set.
            return Observable.Create<bool>(
                obs => {
                    // The loads must finish first because CompePrizeWinnerInfo looks up reward
                    // records and every header and label comes from AcMasterDataText in the MAIN
                    // text group.
                    Observable.WhenAll(
                         Main.CacheData.ObservableMasterData.Load<AcMasterDataCompeReward>()
                        ,Main.CacheData.ObservableMasterData.Load<AcMasterDataReward>()
                        ,Main.CacheData.ObservableMasterData.Load<AcMasterDataChip>()
                        ,Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>()
                        ,Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)
                    ).Subscribe(
                         (aNot /*****/) => {
                            // 再接続を挿入
                            Singleton<MainControl>.Instance.Args().CompeNeedReconnect = true;
                            // 受賞一覧リストを作る
                            m_prizeWinnerList.SetData(this._createPrizeWinnerItemList());

                            obs.OnNext(true);
                            obs.OnCompleted();
                        },
                        (aErr /*****/) => { obs.OnError(aErr); }
                    );

                    return Disposable.Empty;
                }
            );
        }

        //========================================
        /**
        @brief  対抗戦マッチング解除情報を受け取る
        @param  aResCompeResult 対抗戦マッチング解除情報
        @return 無し
        */ 
        //========================================
        public void Ready(ResGetCompetitionResult aResCompeResult) {
            // Only stores the result; nothing is drawn until BeforeDisplay builds the list from
            // it.
            m_resCompeResult = aResCompeResult;
        }

        //========================================
        /**
        @brief  受賞者項目リストを作る
        @return 受賞者項目リスト
        */ 
        //========================================
        private List<CompePrizeWinnerItem> _createPrizeWinnerItemList() {
            // 受賞者情報リスト
            List<CompePrizeWinnerInfo> prizeWinnerInfoList = new List<CompePrizeWinnerInfo>();
            // Each server winner becomes one info object, whose constructor resolves the reward
            // record and the selected reward id.
            foreach (CompePrizeWinner winner in m_resCompeResult.prizeWinnerList) {
                prizeWinnerInfoList.Add(new CompePrizeWinnerInfo(
                    winner.reward.id
                    , winner.reward.rewardIndex
                    , winner.member.ToProfile()
                ));
            }
            // The three filters run independently over the same list. An info matching none of
            // IsBasicPrize, IsTopPrize or IsSpecialPrize gets no row, and one matching several
            // gets a row in each group. Groups are emitted in the fixed order basic, top, special,
            // and a group adds its header only if it is non-empty.
            var chashiPrzieInfoList = prizeWinnerInfoList.Where( x => x.CompeReward.IsBasicPrize() ).ToList(); // 必勝請負人最高賞
            var teamPrizeInfoList   = prizeWinnerInfoList.Where( x => x.CompeReward.IsTopPrize()   ).ToList(); // 勝利請負人最高賞
            var etcPrizeInfoList    = prizeWinnerInfoList.Where( x => x.CompeReward.IsSpecialPrize()).ToList(); // 特別賞
            
            // 受賞者項目リスト
            List<CompePrizeWinnerItem> prizeWinnerItemList = new List<CompePrizeWinnerItem>();

            // 請け負う必勝人最高賞
            if (chashiPrzieInfoList.Count > 0) {
                // 順に並び替える
                chashiPrzieInfoList.Sort(this._compareOrderAndDate);
                // カテゴリ名項目
                prizeWinnerItemList.Add(new CompePrizeWinnerItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1704378147)));
                // 受賞情報項目
                foreach (var winner in chashiPrzieInfoList) {
                    // Condition-10 rows show the winning team's label and key sprite rather than a
                    // player name, and they carry no Profile.
                    if(winner.CompeReward.condition == 10) {
                        prizeWinnerItemList.Add(new CompePrizeWinnerItem(
                              winner.CompeReward
                            , winner.SelectedRewardId
                            , (m_resCompeResult.winTeam != CompetitionTeam.TEAM_1) ? AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 2104317818)
                                                                                   : AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 447525619)
                            , (m_resCompeResult.winTeam != CompetitionTeam.TEAM_1) ? TEAM_SPRITE_RED
                                                                                   : TEAM_SPRITE_BLUE
                        ));
                    } else if(winner.CompeReward.condition == 20) {
                        // Condition-20 rows get a shared label and a null sprite. Any other
                        // condition in this group adds no row, although the group header has
                        // already been added.
                        prizeWinnerItemList.Add(new CompePrizeWinnerItem(
                             winner.CompeReward
                            ,winner.SelectedRewardId
                            ,AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -472240622) // 全チーム必勝
                            ,null
                        ));
                    }
                }
            }
            
            // 勝利チーム請負人最高賞
            if (teamPrizeInfoList.Count > 0) {
                // 順に並び替える
                teamPrizeInfoList.Sort(this._compareOrderAndDate);
                // カテゴリ名項目
                prizeWinnerItemList.Add(new CompePrizeWinnerItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1674219972)));
                // 受賞情報項目
                foreach (var winner in teamPrizeInfoList) {
                    // Top and special rows show the winner's name and hero menu path and attach
                    // the Profile to the item.
                    prizeWinnerItemList.Add(new CompePrizeWinnerItem(
                          winner.CompeReward
                        , winner.SelectedRewardId
                        , winner.WinnerProfile.Name()
                        , winner.WinnerProfile.HeroMenuPath()
                    ) { Profile = winner.WinnerProfile });
                }
            }
            
            // 特別賞
            if (etcPrizeInfoList.Count > 0) {
                // 順に並び替える
                etcPrizeInfoList.Sort(this._compareOrderAndDate);
                // カテゴリ名項目
                prizeWinnerItemList.Add(new CompePrizeWinnerItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1094138280)));
                // 受賞情報項目
                foreach (var winner in etcPrizeInfoList) {
                    prizeWinnerItemList.Add(new CompePrizeWinnerItem(
                          winner.CompeReward
                        , winner.SelectedRewardId
                        , winner.WinnerProfile.Name()
                        , winner.WinnerProfile.HeroMenuPath()
                    ) { Profile = winner.WinnerProfile });
                }
            }

            // Example: two basic winners with conditions 10 and 20, no top winners and one special
            // winner give five items: header, row, row, header, row.
            return prizeWinnerItemList;
        }
        
        /// <summary>
        /// Sorts ascending by reward order only. For example, order 3 against order 1 returns 2,
        /// placing x after y. Equal orders return 0, and List.Sort is unstable, so tied winners may
        /// appear in either order.
        /// </summary>
        private int _compareOrderAndDate(CompePrizeWinnerInfo x, CompePrizeWinnerInfo y) {
            return x.CompeReward.order - y.CompeReward.order;
        }
        
        //========================================
        //========================================
        private class CompePrizeWinnerInfo {
            public int                   CompeRewardId;      //!< 受賞した対抗戦ご褒美のID
            public int                   CompeRewardIndex;   //!< 受賞した対抗戦ご褒美の賞品候補のインデックス
            public structure.Profile     WinnerProfile;      //!< 対抗戦ご褒美の当選者のプロフィール情報
            /// <summary>
            /// Master record for CompeRewardId; the prize-group checks, condition and order used
            /// above all come from it.
            /// </summary>
            public AcMasterDataCompeRewardRecord CompeReward;
            /// <summary>
            /// The actual reward is picked from the record's candidates by the server-sent index.
            /// </summary>
            public int SelectedRewardId;

            //========================================
            /**
            @brief  受賞者情報を生成する
            @param  aCompeRewardId    受賞した対抗戦ご褒美のID
            @param  aCompeRewardIndex 受賞した対抗戦ご褒美の賞品候補のインデックス
            @param  aWinnerProfile    対抗戦ご褒美の当選者のプロフィール情報
            */ 
            //========================================
            public CompePrizeWinnerInfo(int aCompeRewardId, int aCompeRewardIndex, structure.Profile aWinnerProfile) {
                CompeRewardId    = aCompeRewardId;
                CompeRewardIndex = aCompeRewardIndex;
                WinnerProfile    = aWinnerProfile;
                // Needs AcMasterDataCompeReward already loaded, which BeforeDisplay ensures before
                // any info is created.
                CompeReward      = Singleton<AcMasterDataCompeReward>.Instance.GetRecordById(aCompeRewardId);
                SelectedRewardId = CompeReward.GetRewardIdByIndex(aCompeRewardIndex);
            }
        };
    }

}
