// Stand-in for the HSP platform SDK (sign-in, item delivery, payment): there is no platform
// service. Sign-in always reports not logged in, there is never a member number, item delivery
// finds nothing pending, and a purchase request answers that nothing was paid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The outcome of an SDK call: code 0 is success.</summary>
public class HSPResult
{
	public const int SUCCESS = 0;
	/// <summary>Sign-in: there is no platform account session.</summary>
	public const int ERROR_NOT_LOGGED_IN = -1;
	/// <summary>Payment: the purchase was not paid.</summary>
	public const int ERROR_NOT_PAID = -2;

	private readonly int m_code;
	private readonly string m_message;

	public HSPResult(int code, string message)
	{
		m_code = code;
		m_message = message;
	}

	public int GetCode()
	{
		return m_code;
	}

	public string GetMessage()
	{
		return m_message;
	}

	public bool IsSuccess()
	{
		return m_code == SUCCESS;
	}
}

/// <summary>The platform account session.</summary>
public class HSPCore
{
	public interface HSPLoginCB
	{
		void OnLogin(HSPResult result, bool isPlayable);
	}

	public interface HSPLogoutCB
	{
		void OnLogout(HSPResult result);
	}

	public delegate void ResultDelegate(HSPResult result);
	public delegate void DataDelegate<T>(HSPResult result, T data);

	/// <summary>The account kind a session is signed in with.</summary>
	public enum HSPOAuthProviderType
	{
		GUEST,
		GOOGLE,
	}

	private static HSPCore s_instance;
	private HSPLoginCB m_resumeCallback;

	protected HSPCore()
	{
	}

	public static HSPCore GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new HSPCore();
		}
		return s_instance;
	}

	/// <summary>Never: there is no platform to sign in to.</summary>
	public static bool IsLoggedIn
	{
		get { return false; }
	}

	/// <summary>0: no account is signed in.</summary>
	public long GetMemberNo()
	{
		return 0;
	}

	/// <summary>The session's one-time ticket: empty, there is no session.</summary>
	public string GetTicket()
	{
		return string.Empty;
	}

	/// <summary>The version check: there is no platform to ask for a newer client.</summary>
	public bool IsNeedClientUpdate()
	{
		return false;
	}

	/// <summary>Keeps the receiver of the re-login made when the app resumes a session (there is never a session to resume).</summary>
	public void SetResumeCallback(HSPLoginCB callback)
	{
		m_resumeCallback = callback;
	}

	/// <summary>Signs in with the account kind: the answer is always "not logged in".</summary>
	public void Login(HSPOAuthProviderType providerType, HSPLoginCB callback)
	{
		if (callback != null)
		{
			callback.OnLogin(new HSPResult(HSPResult.ERROR_NOT_LOGGED_IN, "Not logged in: no platform service."), false);
		}
	}

	/// <summary>Ends the session: there is none, so the answer is "not logged in".</summary>
	public void Logout(HSPLogoutCB callback)
	{
		if (callback != null)
		{
			callback.OnLogout(new HSPResult(HSPResult.ERROR_NOT_LOGGED_IN, "Not logged in: no platform service."));
		}
	}
}

/// <summary>Items bought earlier and still waiting to be handed to the game.</summary>
public class HSPItemDelivery
{
	public class HSPItemInfo
	{
		/// <summary>Nothing is bought or delivered here, so no item info carries an id.</summary>
		public string GetItemId()
		{
			return null;
		}
	}

	public interface HSPRequestItemDeliveryCB
	{
		void OnRequestItemDelivery(HSPResult result, long transactionId, List<HSPItemInfo> itemInfoList, string receipt);
	}

	/// <summary>Asks for the pending items: nothing was ever bought, so none are pending.</summary>
	public static void RequestItemDelivery(HSPRequestItemDeliveryCB callback)
	{
		if (callback != null)
		{
			callback.OnRequestItemDelivery(new HSPResult(HSPResult.SUCCESS, "No items pending."), 0, new List<HSPItemInfo>(), string.Empty);
		}
	}
}

/// <summary>Store payments and subscriptions.</summary>
public class HSPPayment
{
	private static Action<HSPResult, List<long>> s_subscriptionNotification;

	/// <summary>Asks the store to charge for the item: no payment is made, the answer is "not paid".</summary>
	public static void RequestPurchase(string itemId, Action<HSPResult, long> callback)
	{
		if (callback != null)
		{
			callback(new HSPResult(HSPResult.ERROR_NOT_PAID, "Not paid: no store service."), 0);
		}
	}

	/// <summary>Keeps the callback for subscription renewals (none ever arrive).</summary>
	public static void SetSubscriptionNotification(Action<HSPResult, List<long>> callback)
	{
		s_subscriptionNotification = callback;
	}

	/// <summary>Looks for subscriptions to restore: there are none.</summary>
	public static void RestoreSubscriptions(Action<HSPResult, List<string>> callback)
	{
		if (callback != null)
		{
			callback(new HSPResult(HSPResult.SUCCESS, "No subscriptions."), new List<string>());
		}
	}
}

namespace HSPNative
{
	/// <summary>The session class under its native-side namespace name.</summary>
	public class HSPCore : global::HSPCore
	{
		protected HSPCore()
		{
		}
	}
}
