/*
 * Runs two account flows as coroutines: linking the HSP account to an identity provider, and
 * removing the Facebook link. Each flow waits on dialogs and asynchronous HSP replies by polling
 * local flags once per frame. One m_state field guards both flows, so a request arriving while
 * either is Running is dropped. In mapping, a confirmation leads to the HSP request, and the
 * result selects a branch. An ALREADY_MAPPED result is resolved by _cbOverrideConfirm, which
 * either resets user data and reloads Main or restarts _crtnMapping. In logout, a confirmation
 * leads to HSPCore.Logout; OnLogout stores the result, a result dialog is shown, and on success
 * the session is reset to guest.
 */
using HSPNative;
using UIWidgets;
using UnityEngine;

/// <summary>
/// Implementing HSPLogoutCB lets this instance be passed to HSPCore.Logout so that OnLogout
/// receives its result.
/// </summary>
public class AcIdpMappingController : Singleton<AcIdpMappingController>, HSPNative.HSPCore.HSPLogoutCB {
    /// <summary>
    /// 状態
    /// </summary>
    private enum EState { None, Running, Complete, AlreadyMapped }

    /// <summary>
    /// 状態.
    /// </summary>
    private EState m_state;
    /// <summary>
    /// ログアウト状態
    /// </summary>
    private EState m_logoutState;

    /// <summary>
    /// IDP Mapping コールバック.
    /// </summary>
    private System.Action<EHspMappingResult, int> m_cbMapping;
    /// <summary>
    /// Saved by _crtnMapping so that the restarts started from _cbOverrideConfirm reuse the same
    /// context.
    /// </summary>
    private EIdpMappingContext m_idpMappingContext;

    /// <summary>
    /// ログアウト結果
    /// </summary>
    private HSPResult m_logoutResult;

    //==============================================================================
    // 関数(static)
    //==============================================================================
    //------------------------------------------------------------------------------
    /// <summary>
    /// IDPのマッピング要求.
    /// </summary>
    /// <param name="aContext">コンテキスト.</param>
    /// <param name="aCb">コールバック.</param>
    public static void RequestMapping(EIdpMappingContext aContext, System.Action<EHspMappingResult, int> aCb) {
        // Does nothing when the singleton is not valid, and aCb is not called.
        if (!IsValid) { return; }
        Instance._requestMapping(aContext, aCb);
    }
    //------------------------------------------------------------------------------
    /// <summary>
    /// FACEBOOKのマッピング解除要求.
    /// </summary>
    /// <param name="aCb">コールバック.</param>
    //------------------------------------------------------------------------------
    public static void RequestFacebookLogout(System.Action<EHspMappingResult> aCb) {
        if (!IsValid) { return; }
        Instance._requestFacebookLogout(aCb);
    }

