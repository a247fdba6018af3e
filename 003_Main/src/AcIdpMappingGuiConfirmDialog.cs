/*
 * Drives one reusable mapping dialog, held as a singleton, through several modes: confirm,
 * success, failure, missing Google permission, and a choice for an account that is already mapped.
 * Each static Open method returns false when no valid instance exists. Otherwise its private
 * counterpart sets the texts from SystemTextMaster, shows only the buttons that mode needs, stores
 * one callback, records the mode in m_state and plays the open tween. The button handlers read
 * m_state to pick which stored callback to run and with what argument, then clear it so it runs at
 * most once per opening. Awake registers the tween-end handler that advances m_widgetState.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AcIdpMappingGuiConfirmDialog : Singleton<AcIdpMappingGuiConfirmDialog> {
	[SerializeField]
	Button m_btnCancel;

	[SerializeField]
	Button m_btnOk;

	[SerializeField]
	Button m_btnOkFacebook;

	[SerializeField]
	Button m_btnRevert;

	[SerializeField]
	Button m_btnOverride;

	[SerializeField]
	Text m_txtTitle;

	[SerializeField]
	Text m_txtDetail;

	[SerializeField]
	Text m_txtOk;

	[SerializeField]
	AcUguiTweenGroup m_twgrpOpenClose;

	[SerializeField]
	AcTweenTarget m_twTarget;

	/// <summary>
	/// Holds the caller's confirm callback; while m_state is MappingConfirm it receives true from
	/// OK and false from Cancel.
	/// </summary>
	Action<bool> m_cbMappingConfirm;

	/// <summary>
	/// Shared by the success and Google-permission modes, which both set m_state to MappingSuccess,
	/// so OK runs whichever of the two was stored last.
	/// </summary>
	Action m_cbMappingSuccess;

	Action m_cbMappingFail;

	Action<EHspMappingAlreadyAction> m_cbMappingAlready;

	/// <summary>
	/// Selects which callback OnButtonOk and OnButtonCancel run; only the open methods assign it,
	/// so after a close it keeps the last mode until the next open.
	/// </summary>
	EState m_state = EState.None;

	EWidgetState m_widgetState;

	enum EState{
		None = 0,
		MappingConfirm,
		MappingSuccess,
		MappingFailed,
		MappingAlready
	}

	/// @return activated
	public static bool OpenIdpMappingConfirm(EIdpMappingContext aContext, Action<bool> aCb) {
		if (!Singleton<AcIdpMappingGuiConfirmDialog>.IsValid) {
			return (false);
		}
		Singleton<AcIdpMappingGuiConfirmDialog>.Instance._openIdpMappingConfirm(aContext, aCb);
		return (true);
	}

	/// @return activated
	public static bool OpenIdpMappingSuccess(Action aCb) {
		if (!Singleton<AcIdpMappingGuiConfirmDialog>.IsValid) {
			return (false);
		}
		Singleton<AcIdpMappingGuiConfirmDialog>.Instance._openIdpMappingSuccess(aCb);
		return (true);
	}

	/// @return activated
	public static bool OpenIdpMappingFail(Action aCb) {
		if (!Singleton<AcIdpMappingGuiConfirmDialog>.IsValid) {
			return (false);
		}
		Singleton<AcIdpMappingGuiConfirmDialog>.Instance._openIdpMappingFail(aCb);
		return (true);
	}

	/// @return activated
	public static bool OpenIdpMappingGooglePermission(Action aCb) {
		if (!Singleton<AcIdpMappingGuiConfirmDialog>.IsValid) {
			return (false);
		}
		Singleton<AcIdpMappingGuiConfirmDialog>.Instance._openIdpMappingGooglePermission(aCb);
		return (true);
	}

	/// @return activated
	public static bool OpenIdpMappingAlready(Action<EHspMappingAlreadyAction> aCb) {
		if (!Singleton<AcIdpMappingGuiConfirmDialog>.IsValid) {
			return (false);
		}
		Singleton<AcIdpMappingGuiConfirmDialog>.Instance._openIdpMappingAlready(aCb);
		return (true);
	}

	public static bool IsClose() {
		if (!Singleton<AcIdpMappingGuiConfirmDialog>.IsValid) {
			return (false);
		}
		// Returns true whenever a valid instance exists, without reading m_widgetState.
		return (true);
	}

	/// <summary>
	/// Does not check IsValid before reaching Instance.
	/// </summary>
	public static void Close() {
		Singleton<AcIdpMappingGuiConfirmDialog>.Instance._close();
	}

	//! Base.
	protected override void Awake() {
		base.Awake();

		m_twgrpOpenClose.Initialize();
		m_twTarget.Initialize(true);

		AcGameUtility.RegistTweenListEndCallback(m_twgrpOpenClose.TweenList, this._onTweenEndOpenClose);
	}

	void Start() {
		// Starts with the Facebook OK button hidden and the plain OK button shown; each open
		// method sets these again for its mode.
		m_btnOkFacebook.gameObject.SetActive(false);
		m_btnOk.gameObject.SetActive(true);
	}

	void _close() {
		// Hides the tween target at once without playing a tween; m_widgetState stays Closing
		// until a tween-end event reaches _onTweenEndOpenClose.
		m_widgetState = EWidgetState.Closing;
		m_twTarget.SetIsTargetActive(false);
	}

	void _openIdpMappingConfirm(EIdpMappingContext aContext, Action<bool> aCb) {
		m_cbMappingConfirm = aCb;

		m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_TEXT00);
		m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_TEXT01);
		// In this mode the OK label uses the account-link title text, while the success, failure
		// and permission modes label it Okay.
		m_txtOk.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_ACCOUNT_LINK_TITLE);
		LcUtility.SetIsGameObjectActive(m_btnCancel.gameObject, true);
		m_btnOkFacebook.gameObject.SetActive(false);
		m_btnOk.gameObject.SetActive(true);
		// Revert and Override belong only to the already-mapped mode, so they are hidden here.
		LcUtility.SetIsGameObjectActive(m_btnRevert.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnOverride.gameObject, false);

		m_state = EState.MappingConfirm;
		m_widgetState = EWidgetState.Opening;
		m_twTarget.SetIsTargetActive(true);
		// Fields and state are set before the tween starts, so the tween-end handler sees Opening.
		m_twgrpOpenClose.Play(true);
	}

	void _execMappingCallback(bool aIsOk) {
		LcUtility.ExecAction(m_cbMappingConfirm, aIsOk);
		m_cbMappingConfirm = null;
	}

	void _openIdpMappingSuccess(Action aCb) {
		m_cbMappingSuccess = aCb;

		m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Complete);
		m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_TEXT02);
		m_txtOk.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Okay);
		LcUtility.SetIsGameObjectActive(m_btnCancel.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnOk.gameObject, true);
		LcUtility.SetIsGameObjectActive(m_btnOkFacebook.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnRevert.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnOverride.gameObject, false);

		m_state = EState.MappingSuccess;
		m_widgetState = EWidgetState.Opening;
		m_twTarget.SetIsTargetActive(true);
		m_twgrpOpenClose.Play(true);
	}

	void _openIdpMappingFail(Action aCb) {
		m_cbMappingFail = aCb;

		m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Failed);
		m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NA_TEXT00);
		m_txtOk.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Okay);
		LcUtility.SetIsGameObjectActive(m_btnCancel.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnOk.gameObject, true);
		LcUtility.SetIsGameObjectActive(m_btnOkFacebook.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnRevert.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnOverride.gameObject, false);

		m_state = EState.MappingFailed;
		m_widgetState = EWidgetState.Opening;
		m_twTarget.SetIsTargetActive(true);
		m_twgrpOpenClose.Play(true);
	}

	void _openIdpMappingGooglePermission(Action aCb) {
		// Reuses m_cbMappingSuccess and, further down, the MappingSuccess state, so OK in this
		// mode behaves exactly like OK after a successful mapping.
		m_cbMappingSuccess = aCb;

		m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check);
		m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_AUTHORITY00);
		m_txtOk.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Okay);
		LcUtility.SetIsGameObjectActive(m_btnCancel.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnOk.gameObject, true);
		LcUtility.SetIsGameObjectActive(m_btnOkFacebook.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnRevert.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnOverride.gameObject, false);

		m_state = EState.MappingSuccess;
		m_widgetState = EWidgetState.Opening;
		m_twTarget.SetIsTargetActive(true);
		m_twgrpOpenClose.Play(true);
	}

	void _openIdpMappingAlready(Action<EHspMappingAlreadyAction> aCb) {
		m_cbMappingAlready = aCb;

		// m_txtOk keeps whatever the previous mode set, since the OK button is hidden here.
		m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_RESTORATION00);
		m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_RESTORATION01);
		// Cancel, Revert and Override lead to the EHspMappingAlreadyAction values CANCEL, REVERT
		// and OVERRIDE passed to m_cbMappingAlready.
		LcUtility.SetIsGameObjectActive(m_btnCancel.gameObject, true);
		LcUtility.SetIsGameObjectActive(m_btnOk.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnOkFacebook.gameObject, false);
		LcUtility.SetIsGameObjectActive(m_btnRevert.gameObject, true);
		LcUtility.SetIsGameObjectActive(m_btnOverride.gameObject, true);

		m_state = EState.MappingAlready;
		m_widgetState = EWidgetState.Opening;
		m_twTarget.SetIsTargetActive(true);
		m_twgrpOpenClose.Play(true);
	}

	void _execMappingAlreadyCallback(EHspMappingAlreadyAction aAction) {
		LcUtility.ExecAction(m_cbMappingAlready, aAction);
		m_cbMappingAlready = null;
	}

	//! Event.
	public void OnButtonCancel() {
		// Cancel acts only in the confirm and already-mapped modes; in the success or failure mode
		// it neither closes the dialog nor runs a callback.
		switch (m_state) {
		case EState.MappingConfirm:
			this._close();
			this._execMappingCallback(false);
			break;
		case EState.MappingAlready:
			this._close();
			this._execMappingAlreadyCallback(EHspMappingAlreadyAction.CANCEL);
			break;
		}
	}

	public void OnButtonOk() {
		// OK closes first and then runs the callback for the current mode; in MappingAlready,
		// where OK is hidden, nothing happens.
		switch (m_state) {
		case EState.MappingConfirm:
			this._close();
			this._execMappingCallback(true);
			break;
		case EState.MappingSuccess:
			this._close();
			LcUtility.ExecAction(m_cbMappingSuccess);
			m_cbMappingSuccess = null;
			break;
		case EState.MappingFailed:
			this._close();
			LcUtility.ExecAction(m_cbMappingFail);
			m_cbMappingFail = null;
			break;
		}
	}

	/// <summary>
	/// Unlike OK and Cancel, this runs the callback before the close and does not look at m_state.
	/// </summary>
	public void OnButtonRevert() {
		//他データに復帰
		this._execMappingAlreadyCallback(EHspMappingAlreadyAction.REVERT);
		this._close();
	}

	public void OnButtonOverride() {
		//ゲストに上書き
		this._execMappingAlreadyCallback(EHspMappingAlreadyAction.OVERRIDE);
		this._close();
	}

	void _onTweenEndOpenClose() {
		// Opening becomes Open, and Closing becomes Close with the target hidden; any other state
		// is left unchanged.
		if (m_widgetState == EWidgetState.Opening) {
			m_widgetState = EWidgetState.Open;
		} else if (m_widgetState == EWidgetState.Closing) {
			m_twTarget.SetIsTargetActive(false);
			m_widgetState = EWidgetState.Close;
		}
	}
}
