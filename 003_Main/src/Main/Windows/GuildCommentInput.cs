/*
 * Edits the player's message to a guild's members. BeforeOpen takes the guild and the existing
 * comment, reads the length limit from master data, and shows the comment with its character
 * count. The submit button sends the new text only if it changed and passed the NG-word check,
 * then passes it to the submit callback and closes.
 */
using Main.Community.UserGuild;
using Main.Community;
using Network.WebSocket;
using structure;
using UniRx;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    public class GuildCommentInput : BaseWindowCallback<UniRx.Tuple<structure.Guild, string>, string>
    {
        [SerializeField] InputField m_inputComment;       // コメント入力欄
        [SerializeField] Text m_txtInputLimit;              // 入力文字数表示テキスト
        [SerializeField] Button m_btnSubmit;                // 決定ボタン

        structure.Guild m_guild;
        string m_prevComment;
        /// <summary>
        /// Set in BeforeOpen from the GUILD_INPUT_ITEM_LENGTH record. It is zero until the first
        /// open, and the end-edit handler reads whatever value is current.
        /// </summary>
        int m_commentLimit;


        protected override void Start()
        {
            base.Start();

            Singleton<WindowsManager>.Instance.Add<GuildCommentInput>(this);

            // テキスト入力欄の文字数判定と表示文字列生成
            m_inputComment.OnEndEditAsObservable().Subscribe(input =>
            {
                MainUtility.InputAfterProc(input, m_inputComment, m_txtInputLimit, m_commentLimit);
            });

            // 決定ボタン処理
            m_btnSubmit.OnClickAsObservable().Subscribe(_ =>
            {
                // An unchanged comment closes the window without a request or a submit callback.
                if (m_prevComment == m_inputComment.text)
                {
                    Close();
                    return;
                }

                // A failed check leaves the window open so the user can review the replaced text.
                if (_checkInputTxt() == false)
                {
                    return;
                }

                // サーバへ送信
                message.ReqSetGuildUserMessage req = new message.ReqSetGuildUserMessage();
                req.guildId = m_guild.guildId;         // ギルド固有のID
                req.guildUserMessage = m_inputComment.text;     // ギルドのメンバーに向けたメッセージ

                req.Request().Subscribe(
                    (message.ResSetGuildUserMessage res) => {
                        DoSubmitDelegate(m_inputComment.text);
                        Close();
                    },
                    (Exception e) =>
                        {
                            // On any error the guild error handling runs and the window closes
                            // without calling the submit callback.
                            GuildUtility.DispErrorAndBackIfNotJoin(m_guild, e);
                            Close();
                        }
                );
            });

            gameObject.SetActive(false);
        }

        protected override void BeforeOpen(UniRx.Tuple<structure.Guild, string> aGuildIdAndComment)
        {
            m_guild = aGuildIdAndComment.Item1;
            m_prevComment = aGuildIdAndComment.Item2;
            // The limit must be set before InputAfterProc below, which uses it to build the count
            // text.
            m_commentLimit = (int)AcMasterDataAll.GetById("GUILD_INPUT_ITEM_LENGTH").param5;

            MainUtility.InputAfterProc(m_prevComment, m_inputComment, m_txtInputLimit, m_commentLimit);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// 文字列入力チェック処理
        /// </summary>
        /// <returns></returns>
        bool _checkInputTxt()
        {
            // The input is copied so CheckWord can rewrite it through ref, and the field is
            // overwritten only when the result differs. Pressing submit again after a rewrite
            // checks the cleaned text, which can then be sent.
            string NgWord = m_inputComment.text;
            // 空欄チェック
            if (string.IsNullOrEmpty(NgWord))
            {
                // An empty comment passes the check, so a cleared message is sent to the server
                // like any other change.
                return true;
            }

            // NGワード置き換え
            if (Singleton<AcMasterDataNgword>.Instance.CheckWord(ref NgWord))
            {
                // 置き換え後の文字列と入力文字列が同じ場合
                return true;
            }
            else
            {
                // 置き換え後の文字列と入力文字列が異なる場合
                m_inputComment.text = NgWord;

                // 標準機能「messageWindow」で用意されているコモンダイアログ
                // ギルドメッセージ不正入力エラー
                string title = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_GUILD_ERROR_MESSAGE_TITLE);
                string text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_ID_MAIN.TX_GUILD_ERROR_MESSAGE_TXT);
                Singleton<Main.MainControl>.Instance.ShowInfomationDialog(title, text);

                return false;
            }
        }
    }
}
