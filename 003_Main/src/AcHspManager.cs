using System;
using UnityEngine;

/// <summary>
/// The game's front for the HSP platform sign-in. It keeps which account kind the player signs in
/// with (AcHspData), signs in through HSPCore and reports success, the result code and the account
/// kind. The ticket and member number are those of the platform session.
/// </summary>
public static class AcHspManager
{
	private static Action<int> s_maintenanceCallback;
	private static bool s_isMaintenance;

	/// <summary>
	/// Receives the platform's login answers for one Login call.
	/// </summary>
	private class LoginReceiver : HSPCore.HSPLoginCB
	{
		private readonly Action<bool, int, HSPCore.HSPOAuthProviderType> m_callback;
		private readonly HSPCore.HSPOAuthProviderType m_type;

		public LoginReceiver(Action<bool, int, HSPCore.HSPOAuthProviderType> aCallback, HSPCore.HSPOAuthProviderType aType)
		{
			m_callback = aCallback;
			m_type = aType;
		}

		public void OnLogin(HSPResult result, bool isPlayable)
		{
			// A session that signed in but may not play is in maintenance; it counts as a failed
			// login, and the maintenance receiver gets the code.
			s_isMaintenance = result.IsSuccess() && !isPlayable;
			if (s_isMaintenance && s_maintenanceCallback != null)
			{
				s_maintenanceCallback(result.GetCode());
			}
			bool isSuccess = result.IsSuccess() && isPlayable;
			if (m_callback != null)
			{
				m_callback(isSuccess, result.GetCode(), m_type);
			}
		}
	}

	/// <summary>
	/// Signs in with the account kind stored in AcHspData (guest unless an IdP was linked).
	/// </summary>
	public static void Login(Action<bool, int, HSPCore.HSPOAuthProviderType> aCallback)
	{
		HSPCore.HSPOAuthProviderType type = IsGuestLogin() ? HSPCore.HSPOAuthProviderType.GUEST : HSPCore.HSPOAuthProviderType.GOOGLE;
		HSPCore.GetInstance().Login(type, new LoginReceiver(aCallback, type));
	}

	/// <summary>
	/// The one-time ticket of the signed-in session that ReqAuth carries; empty when not signed in.
	/// </summary>
	public static string GetTicket()
	{
		return HSPCore.IsLoggedIn ? HSPCore.GetInstance().GetTicket() : string.Empty;
	}

	public static long GetMemberNo()
	{
		return HSPCore.GetInstance().GetMemberNo();
	}

	/// <summary>
	/// True before any account kind was ever stored (first start after install or patch).
	/// </summary>
	public static bool IsFirstTime()
	{
		return !AcHspData.IsExistsHspLoginType();
	}

	public static bool IsGuestLogin()
	{
		return AcHspData.IsGuestLogin();
	}

	public static void ChangeHspLoginTypeGuest()
	{
		AcHspData.SaveLoginType(EHspLoginType.Guest);
	}

	public static void ChangeHspLoginTypeIdp()
	{
		AcHspData.SaveLoginType(EHspLoginType.Google);
	}

	/// <summary>
	/// Links the signed-in guest account to an IdP account. Without a signed-in session there is
	/// nothing to link, so the answer is ERROR with the platform's code.
	/// </summary>
	public static void RequestMappingToAccount(bool aIsOverride, Action<EHspMappingResult, int> aCallback)
	{
		if (!HSPCore.IsLoggedIn)
		{
			if (aCallback != null)
			{
				aCallback(EHspMappingResult.ERROR, HSPResult.ERROR_NOT_LOGGED_IN);
			}
			return;
		}
		// A signed-in session links through the platform's IdP login and becomes an IdP login.
		HSPCore.GetInstance().Login(HSPCore.HSPOAuthProviderType.GOOGLE, new LoginReceiver((aIsSuccess, aCode, aType) =>
		{
			if (aIsSuccess)
			{
				ChangeHspLoginTypeIdp();
			}
			if (aCallback != null)
			{
				aCallback(aIsSuccess ? EHspMappingResult.SUCCESS : EHspMappingResult.ERROR, aCode);
			}
		}, HSPCore.HSPOAuthProviderType.GOOGLE));
	}

	/// <summary>
	/// The receiver of the login the platform repeats when the app comes back to the front with a
	/// session (the platform hands it the answer).
	/// </summary>
	public static void SetResumeCallback(HSPCore.HSPLoginCB aCallback)
	{
		HSPCore.GetInstance().SetResumeCallback(aCallback);
	}

	/// <summary>
	/// Called with the result code when the platform announces maintenance during a session.
	/// </summary>
	public static void SetMaintanceCallback(Action<int> aCallback)
	{
		s_maintenanceCallback = aCallback;
	}

	/// <summary>
	/// True while the platform reports maintenance (its sign-in answer said so).
	/// </summary>
	public static bool isHspMaintance()
	{
		return s_isMaintenance;
	}

	/// <summary>
	/// True when the platform's version check asks for a newer client.
	/// </summary>
	public static bool isNeedClinetUpdate()
	{
		return HSPCore.GetInstance().IsNeedClientUpdate();
	}
}
