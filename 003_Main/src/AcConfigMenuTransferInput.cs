/*
 * Handles the code-entry side of account transfer. The player types a transfer code and user name
 * and confirms in a dialog, and TransferAccount sends both to the server. A successful transfer
 * clears cached user data and reloads the Main scene so the transferred account is loaded. Closing
 * runs the same auth Check as the issue and form screens; a registered reply hides this panel and
 * blanks its fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 引き継ぎ情報入力フォーム(引き継ぎ終了後)
/// </summary>
public class AcConfigMenuTransferInput : LcMonoBehaviour
{
    [SerializeField]
    protected GameObject mTransferForm;

    [SerializeField]
    protected Text mTextName;

    [SerializeField]
    protected Text mTextCode;

    protected override void _onStart()
    {
        base._onStart();
    }

    public void Close()
    {
        Check();
    }

    public void CloseAll()
    {
        // Close only starts the async auth request. The form is hidden right away, and the reply
        // is handled later, possibly after the form is already inactive.
        Close();
        mTransferForm.SetActive(false);
    }

    /// <summary>
    /// 引き継ぎコード入力・主に実機用サブウィンドウ入力用
    /// </summary>
    public void Input()
    {
    }

    /// <summary>
    /// 引き継ぎ実行UI
    /// </summary>
    public void Transfer()
    {
        var message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_TRANSFER_READY);
        // Nothing is sent until the player confirms in the dialog.
        Singleton<Main.MainControl>.Instance.ShowConfirmDialog(
           AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM),
                message,
                () =>
                {
                    this.TransferAccount();
                },
                AcMasterDataText.GetText(TEXT_ID_MAIN.TX_TRANSFER_EXE),
                AcMasterDataText.GetText(TEXT_ID_MAIN.TX_TRANSFER_CANCEL)
        );
    }

    /// <summary>
    /// 引き継ぎ処理
    /// </summary>
    public void TransferAccount()
    {
        // Code and name are sent exactly as shown in the text fields; no trimming or checking
        // happens here.
        var r = new message.ReqTransferAccount
        {
            transferCode = mTextCode.text,
            userName = mTextName.text
        };
        
        Network.WebSocket.ObservableSocket.Request(r).Subscribe((message.ResTransferAccount res) =>
        {
            // 引き継ぎ完了
            if (res.resultCode == 0)
            {
                // Only a resultCode of 0 resets; any other code in a successful reply does nothing
                // visible. Clearing the cache and user before reloading Main makes the new
                // account's data load fresh.
                Main.CacheData.ObservableUserData.Clear();
                Singleton<AcGameStatus>.Instance.user = null;
                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
            }
        }, (Exception e) =>
        {
            // Only ResultException errors reach the player. Each of the six listed results maps to
            // its own text, and any other result shows the common error title with an empty
            // message.
            var resultException = e as Network.WebSocket.ResultException;
            if (resultException != null)
            {
                var message = string.Empty;

                switch (resultException.Result())
                {
                    case packet.Result.ERROR_TRANSFER_NOT_FOUND:
                        message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_TRANSFER_NOT_FOUND);
                        break;
                    case packet.Result.ERROR_TRANSFER_CANT_TRANSFER:
                        message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_TRANSFER_CANT_TRANSFER);
                        break;
                    case packet.Result.ERROR_TRANSFER_NULL_DATA:
                        message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_TRANSFER_NULL_DATA);
                        break;
                    case packet.Result.ERROR_TRANSFER_WRONG_NAME:
                        message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_TRANSFER_WRONG_NAME);
                        break;
                    case packet.Result.ERROR_TRANSFER_CANT_ITSELF_TRANSFER:
                        message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_TRANSFER_CANT_ITSELF_TRANSFER);
                        break;
                    case packet.Result.ERROR_TRANSFER_TRANSFER_DUPLICAION:
                        message = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_TRANSFER_TRANSFER_DUPLICAION);
                        break;
                    default:
                        break;
                }

                //もし引き継ぎが出来なかったら通知
                Singleton<Main.MainControl>.Instance.ShowInfomationDialog(
                    AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_ERROR),
                    message
                );
            }
        });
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
            // Server revision and web view URL are always taken from the reply. The asset bundle
            // base URL changes only when a non-empty one is returned.
            Singleton<AcGameStatus>.Instance.ServerRevision = res.serverRevision;
            Singleton<AcGameStatus>.Instance.WebViewUrl = res.webViewUrl;

            if (!string.IsNullOrEmpty(res.assetBundleServerUrl))
            {
                LcAssetBundleLoaderEx.Instance.ServerBaseUrl = res.assetBundleServerUrl;
            }

            if (res.isRegisterd)
            {
                // On a registered reply the panel hides and both fields are blanked, so the next
                // entry starts empty. An unregistered reply switches to guest login, clears cached
                // data and reloads Main.
                gameObject.SetActive(false);

                mTextName.text = string.Empty;
                mTextCode.text = string.Empty;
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
