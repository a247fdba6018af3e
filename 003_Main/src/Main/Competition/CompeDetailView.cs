/*
 * Shows the details of one competition room. A caller first passes the room to Ready.
 * BeforeDisplay then waits for the reward, custom-rule and text master data, and fills the labels,
 * the comment button's visibility and a sectioned prize list from that room. One frame later it
 * sets the scroll content's top margin to the height of the fixed header block. Start wires the
 * comment button to an input window that sends an edited comment over the WebSocket, and the
 * custom button to a window showing the room's regulations.
 */
using System.Collections.Generic;
using System.Linq;
using EasyLayout;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

using common;

namespace Main.Competition
{
    /// <summary>
    /// コンペ一覧詳細
    /// </summary>
    public class CompeDetailView : MainContentView
    {
        [SerializeField]
        private ScrollRect m_scroll = null;

        [SerializeField]
        private EasyLayout.EasyLayout m_contentEasyLayout;

        [SerializeField]
        private RectTransform m_rectFixItems = null;

        [SerializeField]
        private Text m_txtName = null;

        [SerializeField]
        private Text m_txtId = null;

        [SerializeField]
        private Text m_txtComment = null;

        [SerializeField]
        private Button m_btnComment = null;

        [SerializeField]
        private Text m_txtJoinOwner = null;

        [SerializeField]
        private Text m_txtCompeTime = null;

        [SerializeField]
        private Text m_txtEntryTime = null;

        [SerializeField]
        private Text m_txtTeamDivision = null;

        [SerializeField]
        private Button m_btnCustom = null;

        [SerializeField]
        private Text m_txtCustomOnOff = null;

        [SerializeField]
        private Text m_txtRank = null;

        [SerializeField]
        private Text m_txtCapacity = null;

        [SerializeField]
        private CompePrizeList m_prizeList = null;

        /// <summary>
        /// Room whose data fills the view. Ready sets it, and BeforeDisplay and both button
        /// handlers read it, so Ready must run before any of them.
        /// </summary>
        private CompetitionRoom m_targetCompe = null;

        public override IObservable<bool> BeforeDisplay (MainContentView preview)
        {
            // Emits true and completes only after all three master-data loads succeed. A failure
            // in any load is forwarded as OnError, and no label is filled. Returning
            // Disposable.Empty means unsubscribing does not stop the loads.
            return Observable.Create<bool>(obs =>
            {
                // A vertical normalized position of 1.0 is the top, so every show starts scrolled
                // to the top.
                m_scroll.verticalNormalizedPosition = 1.0f;

                // AcMasterデータ読み込み
                Observable.WhenAll(
                    CacheData.ObservableMasterData.Load<AcMasterDataCompeReward>(),
                    CacheData.ObservableMasterData.Load<AcMasterDataCustomRule>(),
                    CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)
                ).Subscribe(_ =>
                {
                    Singleton<MainControl>.Instance.Args().CompeNeedReconnect = true;
                    m_txtName.text = m_targetCompe.Name();
                    m_txtId.text = m_targetCompe.searchId;
                    m_txtComment.text = m_targetCompe.Comment();
                    // The comment button's parent object is active only when IsOwner is true for
                    // the room, so only then can the comment be edited.
                    m_btnComment.transform.parent.gameObject.SetActive(m_targetCompe.IsOwner());
                    m_txtJoinOwner.text = m_targetCompe.IsJoinHostTxt();
                    m_txtCompeTime.text = m_targetCompe.CompeTimeTxt();
                    m_txtEntryTime.text = m_targetCompe.StartTimeTxt();
                    m_txtTeamDivision.text = m_targetCompe.TeamDivisionTxt();
                    m_txtCustomOnOff.text = m_targetCompe.CustomRuleTxt();
                    m_txtRank.text = m_targetCompe.RankTxt();
                    m_txtCapacity.text = m_targetCompe.CapacityTxt();

                    // Builds the prize list from the room's rewards, grouped under headers by
                    // _createPrizeList.
                    m_prizeList.SetData(_createPrizeList(m_targetCompe.rewardList));
                    // Deferred one frame so the header's layout can update with the new texts
                    // before its height is read. The scroll content then starts below the header;
                    // for example, a header 320 units tall gives a top margin of 320.
                    Observable.NextFrame().Subscribe(__ => { m_contentEasyLayout.MarginTop = m_rectFixItems.rect.height; });
                    obs.OnNext(true);
                    obs.OnCompleted();
                }, e =>
                {
                    obs.OnError(e);
                });

                return Disposable.Empty;
            });
        }

        /// <summary>
        /// 表示準備
        /// </summary>
        /// <param name="aTargetCompe">Target compe.</param>
        public void Ready(CompetitionRoom aTargetCompe)
        {
            m_targetCompe = aTargetCompe;
        }

        /// <summary>
        /// Pairs a reward master record with the concrete reward chosen from it by index.
        /// </summary>
        class CompePrizeInfo
        {
            /// <summary>
            /// コンペ報酬情報
            /// </summary>
            public AcMasterDataCompeRewardRecord CompeReward;
            /// <summary>
            /// 報酬ID
            /// </summary>
            public int SelectedReward;

            public CompePrizeInfo(CompetitionReward aCompeReward)
            {
                // Looked up by the reward's id. If no record matches, CompeReward stays null and
                // SelectedReward stays 0, and _createPrizeList leaves such entries out.
                CompeReward = Singleton<AcMasterDataCompeReward>.Instance.GetRecordById(aCompeReward.id);
                if (CompeReward != null) {
                    SelectedReward = CompeReward.GetRewardIdByIndex (aCompeReward.rewardIndex);
                }
            }
        }

