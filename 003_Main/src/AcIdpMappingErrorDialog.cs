/*
 * Shows a one-button failure dialog for account mapping, held as a singleton. OpenIdpMappingFail
 * fills the title, detail and OK texts from SystemTextMaster, stores a callback and plays the open
 * tween. Either button runs that callback once and starts the close tween. The tween-end handler
 * registered in Awake then moves m_widgetState from Opening to Open, or from Closing to Close, and
 * hides the tween target only on close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AcIdpMappingErrorDialog: Singleton<AcIdpMappingErrorDialog> {
	[SerializeField]
	Button m_btnOk;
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

	Action m_cbMappingFail;

	Action<EHspMappingAlreadyAction> m_cbMappingAlready;

	EWidgetState m_widgetState;

	private enum EState{
		None = 0,
		MappingConfirm,
		MappingSuccess,
		MappingFailed,
		MappingAlready
	}


	/// @return activated
	public static bool OpenIdpMappingFail(Action aCb) {
		if (!Singleton<AcIdpMappingErrorDialog>.IsValid) {
			return (false);
		}
		Singleton<AcIdpMappingErrorDialog>.Instance._openIdpMappingFail(aCb);
		return (true);
	}

	public static bool IsClose() {
		if(!Singleton<AcIdpMappingErrorDialog>.IsValid) {
			return (false);
		}
		// True only after a close tween has finished; while the state is Opening, Open or Closing
		// it is false.
		return (Singleton<AcIdpMappingErrorDialog>.Instance.m_widgetState == EWidgetState.Close);
	}

	public static void Close() {
		// Unlike the Open and IsClose methods, this does not check IsValid before reaching
		// Instance.
		Singleton<AcIdpMappingErrorDialog>.Instance._close();
	}
	
	//! Base.
	protected override void Awake() {
		base.Awake();
		
		m_twgrpOpenClose.Initialize();
		m_twTarget.Initialize(true);
		
		AcGameUtility.RegistTweenListEndCallback(m_twgrpOpenClose.TweenList, this._onTweenEndOpenClose);
	}


	void _close() {
		m_widgetState = EWidgetState.Closing;
		m_twgrpOpenClose.Play(false);
	}

	void _openIdpMappingFail(Action aCb) {
		m_cbMappingFail = aCb;
		m_txtTitle.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Failed);
		m_txtDetail.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NA_TEXT00);
		m_txtOk.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Okay);
		LcUtility.SetIsGameObjectActive(m_btnOk.gameObject, true);
		
		m_widgetState = EWidgetState.Opening;
		m_twTarget.SetIsTargetActive(true);
		m_twgrpOpenClose.Play(true);
	}
	
	void _execMappingCallback() {
		LcUtility.ExecAction(m_cbMappingFail);
		m_cbMappingFail = null;
	}

	//! Event.
	public void OnButtonCancel() {
		this._execMappingCallback();
		this._close();
	}


	public void OnButtonOk() {
		this._close();
		this._execMappingCallback();
	}

	void _onTweenEndOpenClose() {
		if (m_widgetState == EWidgetState.Opening) {
			m_widgetState = EWidgetState.Open;
		} else if (m_widgetState == EWidgetState.Closing) {
			m_twTarget.SetIsTargetActive(false);
			m_widgetState = EWidgetState.Close;
		}
	}
}
