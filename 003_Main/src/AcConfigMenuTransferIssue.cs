/*
 * Shows an issued transfer code and user name, with buttons to copy each to the clipboard.
 * AcConfigMenuTransferForm.Open fills the public text fields and activates this panel. Closing
 * runs an auth check: a registered reply hides the panel and clears the fields, and otherwise the
 * app drops to guest login and reloads the Main scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 引き継ぎコード発行画面
/// Open()でAcConfigMenuTransferFormに呼ばれる
/// </summary>
public class AcConfigMenuTransferIssue : LcMonoBehaviour
{

    [SerializeField]
    protected GameObject mTransferForm;
    [SerializeField]
    public Text mTextName;
    [SerializeField]
    public Text mTextCode;

    protected override void _onAwake()
    {
        base._onAwake();
    }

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
        // The auth check is only started here, so the whole form is hidden before its reply
        // arrives.
        Close();
        mTransferForm.SetActive(false);
    }

    public void CopyCode()
    {
        // Copies whatever the code field currently shows, which is empty after a registered Check.
        UniClipboard.SetText(mTextCode.text);
    }

    public void CopyName()
    {
        UniClipboard.SetText(mTextName.text);
    }

    public void Check()
    {
        // 認証状態確認
        var req = new message.ReqAuth();
        req.sno = Singleton<AcGameStatus>.Instance.userSno;
        req.version.AddRange(Singleton<AcGameStatus>.Instance.GetVersion());
        req.protoVer = 2;
        req.onetiemPass = AcHspManager.GetTicket();

        Network.WebSocket.ObservableSocket.Request(req).Subscribe((message.ResAuth res) =>
        {
            Singleton<AcGameStatus>.Instance.ServerRevision = res.serverRevision;
            Singleton<AcGameStatus>.Instance.WebViewUrl = res.webViewUrl;

            if (!string.IsNullOrEmpty(res.assetBundleServerUrl))
            {
                LcAssetBundleLoaderEx.Instance.ServerBaseUrl = res.assetBundleServerUrl;
            }

            // 引き継ぎコードが発行された状態でスタートしていた場合
            if (res.isRegisterd)
            {
                gameObject.SetActive(false);

                mTextName.text = string.Empty;
                mTextCode.text = string.Empty;
            }
            else
            {
                // When the account is not registered, the login type returns to guest, cached user
                // data and the current user are cleared, and then Main reloads.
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
