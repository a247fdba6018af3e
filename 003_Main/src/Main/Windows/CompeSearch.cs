/*
 * Sends a search string for competitions to the server and hands the returned room list to the
 * caller. BeforeOpen reads the text length limit from master data and resets the input. Each end
 * of editing passes the text through MainUtility.InputAfterProc with that limit. Submit waits for
 * the server response: success delivers the list and closes the window, while failure shows an
 * information dialog and leaves it open.
 */
using System.Collections.Generic;
using common;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    public class CompeSearch : BaseWindowCallback<VoidItem, List<CompetitionRoom>>
    {
        // ********** serialize field

        [SerializeField] InputField m_inputSearch; 					// コメントの入力
        [SerializeField] Text m_txtInputLen;						// コメントの入力文字数
        [SerializeField] Text m_txtInputLimit;						// コメントの入力制限
        [SerializeField] Button m_btnSubmit;                        // 提出する

        // ********** system field

        private int m_commentLimit;

        protected override void Start()
        {
            base.Start();
            Singleton<WindowsManager>.Instance.Add<CompeSearch>(this);

            // m_commentLimit is read on each call, so the limit set by the latest BeforeOpen
            // applies.
            m_inputSearch.OnEndEditAsObservable().Subscribe(input =>
            {
                MainUtility.InputAfterProc(input, m_inputSearch, m_txtInputLen, m_commentLimit);
            });

            m_btnSubmit.OnClickAsObservable().Subscribe(_ =>
            {
                // サーバに送るメッセージを作ります。
                message.ReqSearchCompetition req = new message.ReqSearchCompetition();
                req.searchStr = m_inputSearch.text;

                // サーバに送ります。Request パラメータでメッセージを設定します。
                Network.WebSocket.ObservableSocket.Request(req).Subscribe(res =>
                {
                    // Resposenにデータが入っています
                    DoSubmitDelegate(res.competitionRoomList);
                    // Closing happens only in the success handler, so after an error the window
                    // stays open for another try.
                    Close();

                }, e =>
                {
                    // The error object itself is handed to the information dialog.
                    Singleton<MainControl>.Instance.ShowInfomationDialog(e, null);

                });
            });

            gameObject.SetActive(false);
        }

        protected override void BeforeOpen()
        {
            m_commentLimit = (int)AcMasterDataAll.GetById("COMPE_TEXT_LIMIT").param1;
            // An empty string is passed so the length display is reset with the new limit.
            MainUtility.InputAfterProc(string.Empty, m_inputSearch, m_txtInputLen, m_commentLimit);
            m_txtInputLimit.text = m_commentLimit.ToString();
        }

        /// <summary>
        /// Returns true for empty text or when CheckWord returns true. Otherwise it writes back to
        /// the field the text CheckWord leaves in inputTxt, shows a dialog and returns false.
        /// </summary>
        private bool _checkInputTxt()
        {
            var inputTxt = m_inputSearch.text;
            if (string.IsNullOrEmpty(inputTxt) || Singleton<AcMasterDataNgword>.Instance.CheckWord(ref inputTxt))
            {
                return true;
            }
            m_inputSearch.text = inputTxt;
            string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -675112901);
            string message = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, -795128999);
            Singleton<MainControl>.Instance.ShowInfomationDialog(title, message, null);
            return false;
        }
    }
}
