/*
 * Runs login and account-mapping flows as coroutines on a singleton, turning callback-based calls
 * into frame-by-frame polling. Login stores the caller's callback in m_cbLogin and starts
 * _crtnLogin. _crtnLogin signs in through AcHspManager, can check registration with a ReqAuth
 * socket request, and reports success, a first-time flag, an error code and the provider type. The
 * mapping flows start only for a guest login and wait for AcIdpMappingController. They report
 * through their own callback, except that a successful first-login mapping reruns _crtnLogin
 * instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using sfvm;
using dsproto;
using cpsProtocol;
using UniRx;

public class AcLoginManager : Singleton<AcLoginManager> {
	/// <summary>
	/// Set by Login and read by _crtnLogin, including runs started after a successful mapping, so
	/// the most recent Login caller receives those results too.
	/// </summary>
	Action<bool, bool, int, HSPCore.HSPOAuthProviderType> m_cbLogin;

	public static void setResumeCallback(HSPCore.HSPLoginCB aCallback)
	{
		AcHspManager.SetResumeCallback(aCallback);
	}

	public static void Login(Action<bool, bool, int, HSPCore.HSPOAuthProviderType> aCallback, bool useReqAuth) {
		Singleton<AcLoginManager>.Instance.m_cbLogin = aCallback;

		// On this path the login type is switched to guest before the coroutine starts, and
		// aIsFirstTime is passed as true.
		if (AcHspManager.IsFirstTime()) {
			//パッチ適応直後、ゲストログインへフォーチューン
			AcHspManager.ChangeHspLoginTypeGuest();
			Singleton<AcLoginManager>.Instance.StartCoroutine(Singleton<AcLoginManager>.Instance._crtnLogin(true,useReqAuth));
		} else {
			Singleton<AcLoginManager>.Instance.StartCoroutine(Singleton<AcLoginManager>.Instance._crtnLogin(false , useReqAuth));
		}
	}


	public static void MappingAccount(Action<EHspMappingResult , bool, int> aCallback) {
		// When the current login is not a guest one, nothing runs and aCallback is never called.
		if (AcHspManager.IsGuestLogin()) {
			Singleton<AcLoginManager>.Instance.StartCoroutine(Singleton<AcLoginManager>.Instance._mappingAccount(aCallback));
		}
	}

	IEnumerator _mappingAccount(Action<EHspMappingResult , bool, int> aCallback) {
		// Waits one frame before the request; the captured locals are then polled once per frame
		// until the mapping callback sets isEnd.
		yield return 0;
		bool isEnd = false;
		EHspMappingResult mappingResult = EHspMappingResult.NONE;
		int errorCode = 0;
		AcIdpMappingController.RequestMapping(EIdpMappingContext.FirstLogin, (EHspMappingResult aIdpMappingResult , int errCode) => {
			mappingResult = aIdpMappingResult;
			isEnd = true;
			errorCode = errCode;
		});
		
		while (!isEnd) {
			yield return 0;
		}
		
		switch (mappingResult) {
		case EHspMappingResult.SUCCESS:
			// On success aCallback is not called; the result arrives through m_cbLogin from a
			// login run with first-time true and no ReqAuth.
			StartCoroutine(_crtnLogin(true, false));
			break;
		case EHspMappingResult.CANCELED:
			LcUtility.ExecAction(aCallback, EHspMappingResult.CANCELED , false , 0);
			break;
		case EHspMappingResult.ERROR:
			LcUtility.ExecAction(aCallback, EHspMappingResult.ERROR , false , errorCode);
			break;
		default:
			LcUtility.ExecAction(aCallback, EHspMappingResult.NONE , false , errorCode);
			yield break;
		}
	}


	public static void MappingAccountAtSetting(Action<EHspMappingResult , bool, int> aCallback) {
		if (AcHspManager.IsGuestLogin()) {
			Singleton<AcLoginManager>.Instance.StartCoroutine(Singleton<AcLoginManager>.Instance._mappingAccountAtSetting(aCallback));
		}
	}
	
	IEnumerator _mappingAccountAtSetting(Action<EHspMappingResult , bool, int> aCallback) {
		yield return 0;
		bool isEnd = false;
		EHspMappingResult mappingResult = EHspMappingResult.NONE;
		int errorCode = 0;
		// Same request and wait as _mappingAccount, but success is reported to aCallback with the
		// second argument true instead of logging in again.
		AcIdpMappingController.RequestMapping(EIdpMappingContext.FirstLogin, (EHspMappingResult aIdpMappingResult , int errCode) => {
			mappingResult = aIdpMappingResult;
			isEnd = true;
			errorCode = errCode;
		});
		
		while (!isEnd) {
			yield return 0;
		}
		
		switch (mappingResult) {
		case EHspMappingResult.SUCCESS:
			LcUtility.ExecAction(aCallback, EHspMappingResult.SUCCESS , true , errorCode);
			break;
		case EHspMappingResult.CANCELED:
			LcUtility.ExecAction(aCallback, EHspMappingResult.CANCELED , false , errorCode);
			break;
		case EHspMappingResult.ERROR:
			LcUtility.ExecAction(aCallback, EHspMappingResult.ERROR , false , errorCode);
			break;
		default:
			LcUtility.ExecAction(aCallback, EHspMappingResult.NONE , false , errorCode);
			yield break;
		}
	}

	IEnumerator _logoutFacebookAtSetting(Action<EHspMappingResult , bool, int> aCallback) {
		yield return 0;
		bool isEnd = false;
		EHspMappingResult mappingResult = EHspMappingResult.NONE;
		AcIdpMappingController.RequestFacebookLogout(delegate(EHspMappingResult aIdpMappingResult) {
			mappingResult = aIdpMappingResult;
			isEnd = true;
		});
		
		while (!isEnd) {
			yield return 0;
		}
		
		switch (mappingResult) {
		case EHspMappingResult.SUCCESS:
			// This flow always passes 0 as the error code, since the logout callback supplies
			// none.
			LcUtility.ExecAction(aCallback, EHspMappingResult.SUCCESS , true , 0);
			break;
		case EHspMappingResult.CANCELED:
			LcUtility.ExecAction(aCallback, EHspMappingResult.CANCELED , false , 0);
			break;
		case EHspMappingResult.ERROR:
			LcUtility.ExecAction(aCallback, EHspMappingResult.ERROR , false , 0);
			break;
		default:
			LcUtility.ExecAction(aCallback, EHspMappingResult.NONE , false , 0);
			yield break;
		}
	}

	IEnumerator _crtnLogin(bool aIsFirstTime, bool useReqAuth) {
		yield return 0;
		bool isEnd = false;
		bool isSuccess = false;
		bool isFirstTime = aIsFirstTime;
		int errCode = 0;
		HSPCore.HSPOAuthProviderType loginType = HSPCore.HSPOAuthProviderType.GUEST;
		AcHspManager.Login(delegate(bool aIsSuccess ,int code, HSPCore.HSPOAuthProviderType type) {
			isSuccess = aIsSuccess;
			isEnd = true;
			errCode = code;
			loginType = type;

		});

		while (!isEnd) {
			yield return 0;
		}

		// A failed sign-in skips ReqAuth and reports false for both flags, together with the
		// sign-in's code and provider.
		if (!isSuccess) {
			LcUtility.ExecAction(m_cbLogin, false , false , errCode , loginType);
			yield break;
		}

		if (useReqAuth) {
			message.ReqAuth req = new message.ReqAuth();
			req.sno = AcHspManager.GetMemberNo().ToString();
			req.onetiemPass = AcHspManager.GetTicket();
			req.version.AddRange(AcVersion.getVersion());
			req.protoVer = 2;
			isSuccess = false;
			isEnd = false;
			Network.WebSocket.ObservableSocket.Request(req).Subscribe(res => {
				// The server reply replaces the first-time flag: for example, aIsFirstTime true
				// with isRegisterd true reports (true, false, errCode, loginType).
				if (res.isRegisterd) {
					isFirstTime = false;
				}else{
					isFirstTime = true;
				}
				isSuccess = true;
				isEnd = true;
			}, e => {
				isSuccess = false;
				isEnd = true;
			});

			while (!isEnd) {
				yield return 0;
			}

			// A socket error reports failure with errCode still holding the sign-in's code,
			// because the error handler does not set it.
			if (!isSuccess) {
				LcUtility.ExecAction(m_cbLogin, false , false , errCode , loginType);
				yield break;
			}
			// reqauthおーわり
		}
		LcUtility.ExecAction(m_cbLogin, true , isFirstTime , errCode , loginType);
	}

	public static void Logout() {
	}
}
