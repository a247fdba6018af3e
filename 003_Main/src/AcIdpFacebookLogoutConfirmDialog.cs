/*
 * Shows a modal Facebook logout dialog in three variants: a confirmation, a success notice and a
 * failure notice. Each open method sets the title and detail text, chooses which buttons are
 * visible, records the variant in m_state, stores a caller callback and plays the open tween. The
 * button handlers switch on m_state to close the dialog and fire the matching callback. The
 * tween-end handler moves m_widgetState from Opening to Open, or from Closing to Close.
 */
using System;
using HSPNative;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Facebook連携解除メッセージボード
/// </summary>
public class AcIdpFacebookLogoutConfirmDialog : Singleton<AcIdpFacebookLogoutConfirmDialog> {
    [SerializeField] private Button m_btnCancel;
    [SerializeField] private Button m_btnOk;
    [SerializeField] private Button m_btnOkFacebook;

    [SerializeField] private Text m_txtTitle;
    [SerializeField] private Text m_txtDetail;
    [SerializeField] private Text m_txtOk;

    [SerializeField] private AcUguiTweenGroup m_twgrpOpenClose;
    [SerializeField] private AcTweenTarget m_twTarget;

    /// <summary>
    /// Receives true for OK and false for Cancel. It is cleared after its single call, unlike the
    /// success and failure callbacks, which stay until the next open replaces them.
    /// </summary>
    private System.Action<bool> m_cbLogoutConfirm;
    private System.Action m_cbMappingSuccess;
    private System.Action m_cbMappingFail;

    /// <summary>
    /// Chooses which branch the button handlers take. Only the open methods set it, and _close does
    /// not reset it.
    /// </summary>
    private EState m_state;

    /// <summary>
    /// Animation phase of the dialog. The open methods and _close set it, and _onTweenEndOpenClose
    /// advances it.
    /// </summary>
    private EWidgetState m_widgetState;

    private enum EState { None, LogoutConfirm, LogoutSuccess, LogoutFailed }

    /// <summary>
    /// When the singleton is not valid, this returns false and aCb is neither stored nor ever
    /// called.
    /// </summary>
    public static bool OpenIdpFacebookLogoutConfirm(System.Action<bool> aCb) {
        if (!IsValid) { return false; }
        Instance._openIdpFacebookLogout(aCb);
        return true;
    }

    public static bool OpenIdpFacebookLogoutSuccess(System.Action aCb) {
        if (!IsValid) { return false; }
        Instance._openIdpLogoutSuccess(aCb);
        return true;
    }

    public static bool OpenIdpFacebookLogoutFail(System.Action aCb) {
        if (!IsValid) { return false; }
        Instance._openIdpLogoutFail(aCb);
        return true;
    }

    /// <summary>
    /// Returns true whenever the singleton is valid, without looking at m_widgetState.
    /// </summary>
    public static bool IsClose() {
        if (!IsValid) { return false; }
        return true;
    }

    /// <summary>
    /// Unlike the open methods, this does not check IsValid before using Instance.
    /// </summary>
    public static void Close() { Instance._close(); }

    /// <summary>
    /// The tween group and target are initialized, and the end callback is registered once, so
    /// every later open and close reuses them.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        this.m_twgrpOpenClose.Initialize();

        this.m_twTarget.Initialize(isActiveAtStart: true);