    //==============================================================================
    // 関数
    //==============================================================================
    //------------------------------------------------------------------------------
    /// <summary>
    /// マッピング.
    /// </summary>
    /// <param name="aContext">コンテキスト.</param>
    /// <param name="aCb">コールバック.</param>
    private void _requestMapping(EIdpMappingContext aContext, System.Action<EHspMappingResult, int> aCb) {
        // Only Running blocks a request. Complete, AlreadyMapped and None all let a new mapping
        // start.
        if (m_state == EState.Running) { return; }
        m_state = EState.Running;
        this.StartCoroutine(_crtnMapping(aContext, aCb));
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Facebookのマッピング解除.
    /// </summary>
    /// <param name="aCb">コールバック.</param>
    private void _requestFacebookLogout(System.Action<EHspMappingResult> aCb) {
        // Uses the same m_state as mapping, so a logout request is dropped while a mapping runs,
        // and the reverse.
        if (m_state == EState.Running) { return; }
        m_state = EState.Running;
        this.StartCoroutine(_crtnFacebookLogout(aCb));
    }
    //------------------------------------------------------------------------------
    /// <summary>
    /// IDPのマッピング.
    /// </summary>
    /// <param name="aCb">コールバック.</param>
    private System.Collections.IEnumerator _crtnMapping(EIdpMappingContext aContext, System.Action<EHspMappingResult, int> aCb, bool aIsOverride = false) {
        // isEnd is the wait flag for each asynchronous step and is set back to false before every
        // new wait.
        bool isEnd = false;
        this.m_idpMappingContext = aContext;
        //---------------------------------------
        // オーバーライド時のチェック
        if (!aIsOverride) {
            // マッピング前の確認ダイアログ.
            bool isExecMapping = false;
            // This confirmation is skipped when aIsOverride is true, because the override path has
            // already asked the user in _cbOverrideConfirm.
            AcIdpMappingGuiConfirmDialog.OpenIdpMappingConfirm(
                aContext,
                (bool aIsOk) => {
                    // Blocking and the loading indicator go on only when the user accepts, so they
                    // cover the HSP request that follows.
                    if (aIsOk) {
                        Main.MainControl.Instance.SetBlocking(true);
                        Network.WebSocket.ObservableSocketUI.Instance.Loading(true);
                    }
                    isExecMapping = aIsOk;
                    isEnd = true;
                }
            );
            // yield return 0 resumes on the next frame, so the flag is checked once per frame.
            while (!isEnd) { yield return 0; }
            // A declined confirmation reports CANCELED with error code 0, turns blocking and
            // loading off and ends the flow.
            if (!isExecMapping) {
                LcUtility.ExecAction(aCb, EHspMappingResult.CANCELED, 0);
                this.m_state = EState.Complete;
                Main.MainControl.Instance.SetBlocking(false);
                Network.WebSocket.ObservableSocketUI.Instance.Loading(false);
                yield break;
            }
        }

        //---------------------------------------
        // HSPのマッピング処理.
        EHspMappingResult hspMappingResult = EHspMappingResult.NONE;
        int errorCode = 0;
        isEnd = false;
        // aIsOverride is passed through so that the second attempt from the override path asks HSP
        // to override the existing mapping.
        AcHspManager.RequestMappingToAccount(aIsOverride, (EHspMappingResult aHspMappingResult, int errCode) => {
            hspMappingResult = aHspMappingResult;
            errorCode = errCode;
            // An OVERRIDE result turns blocking and loading on again. They are switched off again
            // once the mapping dialog reports closed.
            if (aHspMappingResult == EHspMappingResult.OVERRIDE) {
                Main.MainControl.Instance.SetBlocking(true);
                Network.WebSocket.ObservableSocketUI.Instance.Loading(true);
            }
            isEnd = true;
        });
        while (!isEnd) { yield return 0; }

        // (現時点でIDPの結果でキャンセルはない)
        while (!AcIdpMappingGuiConfirmDialog.IsClose()) { yield return 0; }
        // Blocking and loading are released here for every result, before the branch below runs.
        Main.MainControl.Instance.SetBlocking(false);
        Network.WebSocket.ObservableSocketUI.Instance.Loading(false);

        // 結果別の処理.
        if (hspMappingResult == EHspMappingResult.SUCCESS) {
            // The callback is stored in m_cbMapping because the success dialog's callback runs
            // later and reads the field.
            this.m_cbMapping = aCb;
            _successIdpMapping();
        }
        else if (hspMappingResult == EHspMappingResult.ALREADY_MAPPED) {
            // Stored so that _cbOverrideConfirm can hand it to a restarted mapping coroutine.
            this.m_cbMapping = aCb;

            EHspMappingAlreadyAction mappingAlreadyAction = EHspMappingAlreadyAction.NONE;
            isEnd = false;
            // Asks the user to choose REVERT, OVERRIDE or CANCEL. The coroutine waits for the
            // choice and then for the dialog to close.
            AcIdpMappingGuiConfirmDialog.OpenIdpMappingAlready((EHspMappingAlreadyAction aAction) => {
                mappingAlreadyAction = aAction;
                isEnd = true;
            });
            while (!isEnd) { yield return 0; }

            while (!AcIdpMappingGuiConfirmDialog.IsClose()) { yield return 0; }
            // _cbOverrideConfirm runs before m_state becomes AlreadyMapped, so a coroutine it
            // restarts begins while the state is still Running.
            this._cbOverrideConfirm(mappingAlreadyAction);
            m_state = EState.AlreadyMapped;
        }
        else if (hspMappingResult == EHspMappingResult.CANCELED) {
            // CANCELED, ERROR and every other result, such as OVERRIDE or NONE, pass the result
            // and error code to aCb unchanged and end the flow as Complete.
            LcUtility.ExecAction(aCb, hspMappingResult, errorCode);
            this.m_state = EState.Complete;
        }
        else if (hspMappingResult == EHspMappingResult.ERROR) {
            LcUtility.ExecAction(aCb, hspMappingResult, errorCode);
            this.m_state = EState.Complete;
        }
        else {
            LcUtility.ExecAction(aCb, hspMappingResult, errorCode);
            this.m_state = EState.Complete;
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// FACEBOOKのマッピング解除.
    /// </summary>
    /// <param name="aCb">コールバック.</param>
    private System.Collections.IEnumerator _crtnFacebookLogout(System.Action<EHspMappingResult> aCb) {
        bool isEnd = false;

        // ログアウト前の確認ダイアログ.
        bool isExecLogout = false;
        // The confirmation callback turns blocking and loading on only for OK, just as the mapping
        // flow does.
        AcIdpFacebookLogoutConfirmDialog.OpenIdpFacebookLogoutConfirm(
            (bool aIsOk) => {
                if (aIsOk) {
                    Main.MainControl.Instance.SetBlocking(true);
                    Network.WebSocket.ObservableSocketUI.Instance.Loading(true);
                }
                isExecLogout = aIsOk;
                isEnd = true;
            }
        );
        while (!isEnd) { yield return 0; }


        // A decline reports CANCELED, releases blocking and loading, and ends before any logout
        // request is made.
        if (!isExecLogout) {
            LcUtility.ExecAction(aCb, EHspMappingResult.CANCELED);
            this.m_state = EState.Complete;
            Main.MainControl.Instance.SetBlocking(false);
            Network.WebSocket.ObservableSocketUI.Instance.Loading(false);
            yield break;
        }

        // The old result is cleared and the state set to Running before the request, so the poll
        // below waits only for this logout's reply.
        this.m_logoutResult = null;
        this.m_logoutState = EState.Running;

        // The singleton is passed as the listener. Its OnLogout sets m_logoutState to Complete,
        // which ends the loop below.
        HSPCore.GetInstance().Logout(Instance);

        while (m_logoutState == EState.Running) { yield return 0; }

        // (現時点でIDPの結果でキャンセルはない)
        while (!AcIdpMappingGuiConfirmDialog.IsClose()) { yield return 0; }
        Main.MainControl.Instance.SetBlocking(false);
        Network.WebSocket.ObservableSocketUI.Instance.Loading(false);

        // 結果別の処理.
        isEnd = false;
        // The result is copied into a local because m_logoutResult is cleared before the
        // success-only reset at the end.
        var isSuccess = m_logoutResult.IsSuccess();
        if (isSuccess) {
            // The callback runs when the user dismisses the result dialog. It reports SUCCESS or
            // ERROR, clears m_cbMapping and marks the flow Complete.
            AcIdpFacebookLogoutConfirmDialog.OpenIdpFacebookLogoutSuccess(delegate () {
                LcUtility.ExecAction(aCb, EHspMappingResult.SUCCESS);
                this.m_cbMapping = null;
                m_state = EState.Complete;
                isEnd = true;
            });

        }
        else {
            AcIdpFacebookLogoutConfirmDialog.OpenIdpFacebookLogoutFail(delegate () {
                LcUtility.ExecAction(aCb, EHspMappingResult.ERROR);
                this.m_cbMapping = null;
                m_state = EState.Complete;
                isEnd = true;
            });
        }

        // yield return null also resumes on the next frame, the same as yield return 0.
        while (!isEnd) {
            yield return null;
        }
        // The logout fields are reset so that a later logout starts from None with no stale
        // result.
        m_logoutResult = null;
        m_logoutState = EState.None;
        // After a successful logout, aCb has already run. The login type then becomes guest,
        // cached user data is cleared and the Main scene is reloaded.
        if (isSuccess) {
            // 補正
            AcHspManager.ChangeHspLoginTypeGuest();

            // ユーザ情報の保持内容を初期に戻す
            Singleton<AcGameStatus>.Instance.user = null;
            Main.CacheData.ObservableUserData.Clear();

            // タイトル画面に戻る
            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
        }
    }

    #region HSPアカウントログアウトコールバック

    //------------------------------------------------------------------------------
    /// <summary>
    /// ログアウトした時の処理
    /// </summary>
    /// <param name="result">ログアウト結果情報</param>
    public void OnLogout(HSPResult result) {
        // Only records the result. The waiting coroutine notices the Complete state on its next
        // frame.
        this.m_logoutResult = result;
        this.m_logoutState = EState.Complete;
    }

    #endregion

    //------------------------------------------------------------------------------
    /// <summary>
    /// マッピング済み IDP側の規約・HSP側のデータがかぶっている警告.
    /// </summary>
    /// <param name="aAction">コールバック.</param>
    private void _cbOverrideConfirm(EHspMappingAlreadyAction aAction) {
        // REVERT switches the login type to IDP, discards user data and reloads Main. m_cbMapping
        // is not called on this path.
        if (aAction == EHspMappingAlreadyAction.REVERT) {
            AcHspManager.ChangeHspLoginTypeIdp();
            //ログアウト処理
            Singleton<AcGameStatus>.Instance.user = null;
            Main.CacheData.ObservableUserData.Clear();
            // 前の画面に戻る
            Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");
        }
        else if (aAction == EHspMappingAlreadyAction.OVERRIDE) {
            // OVERRIDE asks for a second confirmation. OK restarts mapping with aIsOverride true,
            // which skips the first confirmation, and Cancel restarts the flow from that first
            // confirmation.
            Main.MainControl.Instance.ShowConfirmCancelDialog(SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check), SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_OVERRIDE_WARNING), () => {
                this.StartCoroutine(this._crtnMapping(this.m_idpMappingContext, this.m_cbMapping, true));
                AcIdpMappingGuiConfirmDialog.IsClose();
            },SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Okay),SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Cancel),()=> 
            {
                this.StartCoroutine(this._crtnMapping(this.m_idpMappingContext, this.m_cbMapping));
            });
        }
        else if (aAction == EHspMappingAlreadyAction.CANCEL) {
            // CANCEL restarts the whole mapping flow from the first confirmation, reusing the
            // saved context and callback.
            this.StartCoroutine(this._crtnMapping(m_idpMappingContext, m_cbMapping));
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// マッピング成功.
    /// </summary>
    private void _successIdpMapping() {
        // 補正
        AcHspManager.ChangeHspLoginTypeIdp();
        // The login type becomes IDP before the success dialog appears. The caller's callback runs
        // only after the user dismisses the dialog.
        AcIdpMappingGuiConfirmDialog.OpenIdpMappingSuccess(delegate () {
            LcUtility.ExecAction(this.m_cbMapping, EHspMappingResult.SUCCESS, 0);
            this.m_cbMapping = null;
            this.m_state = EState.Complete;
        });
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// マッピング失敗.
    /// </summary>
    private void _failIdpMapping() {
        // Reports ERROR with error code 0 only once the failure dialog is dismissed, then clears
        // the callback and ends the flow.
        AcIdpMappingGuiConfirmDialog.OpenIdpMappingFail(() => {
            LcUtility.ExecAction(this.m_cbMapping, EHspMappingResult.ERROR, 0);
            this.m_cbMapping = null;
            this.m_state = EState.Complete;
        });
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// Googleパーミッション画面のマッピング処理.
    /// 
    /// deny を選択した時のみ、GoogleのパーミッションAPIからこの処理に飛び、
    /// 処理が成功時と失敗時が同じ扱いの為処理を分ける
    /// 
    /// </summary>
    private void _googlePermissionIdpMapping() {
        // Although this dialog is a separate Google permission path, it reports SUCCESS with code
        // 0 exactly like a normal success.
        AcIdpMappingGuiConfirmDialog.OpenIdpMappingGooglePermission(() => {
            LcUtility.ExecAction(this.m_cbMapping, EHspMappingResult.SUCCESS, 0);
            this.m_cbMapping = null;
            this.m_state = EState.Complete;
        });
    }

    /// <summary>
    /// ダイアログに表示する.
    /// </summary>
    private void _showDialog(string message) {
        // Shows a message in a template dialog with one close button, placed on the nearest Canvas
        // above this object.
        var dialog = UIWidgets.Dialog.Template("DialogTemplate");
        dialog.Show(
            "mapping 状態",
            message,
            new DialogActions() {
                { "閉じる", Dialog.Close }
            },
            "閉じる",
            canvas: gameObject.GetComponentInParent<Canvas>()
        );
    }
}
