/*
 * Drives the account transfer form: issuing a transfer code, opening the code-entry panel, and
 * re-checking auth when the form is closed. OpenTransferIssue asks the server for a code; on
 * success, Open shows the issue panel filled with that code and the cached user name. Close runs
 * Check, an auth request. Its reply either hides the form or, for an unregistered account, resets
 * to a guest login and reloads the Main scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 引き継ぎ情報入力フォーム
/// </summary>
public class AcConfigMenuTransferForm : LcMonoBehaviour
{
    [SerializeField]
    protected GameObject mTransferIssue;
    [SerializeField]
    protected GameObject mTransferInput;

    protected override void _onStart()
    {
        base._onStart();
    }

    public void Close()
    {
        Check();
    }

    /// <summary>
    /// 引き継ぎコード発行
    /// </summary>
    public void OpenTransferIssue()
    {
        var r = new message.ReqTransferCodeIssue
        {
            user_id = Singleton<AcGameStatus>.Instance.userId,
            sno = Singleton<AcGameStatus>.Instance.userSno
        };
        // Only ResultException errors show a dialog; any other exception is dropped. Results other
        // than the two listed show the common error title with an empty message.
        Network.WebSocket.ObservableSocket.Request(r).Subscribe((message.ResTransferCodeIssue res) =>
        {
            Open(res.transferCode, Main.CacheData.ObservableUserData.User.name);
        }, (Exception e) =>
        {
            var resultException = e as Network.WebSocket.ResultException;
            if (resultException != null)
            {
                var message = string.Empty;

                switch (resultException.Result())
                {
                    case packet.Result.ERROR_TRANSFER_CANT_SAVE_REDIS:
                        message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_TRANSFER_CANT_SAVE_REDIS);
                        break;
                    case packet.Result.ERROR_TRANSFER_CANT_EXPIRE_REDIS:
                        message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_TRANSFER_CANT_EXPIRE_REDIS);
                        break;
                    default:
                        break;
                }
                // 引き継ぎコード発行不可を伝えて終了
                Singleton<Main.MainControl>.Instance.ShowInfomationDialog(
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_ERROR),
                    message
                );
            }
        });
    }

    /// <summary>
    /// 引き継ぎコード入力
    /// </summary>
    public void OpenTransferInput()
    {
        mTransferInput.SetActive(true);
    }

    /// <summary>
    /// Form開く
    /// </summary>
    public void OpenTransferForm()
    {
        gameObject.SetActive(true);
    }

    public void Open(string code, string name)
    {
        // The component is fetched from mTransferIssue, so that object must carry an
        // AcConfigMenuTransferIssue. The code and name go into that component's public text
        // fields.
        var transferIssue = mTransferIssue.GetComponent<AcConfigMenuTransferIssue>();
        mTransferIssue.SetActive(true);
        transferIssue.mTextCode.text = code;
        transferIssue.mTextName.text = name;

    }

    public void Check()
    {
        var req = new message.ReqAuth();
        req.sno = Singleton<AcGameStatus>.Instance.userSno;
        req.version.AddRange(Singleton<AcGameStatus>.Instance.GetVersion());
        req.protoVer = 2;
        req.onetiemPass = AcHspManager.GetTicket();

        Network.WebSocket.ObservableSocket.Request(req).Subscribe((message.ResAuth res) =>
        {
            // Server revision and web view URL are always stored from the reply. The asset bundle
            // base URL is replaced only when the reply carries a non-empty one.
            Singleton<AcGameStatus>.Instance.ServerRevision = res.serverRevision;
            Singleton<AcGameStatus>.Instance.WebViewUrl = res.webViewUrl;

            if (!string.IsNullOrEmpty(res.assetBundleServerUrl))
            {
                LcAssetBundleLoaderEx.Instance.ServerBaseUrl = res.assetBundleServerUrl;
            }

            // When the account is registered, the form is simply hidden. Otherwise the login type
            // goes back to guest, cached user data and the current user are cleared, and the Main
            // scene is loaded again behind a black transition.
            if (res.isRegisterd)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // 読み込み直し
                AcHspManager.ChangeHspLoginTypeGuest();
                Main.CacheData.ObservableUserData.Clear();
                Singleton<AcGameStatus>.Instance.user = null;
                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
            }
        },
        _ =>
        {

        });
    }
}