        AcGameUtility.RegistTweenListEndCallback(this.m_twgrpOpenClose.TweenList, this._onTweenEndOpenClose);
    }

    /// <summary>
    /// The default layout shows the Facebook OK button and hides the plain OK button, which matches
    /// the confirmation variant.
    /// </summary>
    void Start() {
        m_btnOkFacebook.gameObject.SetActive(true);
        m_btnOk.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the dialog as Closing and hides the tween target at once. If the tween then ends,
    /// _onTweenEndOpenClose sets Close.
    /// </summary>
    void _close() {
        this.m_widgetState = EWidgetState.Closing;
        this.m_twTarget.SetIsTargetActive(false);
    }

    /// <summary>
    /// Shows Cancel and the Facebook OK button and hides the plain OK button. Only this variant
    /// lets OnButtonCancel do anything.
    /// </summary>
    void _openIdpFacebookLogout(System.Action<bool> aCb) {
        this.m_cbLogoutConfirm = aCb;

        this.m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_FACEBOOK_LOGOUT_TEXT00);
        this.m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_FACEBOOK_LOGOUT_TEXT01);

        LcUtility.SetIsGameObjectActive(this.m_btnCancel.gameObject, true);
        LcUtility.SetIsGameObjectActive(this.m_btnOk.gameObject, false);
        LcUtility.SetIsGameObjectActive(this.m_btnOkFacebook.gameObject, true);

        this.m_state = EState.LogoutConfirm;

        this.m_widgetState = EWidgetState.Opening;
        this.m_twTarget.SetIsTargetActive(true);
        this.m_twgrpOpenClose.Play(isOpenTween: true);
    }
    /// <summary>
    /// The success and failure variants show only the plain OK button and set its label, so there
    /// is no cancel path.
    /// </summary>
    void _openIdpLogoutSuccess(System.Action aCb) {
        this.m_cbMappingSuccess = aCb;

        this.m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Complete); ;
        this.m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_FACEBOOK_LOGOUT_TEXT02);
        this.m_txtOk.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Okay);

        LcUtility.SetIsGameObjectActive(this.m_btnCancel.gameObject, false);
        LcUtility.SetIsGameObjectActive(this.m_btnOk.gameObject, true);
        LcUtility.SetIsGameObjectActive(this.m_btnOkFacebook.gameObject, false);

        this.m_state = EState.LogoutSuccess;

        this.m_widgetState = EWidgetState.Opening;
        this.m_twTarget.SetIsTargetActive(true);
        this.m_twgrpOpenClose.Play(isOpenTween: true);
    }

    void _openIdpLogoutFail(System.Action aCb) {
        this.m_cbMappingFail = aCb;

        this.m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Failed);
        this.m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_FACEBOOK_LOGOUT_TEXT03);
        this.m_txtOk.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Okay);

        LcUtility.SetIsGameObjectActive(this.m_btnCancel.gameObject, false);
        LcUtility.SetIsGameObjectActive(this.m_btnOk.gameObject, true);
        LcUtility.SetIsGameObjectActive(this.m_btnOkFacebook.gameObject, false);

        this.m_state = EState.LogoutFailed;

        this.m_widgetState = EWidgetState.Opening;
        this.m_twTarget.SetIsTargetActive(true);
        this.m_twgrpOpenClose.Play(isOpenTween: true);
    }

    /// <summary>
    /// Clearing the callback after the call stops a second press from reporting the choice twice.
    /// </summary>
    private void _execMappingCallback(bool aIsOk) {
        LcUtility.ExecAction(this.m_cbLogoutConfirm, aIsOk);
        this.m_cbLogoutConfirm = null;
    }

    /// <summary>
    /// Only LogoutConfirm reacts. In the other states the Cancel button is hidden and the switch
    /// ignores the press.
    /// </summary>
    public void OnButtonCancel() {

        switch (this.m_state) {
            case EState.LogoutConfirm:
                this._close();
                this._execMappingCallback(false);
                break;
        }
    }

    /// <summary>
    /// Each branch closes the dialog before firing its callback, so the dialog is already Closing
    /// when the caller continues.
    /// </summary>
    public void OnButtonOk() {
        switch (this.m_state) {
            case EState.LogoutConfirm:
                this._close();
                this._execMappingCallback(true);
                break;

            case EState.LogoutSuccess:
                this._close();
                LcUtility.ExecAction(this.m_cbMappingSuccess);
                break;

            case EState.LogoutFailed:
                this._close();
                LcUtility.ExecAction(this.m_cbMappingFail);
                break;
        }

    }

    /// <summary>
    /// The same handler serves both directions. Opening becomes Open, and Closing hides the target
    /// and becomes Close.
    /// </summary>
    void _onTweenEndOpenClose() {
        if (this.m_widgetState == EWidgetState.Opening) {
            this.m_widgetState = EWidgetState.Open;
        }
        else if (this.m_widgetState == EWidgetState.Closing) {
            this.m_twTarget.SetIsTargetActive(false);
            this.m_widgetState = EWidgetState.Close;
        }
    }
}
