/*
 * Runs the screen that builds a competition-creation request from the form and sends it. Start
 * wires the text inputs and buttons once. BeforeDisplay loads master data, then resets every
 * input, rebuilds the dropdowns and reads the prize cost. The create button runs input, balance
 * and rank checks and a confirm dialog, and only then calls _createRequest. That method reads each
 * dropdown's value through its matching DropdownInfo list and sends the request over the socket.
 * On success it records the new room locally and moves to the competition top view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Network;
using Network.WebSocket;
using message;
using common;
using BattleRank = structure.BattleRank;
using BattleRegulationList = common.BattleRegulationList;
using structure;
using Main.Common;
using MainContentView = Main.Common.MainContentView; // Main.Battle.Common has one too
using Main.CacheData;
using Main.Windows;
using Main.Battle.Common;

namespace Main.Competition
{
	public class CompeCreateView : MainContentView
    {
        [SerializeField] private ScrollRect m_scroll         = null;

        [SerializeField] private RegulationView m_viewCustom = null;

        [SerializeField] private InputField m_inputName = null;
        [SerializeField] private Text m_txtNameLen = null;
        [SerializeField] private Text m_txtNameLimit = null;

        [SerializeField] private InputField m_inputComment = null;
        [SerializeField] private Text m_txtCommentLen = null;
        [SerializeField] private Text m_txtCommentLimit = null;
        [SerializeField] private MultiLineInputFieldResizer m_resizerComment = null;

        [SerializeField] private Dropdown m_dropJoinOwner = null;
        [SerializeField] private Button m_btnPass = null;
        [SerializeField] private Text m_txtPassOnOff = null;
        [SerializeField] private Dropdown m_dropCompeTime = null;
        [SerializeField] private Dropdown m_dropEntryTime = null;
        [SerializeField] private Dropdown m_dropTeamDivision = null;
        [SerializeField] private Button m_btnCustom = null;
        [SerializeField] private Text m_txtCustomOnOff = null;
        [SerializeField] private Dropdown m_dropRank = null;
        [SerializeField] private Dropdown m_dropCapacity = null;

        [SerializeField] private Button m_btnPrize = null;
        [SerializeField] private Text m_txtCost    = null;

        [SerializeField] private Button m_btnCreate = null;

        /// <summary>
        /// Each list pairs with the dropdown of the same name, and an entry's Index equals its
        /// option position, so First(x =&gt; x.Index == dropdown.value) maps the selected option
        /// back to its Data.
        /// </summary>
        private List<DropdownInfo<bool>> m_dropInfoJoinOwner        = null;
        private List<DropdownInfo<int>> m_dropInfoCompeTime         = null;
        private List<DropdownInfo<int>> m_dropInfoEntryTime         = null;
        private List<DropdownInfo<TeamDistributeType>> m_dropInfoTeamDivision = null;
        private List<DropdownInfo<int>> m_dropInfoRank              = null;
        private List<DropdownInfo<int>> m_dropInfoCapacity          = null;

        // 現在のコスト
        private int m_cost = 0;

        /// <summary>
        /// Empty means no password; BeforeDisplay resets it to string.Empty, and _createRequest
        /// derives isNeedPassword from it.
        /// </summary>
        private string m_password = null;
        /// <summary>
        /// Set once per display from CompeSelectPrize.Init; _createRequest reads the reward list
        /// from this instance.
        /// </summary>
        private CompePrizeList m_prizeList = null;

        /// <summary>
        /// Both limits come from the COMPE_TEXT_LIMIT record in BeforeDisplay and stay 0 until it
        /// runs.
        /// </summary>
        private int m_nameLimit = 0;
        private int m_commentLimit = 0;

        /// <summary>
        /// Subscriptions are made once here, while BeforeDisplay resets the form on each display,
        /// so the handlers read the fields' current values when they fire.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // 部屋の名前
            m_inputName.OnEndEditAsObservable()
                .Subscribe(input => 
                {
                    // The name is trimmed before processing; the comment below is passed on
                    // untrimmed.
                    input = input.Trim();
                    MainUtility.InputAfterProc(input, m_inputName, m_txtNameLen, m_nameLimit);
                });

            // 主催者コメント
            m_inputComment.OnEndEditAsObservable()
                .Subscribe(input => 
                {
                    // The value InputAfterProc returns, not the raw input, is given to the resizer
                    // so the field's size follows the processed text.
                    var output = MainUtility.InputAfterProc(input, m_inputComment, m_txtCommentLen, m_commentLimit);
                    m_resizerComment.SetData(output);
                });

            // パスワード
            m_btnPass.OnClickAsObservable()
                .Subscribe(_ => 
                {
                    // The window gets the current password and returns the new one; an empty
                    // result switches the label back to the no-password state.
                    Singleton<WindowsManager>.Instance.Show<InputPassword, string, string>(m_password, 
                        aPassword => 
                        {
                            m_password = aPassword;
                            _updatePassOnOff();
                        });
                });

            // カスタム
            m_btnCustom.OnClickAsObservable()
                .Subscribe(_ => 
                {
                    if(m_viewCustom != null){
                        // The current regulation holder is reverted before the editor opens; the
                        // label is refreshed later by BeforeDisplayOnBack.
                        ObservableUserData.BattleRegulationHolderCurrent.Revert();
                        m_viewCustom.Show(ObservableUserData.EBattleRegulationEditType.Compe);
                    }
                });

            // 報酬
            m_btnPrize.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    Singleton<WindowsManager>.Instance.Show<CompeSelectPrize, CompePrizeList>(
                        aPrizeList =>
                        {
                            // Only the cost is taken from the returned list; m_prizeList keeps the
                            // instance from BeforeDisplay, and _createRequest reads rewards from
                            // it.
                            _updateCost(aPrizeList.GetCost());
                        });
                });

            // 作成
            m_btnCreate.OnClickAsObservable()
                .Subscribe(_ => 
                {
                    _onClickCreate();
                });
        }

        /// <summary>
        /// Emits true once, after the master data and text loads all succeed and the form has been
        /// reset, or passes on the first load error.
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            return Observable.Create<bool>(obs => 
            {
                {
                    // The four loads run together; the reset below needs all of them, since it
                    // reads limits, dropdown params and texts from them.
                    Observable.WhenAll(
                        ObservableMasterData.Load<AcMasterDataAll>(),
                        ObservableMasterData.Load<AcMasterDataCustomRule>(),
                        ObservableMasterData.Load<AcMasterDataCompeReward>(),
                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)
                    )
                    .Subscribe(_ => 
                    {
                        m_scroll.verticalNormalizedPosition = 1;

                        {
                            // param1 is the name limit and param2 the comment limit.
                            var record = AcMasterDataAll.GetById("COMPE_TEXT_LIMIT");
                            m_nameLimit = (int)record.param1;
                            m_commentLimit = (int)record.param2;

                            m_txtNameLimit.text = m_nameLimit.ToString();
                            m_txtCommentLimit.text = m_commentLimit.ToString();

                            // Runs the input processing on empty strings so the length counters
                            // start from a blank field.
                            MainUtility.InputAfterProc(string.Empty, m_inputName, m_txtNameLen, m_nameLimit);
                            MainUtility.InputAfterProc(string.Empty, m_inputComment, m_txtCommentLen, m_commentLimit);

                            m_resizerComment.SetData(string.Empty);
                        }

                        m_password = string.Empty;

                        // Starts each display with custom (non-official) regulations and an empty
                        // Compe regulation holder, so the custom label shows its off state.
                        Singleton<MainControl>.Instance.Args().UseOfficialBattleRegulationCompe = false;
                        ObservableUserData.BattleRegulationSwitchHolder(ObservableUserData.EBattleRegulationEditType.Compe);
                        ObservableUserData.BattleRegulationHolderCurrent.Clear();

                        // Dropdowns must exist before the prize list is read, as the comment below
                        // requires, and before any create click reads their values.
                        _setDropdown();
                        _updatePassOnOff();
                        _updateCustomOnOff();

                        // 各種プルダウンが生成された後に呼び出す
                        m_prizeList = Singleton<WindowsManager>.Instance.Get<CompeSelectPrize>().Init();
                        _updateCost(m_prizeList.GetCost());
                        

                        obs.OnNext(true);
                        obs.OnCompleted();
                    },
                    e => 
                    {
                        obs.OnError(e);
                        return;
                    });
                }
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// On return, only the regulation label is refreshed; name, comment, password, dropdowns
        /// and cost keep their values.
        /// </summary>
        public override void BeforeDisplayOnBack(MainContentView preview)
        {
            _updateCustomOnOff();
        }

        #region action events

        /// <summary>
        /// Checks run in order: text input, then balance, then rank; only when all pass does the
        /// confirm dialog lead to _createRequest.
        /// </summary>
        private void _onClickCreate()
        {
            // 入力チェック
            if (!_checkInputTxt()) 
            {
                return;
            }

            // ミッテン不足
            // チャージミッテンで足りない場合のみ
            if (m_cost > ObservableUserData.User.moneyCharge)
            {
                // The cost is compared with moneyCharge alone, not moneyFree; confirming opens the
                // gacha menu from the footer instead of creating.
                var title   = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -331850407);
                string disp = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1908166590);
                string ok   = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -898513637);
                Singleton<MainControl>.Instance.ShowConfirmCancelDialog(title, disp, 
                    () => 
                    {
                        Singleton<FooterMenu>.Instance.ShowGachaMenu(true, true, true);
                    }, ok, null, null);
            }
            // ランク制限のユーザー弾き
            else if (m_dropInfoJoinOwner.First(x => x.Index == m_dropJoinOwner.value).Data && m_dropInfoRank.First(x => x.Index == m_dropRank.value).Data > (int)ObservableUserData.User.battleRank)
            {
                // Reached only when the host joins the competition (join-owner Data true) and the
                // selected join rank exceeds the user's battleRank, e.g. required 5 with user rank
                // 3.
                var title   = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -331850407);
                string disp = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 301182370);
                Singleton<MainControl>.Instance.ShowInfomationDialog(title, disp);
            }
            else
            {
                // 創って良いか確認
                var title   = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -331850407);
                // The confirm text is formatted with the charge balance as {0} and the cost as
                // {1}.
                string disp = string.Format(AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1177706881), ObservableUserData.User.moneyCharge, m_cost);
                Singleton<MainControl>.Instance.ShowConfirmDialog(title, disp, () => { _createRequest(); },
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CANCEL));
            }
        }

        /// <summary>
        /// Builds the room from the current form state; the room's ids, state and sponsor name are
        /// filled only after the server replies.
        /// </summary>
        private void _createRequest()
        {
            var req = new ReqCreateCompetition();

            req.room = new CompetitionRoom();
            req.room.password    = m_password;
            req.room.name        = m_inputName.text;
            req.room.comment     = m_inputComment.text;
            req.room.distType    = m_dropInfoTeamDivision.First(x => x.Index == m_dropTeamDivision.value).Data;
            req.room.createUserId  = ObservableUserData.User.userId;
            // Derived from m_password, so an empty password sends isNeedPassword false.
            req.room.isNeedPassword = !string.IsNullOrEmpty(m_password);
            req.room.capacity    = m_dropInfoCapacity.First(x => x.Index == m_dropCapacity.value).Data;
            req.room.isJoinHost  = m_dropInfoJoinOwner.First(x => x.Index == m_dropJoinOwner.value).Data;
            // The start time is server time plus the selected entry minutes, e.g. a choice of 10
            // gives now + 10 minutes, converted with ToUnixTime.
            req.room.competitionStartTime = Network.WebSocket.ServerDateTime.Now().AddMinutes(m_dropInfoEntryTime.First(x => x.Index == m_dropEntryTime.value).Data).ToUnixTime();
            req.room.competitionTermMinutes = m_dropInfoCompeTime.First(x => x.Index == m_dropCompeTime.value).Data;
            req.room.rewardList.AddRange(m_prizeList.GetCompeRewardList());
            req.room.joinRank    = m_dropInfoRank.First(x => x.Index == m_dropRank.value).Data;
            // The same entry-minute value is sent again as a relative offset.
            req.startAfterMinutes = m_dropInfoEntryTime.First(x => x.Index == m_dropEntryTime.value).Data;

            var cusRuleSend = new BattleRegulationList();
            // The official flag wins; otherwise the fixed list from the current Compe holder is
            // sent.
            if(Singleton<MainControl>.Instance.Args().UseOfficialBattleRegulationCompe)
            {
                cusRuleSend.regulations.AddRange(Singleton<AcMasterDataCustomRule>.Instance.GetOfficialBattleRegulationList());
            }
            else
            {
                cusRuleSend.regulations.AddRange(ObservableUserData.BattleRegulationHolderCurrent.BattleRegulationListFix);
            }
            req.regulationList = cusRuleSend.ToCommon();

            // The request is sent only after the confirm dialog, so every check in _onClickCreate
            // has already passed.
            ObservableSocket.Request(req)
            .Subscribe(r => 
            {
                // Both balances are overwritten with the server's values after the cost is
                // charged.
                ObservableUserData.User.moneyCharge = r.moneyCharge;
                ObservableUserData.User.moneyFree = r.moneyFree;

                // The request's room object is reused as the local record, completed with the
                // server-assigned roomId and searchId.
                req.room.roomId = r.roomId;
                req.room.searchId = r.searchId;
                req.room.competitionState = common.CompetitionState.Accepting;
                req.room.sponsorUserName = UserEx.Name(ObservableUserData.User);
                req.room.isJoined = true;

                Singleton<CompeMenuManager>.Instance.ListView.AddAndUpdate(req.room);
                ObservableUserData.UpdateJoinCompe(req.room);

                var title   = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1193370260);
                string disp = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1640580412);
                
                // The top view opens only after this dialog is closed, using the new roomId.
                Singleton<MainControl>.Instance.ShowInfomationDialog(
                    title, disp,
                    () => 
                    {
                        // 参加状態で作成したのでトップ画面(Overview)直行状態で開き直します
                        Singleton<CompeMenuManager>.Instance.ShowTop(false, r.roomId, common.CompeUserStatus.Playing);
                    });

            }, e => 
            {
                Singleton<MainControl>.Instance.ShowInfomationDialog(e);
                return;
            });
        }

        /// <summary>
        /// Only the name field is checked: first for being blank after trimming, then for NG words;
        /// one dialog shows the first failure.
        /// </summary>
        private bool _checkInputTxt()
        {
            bool result = true;
            string title = null;
            string disp = string.Empty;

            List<InputField> checkInput = new List<InputField>()
            {
                m_inputName,
            };

            // 全入力欄が入力されているか
            title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1526539139);
            // A name of spaces only trims to length 0 and fails here.
            if (checkInput.Any(x => x.text.Trim().Length <= 0)) 
            {
                disp = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1371644177); 
                result = false;
            }
            else
            {
                // NGワードのチェック
                var inputText = m_inputName.text ;
                // CheckWord takes the text by ref, but any change it makes stays in the local
                // copy; only the returned flag decides the result.
                if( !Singleton<AcMasterDataNgword>.Instance.CheckWord(ref inputText) )
                {
                    disp = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -407032357);
                    result = false;
                }
            }

            if(!result) 
            {
                Singleton<MainControl>.Instance.ShowInfomationDialog(title, disp); 
            }
            return result;
        }

        #endregion

        #region プルダウン

        /// <summary>
        /// Rebuilds all six option lists from fixed entries, master records and the BattleRank
        /// enum; each is applied with _initDropdown so selection starts at option 0.
        /// </summary>
        private void _setDropdown()
        {
            // 参加可能ユーザー
            m_dropInfoJoinOwner = new List<DropdownInfo<bool>>()
            {
                new DropdownInfo<bool>(0, AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1028307250), true),
                new DropdownInfo<bool>(1, AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1835218750), false),
            };
            _initDropdown(m_dropJoinOwner, m_dropInfoJoinOwner);

            // 大会時間プルダウン
            {
                var record = AcMasterDataAll.GetById("COMPE_SELECT_COMPE_TIME");
                m_dropInfoCompeTime = new List<DropdownInfo<int>>();
                string format = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -285373163);
                // Params are read in order until the first non-positive one, e.g. 30, 60, 0, 90
                // gives options 30 and 60 only; the lookups need at least one positive first
                // param.
                for (int i = 0; i < AcMasterDataAll.NUM_PARAMS; ++i)
                {
                    var tmp = (int)record.GetParamByIndex(i);
                    if (tmp <= 0) break;
                    m_dropInfoCompeTime.Add(new DropdownInfo<int>(i, string.Format(format, tmp), tmp));
                }
                _initDropdown(m_dropCompeTime, m_dropInfoCompeTime);
            }

            // 飛び入り時間プルダウン
            {
                var record = AcMasterDataAll.GetById("COMPE_SELECT_ENTRY_TIME");
                m_dropInfoEntryTime = new List<DropdownInfo<int>>();
                string format = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -392905663);
                for (int i = 0; i < AcMasterDataAll.NUM_PARAMS; ++i)
                {
                    var tmp = (int)record.GetParamByIndex(i);
                    if (tmp <= 0) break;
                    m_dropInfoEntryTime.Add(new DropdownInfo<int>(i, string.Format(format, tmp), tmp));
                }
                _initDropdown(m_dropEntryTime, m_dropInfoEntryTime);
            }

            // 組分け方式プルダウン
            m_dropInfoTeamDivision = new List<DropdownInfo<TeamDistributeType>>()
            {
                new DropdownInfo<TeamDistributeType>(0, AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1768476557), TeamDistributeType.NumBalance),
                new DropdownInfo<TeamDistributeType>(1, AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1318253647), TeamDistributeType.PlayerScore),
                new DropdownInfo<TeamDistributeType>(2, AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 789237578), TeamDistributeType.TeamScore),
            };
            _initDropdown(m_dropTeamDivision, m_dropInfoTeamDivision);
            
            // ジョインランク
            {
                // Ranks whose int value is above this limit are not offered.
                var limit = (int)AcMasterDataAll.GetById("BATTLE_RANK_LIMIT").param1;
                int index = 0;
                m_dropInfoRank = new List<DropdownInfo<int>>();
                // Enum.GetValues returns the ranks sorted by value, so the break below ends the
                // list at the first rank over the limit.
                foreach (BattleRank rank in Enum.GetValues(typeof(BattleRank))) 
                {
                    if ((int)rank > limit) break;

                    var label = Main.Community.UserGuild.GuildUtility.GetJoinRankToString(rank);
                    var info  = new DropdownInfo<int>(index, label, (int)rank);
                    m_dropInfoRank.Add(info);
                    ++index;
                }
                _initDropdown(m_dropRank, m_dropInfoRank);
            }

            // 定員プルダウン
            {
                var record = AcMasterDataAll.GetById("COMPE_SELECT_CAPACITY");
                m_dropInfoCapacity = new List<DropdownInfo<int>>();
                string format = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1661588073);
                for (int i = 0; i < AcMasterDataAll.NUM_PARAMS; ++i)
                {
                    var tmp = (int)record.GetParamByIndex(i);
                    if (tmp <= 0) break;
                    m_dropInfoCapacity.Add(new DropdownInfo<int>(i, string.Format(format, tmp), tmp));
                }
                _initDropdown(m_dropCapacity, m_dropInfoCapacity);
            }
        }

        /// <summary>
        /// Replaces the options with the labels in list order, which keeps option position equal to
        /// each entry's Index, and resets selection to the first option.
        /// </summary>
        private void _initDropdown<T>(Dropdown aDropdown, List<DropdownInfo<T>> aDropdownInfoList)
        {
            aDropdown.ClearOptions();
            aDropdown.AddOptions(aDropdownInfoList.Select(x => x.Label).ToList());
            // Setting value after AddOptions puts every dropdown back on option 0 on each display.
            aDropdown.value = 0;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Shows one of two labels depending on whether a non-empty password is set.
        /// </summary>
        private void _updatePassOnOff()
        {
            if (!string.IsNullOrEmpty(m_password))
            {
                m_txtPassOnOff.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -1745289989);
            }
            else
            {
                m_txtPassOnOff.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1730585011);
            }
        }

        private void _updateCustomOnOff()
        {
            // The official-regulation flag takes precedence; otherwise the label shows whether any
            // regulation in the current holder's fixed list is enabled, with a third label when
            // none is.
            if (Singleton<MainControl>.Instance.Args().UseOfficialBattleRegulationCompe)
            {
                m_txtCustomOnOff.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 440193777);
            }
            else if (ObservableUserData.BattleRegulationHolderCurrent.BattleRegulationListFix.Any(x => x.enabled))
            {
                m_txtCustomOnOff.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 133451365);
            }
            else
            {
                m_txtCustomOnOff.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -157975159);
            }
        }

        /// <summary>
        /// Keeps the stored cost and the displayed cost together; the create click compares the
        /// stored one with the charge balance.
        /// </summary>
        private void _updateCost(int aCost)
        {
            m_cost = aCost;
            m_txtCost.text = aCost.ToString();
        }

        #endregion
	}
}