        protected override void Start ()
        {
            base.Start ();
            m_btnComment.OnClickAsObservable ().Subscribe (_ => 
            {
                // The limit passed to the input window, together with the current text, is param2
                // of this master entry, cast to int.
                var limitSec = (int)AcMasterDataAll.GetById("COMPE_TEXT_LIMIT").param2;
                Singleton<Windows.WindowsManager>.Instance.Show<Windows.InputComment, Tuple<string, int>, string>(new Tuple<string, int>(m_txtComment.text, limitSec), (aComment) =>
                {
                    // 変更がある場合のみ
                    if(m_txtComment.text != aComment)
                    {
                        // 変更送信
                        var req = new message.ReqEditCompetitionComment();
                        // The request is sent only when the returned text differs from the label.
                        // The label and m_targetCompe.comment are both updated only after the
                        // server accepts it, so a failed request leaves the old text in place.
                        req.roomId = m_targetCompe.roomId;
                        req.comment = aComment;
                        Network.WebSocket.ObservableSocket.Request (req).Subscribe (__ => {
                            // 内容のみ更新
                            m_txtComment.text = aComment;
                            m_targetCompe.comment = aComment;

                            // 説明テキストの高さが変わる可能性がある為、領域を再度調整
                            Observable.NextFrame().Subscribe(___ => { m_contentEasyLayout.MarginTop = m_rectFixItems.rect.height; });
                        }, e => {
                            // On failure the error is shown in a dialog. Once the dialog is
                            // closed, the footer menu closes only if the error is a
                            // ResultException carrying this specific result code; any other error
                            // leaves the view open.
                            Singleton<MainControl>.Instance.ShowInfomationDialog (e, () => {
                                // ルーム情報が削除されていたらメニューを閉じる
                                var resultException = e as Network.WebSocket.ResultException;
                                if (resultException != null && (int)resultException.Result () == 600000014) {
                                    Singleton<FooterMenu>.Instance.OnClickCloseMenuClose ();
                                }
                            });
                        });
                    }
                });
            });

            m_btnCustom.OnClickAsObservable ().Subscribe (_ => 
            {
                // カスタムルール表示
                var _openContext = new Windows.BattleRegulationConfirm.OpenContext ();
                {
                    _openContext.isCustom = true;
                    // The window is opened with the room's regulation list converted to structure
                    // form, isCustom set to true, an empty ngTypes list and the Compe edit type.
                    _openContext.regulations = commonBattleRegulationList_Extensions.ToStructure(m_targetCompe.regulationList);
                    _openContext.ngTypes = new List<BattleRegulation.RegulationType>();
                    _openContext.type = Main.CacheData.ObservableUserData.EBattleRegulationEditType.Compe;
                }
                Singleton<Windows.WindowsManager>.Instance.Show<Windows.BattleRegulationConfirm, Windows.BattleRegulationConfirm.OpenContext> (_openContext);
            });     
        }

        /// <summary>
        /// コンペ報酬リストを作成
        /// </summary>
        /// <returns>The prize list.</returns>
        private List<CompePrizeItem> _createPrizeList(List<CompetitionReward> aCompeRewardList)
        {
            var added = new List<CompePrizeInfo>();
            // Wraps every reward of m_targetCompe.rewardList, resolving its master record and
            // selected reward.
            foreach (var compeReward in m_targetCompe.rewardList)
            {
                added.Add(new CompePrizeInfo(compeReward));
            }

            // Each group keeps rewards whose record passes that group's check, and entries with no
            // record are dropped. A record passing several checks appears in each matching group,
            // and one passing none is not shown.
            var walfare = added.Where(x => x.CompeReward != null && x.CompeReward.IsBasicPrize()).ToList();
            var top = added.Where(x => x.CompeReward != null && x.CompeReward.IsTopPrize()).ToList();
            var personal = added.Where(x => x.CompeReward != null && x.CompeReward.IsPersonalPrize()).ToList();
            var special = added.Where(x => x.CompeReward != null && x.CompeReward.IsSpecialPrize()).ToList();

            var prizeItemList = new List<CompePrizeItem>();
            // Groups are added in the fixed order basic, top, personal, special. Each non-empty
            // group gets a header item built from a text-master string and false, followed by one
            // item per reward with its id and selected reward. For example, two top rewards and
            // one special reward give: top header, two items, special header, one item. Empty
            // groups add no header.
            if (walfare.Count > 0)
            {
                prizeItemList.Add(new CompePrizeItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN,-1704378147), false));
                walfare.ForEach(x => prizeItemList.Add(new CompePrizeItem(x.CompeReward.id, x.SelectedReward)));
            }
            if (top.Count > 0)
            {
                prizeItemList.Add(new CompePrizeItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN,1674219972), false));
                top.ForEach(x => prizeItemList.Add(new CompePrizeItem(x.CompeReward.id, x.SelectedReward)));
            }
            if (personal.Count > 0)
            {
                prizeItemList.Add(new CompePrizeItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN,2134592273), false));
                personal.ForEach(x => prizeItemList.Add(new CompePrizeItem(x.CompeReward.id, x.SelectedReward)));
            }
            if (special.Count > 0)
            {
                prizeItemList.Add(new CompePrizeItem(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN,1094138280), false));
                special.ForEach(x => prizeItemList.Add(new CompePrizeItem(x.CompeReward.id, x.SelectedReward)));
            }
            return prizeItemList;
        }
    }
}
