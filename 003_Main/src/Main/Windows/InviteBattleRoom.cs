/*
 * Lets the player edit a message and then send it as an arena or custom-room invitation or a
 * tweet, pass it on to a guild-post window, or share it through social sharing. The window gets a
 * tuple of tweet type, a second string that is parsed as a room id or formatted into share text,
 * and the starting message. BeforeOpen sets the title, which submit buttons work and the text; the
 * click handlers wired once in Start read the current tuple and input text at click time. Validate
 * gates the submit and guild paths and the buttons' interactable state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Network.WebSocket;
using Main.Common;
using message;
using Tracking;
using Tutorial.Scripts;

namespace Main.Windows
{
    /// <summary>
    /// メッセージ入力するタイプに変更します
    /// </summary>
    public class InviteBattleRoom : BaseWindow<UniRx.Tuple<ETweetType, string, string>>
    {
        [SerializeField]
        Button btnSubmit;
        [SerializeField]
        Button btnSubmitGuild;
        [SerializeField]
        Button btnSubmitSns;
        [SerializeField]
        InputField inputTweet;
        [SerializeField]
        Text txtTitle;


        protected override void Start()
        {
            base.Start();

            Singleton<WindowsManager>.Instance.Add<InviteBattleRoom>(this);

            inputTweet.OnValueChangedAsObservable().Subscribe(input =>
            {
                // Removing every UTF-16 surrogate drops characters outside the Basic Multilingual
                // Plane entirely, so "ok😀" becomes "ok"; the result holds no surrogates, so
                // stripping it again gives the same text.
                var text = new string(input.Where(_ => !char.IsSurrogate(_)).ToArray());
                inputTweet.text = text;
            });

            inputTweet.onValueChanged.AddListener(text =>
            {
                var s = new string(text.Where(n => !char.IsSurrogate(n)).ToArray());
                inputTweet.text = s;

                // ボタンの表示制御
                btnSubmit.interactable = Validate();
                // All three buttons follow btnSubmit, so whitespace-only text such as "  "
                // disables them together.
                btnSubmitGuild.interactable = btnSubmit.interactable;
                btnSubmitSns.interactable = btnSubmit.interactable;
            });

            // ボタンの表示制御
            btnSubmit.interactable = Validate();
            btnSubmitGuild.interactable = btnSubmit.interactable;
            btnSubmitSns.interactable = btnSubmit.interactable;

            // Tweetが呼ばれる
            btnSubmit.OnClickAsObservable().Subscribe(_ =>
            {
                // Blank or whitespace-only text sends no request.
                if (!Validate())
                    return;

                int roomId = 0;

                switch (item.Item1)
                {
                    case ETweetType.InviteArena:
                        ReqInviteArenaRoom reqInviteArenaRoom = new ReqInviteArenaRoom();
                        // Private is the default; ENJOY rank-match mode switches the request to a
                        // casual arena.
                        reqInviteArenaRoom.arenaType = structure.ArenaType.ARENA_TYPE_PRIVATE;

                        if (Singleton<MainControl>.Instance.Args().RankMatchMode == RankMatchMode.ENJOY)
                        {
                            reqInviteArenaRoom.arenaType = structure.ArenaType.ARENA_TYPE_CASUAL;
                        }

                         //SNSの共有メッセージではなくIDで渡すように変更する
                        if (Int32.TryParse(item.Item2, out roomId)) {
                            // Reached only when Item2 parses as an int, so "123" sends room 123;
                            // text like "abc" goes to the else branch, which closes without
                            // sending.
                            reqInviteArenaRoom.roomId = roomId;
                            reqInviteArenaRoom.message = inputTweet.text;
                            ObservableSocket.Request<ResInviteArenaRoom>(reqInviteArenaRoom).Subscribe(res => {
                                // The window closes only on a successful response; on an error it
                                // stays open with the message kept.
                                Close();
                            } ,e => {
                            });
                        }
                        else {
                            Close();
                        }
                        break;

                    case ETweetType.InviteCustom:
                        // Same flow as the arena case but with no arena type: parse Item2, send
                        // room id and message, and close on success.
                        ReqInviteCustomRoom request = new ReqInviteCustomRoom();

                        //SNSの共有メッセージではなくIDで渡すように変更する
                        if (Int32.TryParse(item.Item2, out roomId)) {
                            request.roomId = roomId;
                            request.message = inputTweet.text;
                    
                            ObservableSocket.Request<ResInviteCustomRoom>(request).Subscribe(response => {
                                Close();
                            } ,e => {
                            });
                        } else {
                            Close();
                        }
                        break;

                    case ETweetType.Tweet:
                    {
                        var reqTweet = new message.ReqTweet();
                        reqTweet.message = inputTweet.text;
                        // A tweet goes out with tweetId 0 and a single hash tag entry of 0.
                        reqTweet.tweetId = 0;
                        reqTweet.hashTag.Add(0);
                        ObservableSocket.Request<ResTweet>(reqTweet).Subscribe(response =>
                        {
                            Close();
                        }
                        , e =>
                        {
                        });
                        break;
                    }
                    case ETweetType.TweetCompe:
                        break;
                }
            });

            // クラブモーダルを表示
            btnSubmitGuild.OnClickAsObservable().Subscribe(_ =>
            {
                if (!Validate())
                    return;

                // Input blocking is turned on before this window closes and the guild window
                // opens; this class turns it off only in its own BeforeOpen.
                Singleton<MainControl>.Instance.SetBlocking(true);
                CloseImmediate();
                // The edited text replaces the original message as Item3, while the type and Item2
                // are kept.
                Singleton<WindowsManager>.Instance.Show<GuildConfirmSelectPost, UniRx.Tuple<ETweetType, string, string>>(new UniRx.Tuple<ETweetType, string, string>(item.Item1, item.Item2, inputTweet.text));
            });

            btnSubmitSns.OnClickAsObservable().Subscribe(_ =>
            {
                // No Validate check here, so empty text can be shared; for the invite and compe
                // types a blank line and the master text formatted with Item2 are appended, so
                // "Join!" with Item2 "123" shares "Join!", an empty line, then the template filled
                // with 123.
                string sendMsg = inputTweet.text;
                switch (item.Item1)
                {
                    case ETweetType.InviteArena:
                        // 対戦申込snsシェアの場合、投稿文のマスタID TX_HOME_INVITE_TEAM
                        sendMsg += "\n\n" + String.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_INVITE_TEAM), item.Item2);
                        break;
                    case ETweetType.InviteCustom:
                        // カスタムソシェアの場合、投稿文のマスタID TX_HOME_INVITE_CASTOM
                        sendMsg += "\n\n" + String.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_INVITE_CASTOM), item.Item2);
                        break;
                    case ETweetType.TweetCompe:
                        // コンペシェアの場合、投稿文のマスタID TX_COMPE_TOP_INVITE_SNS
                        sendMsg += "\n\n" + String.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_COMPE_TOP_INVITE_SNS), item.Item2);
                        break;
                    case ETweetType.Tweet:
                        break;
                }

                SocialConnector.SocialConnector.Share(sendMsg);
            });

            gameObject.SetActive(false);
        }

        protected override void BeforeOpen(UniRx.Tuple<ETweetType, string, string> item)
        {
            // Tweet and TweetCompe share one title, and the invite types share the other.
            if (item.Item1 == ETweetType.Tweet || item.Item1 == ETweetType.TweetCompe)
            {
                // コンペツイート
                txtTitle.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 294248110);
            }
            else
            {
                // 対戦ツイート
                txtTitle.text = AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 209034828);
            }

            if (item.Item1 == ETweetType.TweetCompe)
            {
                // Turning off the Button components blocks clicks for TweetCompe and leaves only
                // the SNS share, whatever interactable Validate sets.
                btnSubmit.enabled = false;
                btnSubmitGuild.enabled = false;
            }
            else
            {
                btnSubmit.enabled = true;
                btnSubmitGuild.enabled = true;
            }

            // Setting the text raises the value-changed listeners, which strip surrogates and
            // refresh the buttons' interactable state for the new message.
            inputTweet.text = item.Item3;
            Singleton<MainControl>.Instance.SetBlocking(false);
        }

        protected bool Validate()
        {
            // Because of Trim, "  a " is valid and "   " is not.
            var tweetValid = inputTweet.text.Trim().Length > 0;
            return tweetValid;
        }
    }
}
