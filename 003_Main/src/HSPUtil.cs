/*
 * Static facade over device, phone, address book, permission, reauthentication and
 * terms-of-service features of the native HSP SDK. Most methods turn the request into an integer
 * message code from HspUtilImpl and hand it to HspNativeBridge. UtilGet returns a value directly,
 * while UtilCall takes the caller's callback plus any arguments. The nested interfaces and enums
 * define the callback shapes and the integer codes that requests carry. SetTermsOfService flattens
 * its entries into parallel lists before its call.
 */
using System;
using System.Collections.Generic;
using NE.Hsp;

public class HSPUtil
{
	/// <summary>
	/// Callback type that AlertViewWithAgeRequirement passes to native code under the
	/// age-requirement message.
	/// </summary>
	public interface HSPAlertViewWithAgeRequirementCB
	{
		void OnCheckResult (HSPAgeRequirement ageRequirement);
	}

	/// <summary>
	/// Values are explicit, so reordering members does not change the number each outcome carries.
	/// </summary>
	public enum HSPAgeRequirement
	{
		HSP_KID_NOT_PERMITTED_BY_PARENTS = 0,
		HSP_KID_PERMITTED_BY_PARENTS = 1,
		HSP_ADULT = 2,
		HSP_ALREADY_AUTHENTICATED_AS_ADULT = 3
	}

	/// <summary>
	/// Callback type passed by JogaWebView.
	/// </summary>
	public interface HSPJogaWebViewCB
	{
		void onResult (HSPJogaResult resultStatus);
	}

	public enum HSPJogaResult
	{
		HSP_JOGA_AGREE = 0,
		HSP_JOGA_CANCELED = 1,
		HSP_JOGA_ALREADY_AGREED = 2,
	}

    /// <summary>
    /// Callback type of the obsolete AlertViewWithToastTerms; isAgree carries the user's choice.
    /// </summary>
    public interface HSPAlertViewWithToastTermsCB
    {
        void onCheckResult (bool isAgree);
    }

	/// <summary>
	/// Reauthentication kinds for the enum overload of GetToastUserAuthValidUrl; explicit values
	/// keep each member's number fixed.
	/// </summary>
	public enum HSPToastAuthType
	{
		HSP_TOAST_REAUTH_TYPE = 0,
		HSP_TOAST_REAUTH_PAYMENT_TYPE = 1,
		HSP_TOAST_GOSTOP_REAUTH_TYPE = 2
	}
	
	/// <summary>
	/// ShowTermsView sends the member's integer value; members after an explicit value count on
	/// from it, so TERMS_PUSH is 1, PUSH_ONLY is 4, TERMS_HANGAME_PUSH is 6 and TERMS_HANGAME is 8.
	/// </summary>
	public enum HSPTermsViewStyle 
	{
		TERMS_THIRDPARTY_PUSH = 0, /** do not show Hangame TERMS */
		TERMS_PUSH,
		TERMS_THIRDPARTY,
		TERMS_ONLY,
		PUSH_ONLY,
		TERMS_HANGAME_THIRDPARTY_PUSH = 5, /** show Hangame TERMS */
		TERMS_HANGAME_PUSH,
		TERMS_HANGAME_THIRDPARTY,
		TERMS_HANGAME /** show Hangame TERMS only */
	}

	/// <summary>
	/// Callback type for GetAddressBookInfos, receiving the requested range of entries together
	/// with the result.
	/// </summary>
	public interface HSPAddressBookInfosCB
	{
		void onReceive(List<HSPAddressBookPersonalInfo> addressBookPersonalInfos, HSPResult result);
	}

	/// <summary>
	/// Version of this Unity layer, read from HSPUnityPlugin; HSPNativeSdkVersion below asks the
	/// native SDK instead.
	/// </summary>
	public static string HSPUnitySdkVersion
	{
		get { return HSPUnityPlugin.Version; }
	}

	public static string HSPNativeSdkVersion
	{
		get { return HspNativeBridge.UtilGet<string>((int)HspUtilImpl.UtilSyncMessage.GET_VERSION); }
	}

	/// <summary>
	/// Language and country codes come from HSPUtilImpl rather than straight from the bridge.
	/// </summary>
	public static string GetSystemLanguageCode()
	{
		return HSPUtilImpl.GetSystemLanguageCode();
	}

	public static string GetCountryCode()
	{
		return HSPUtilImpl.GetCountryCode();
	}

	public static string GetCarrierName()
	{
		return HspNativeBridge.UtilGet<string>((int)HspUtilImpl.UtilSyncMessage.GET_CARRIER_NAME);
	}

	public static string GetCarrierCode()
	{
		return HspNativeBridge.UtilGet<string>((int)HspUtilImpl.UtilSyncMessage.GET_CARRIER_CODE);
	}

	public static void SetCountryCode(string countryCode)
	{
	}

	public static void AlertViewWithAgeRequirement(HSPAlertViewWithAgeRequirementCB callback)
	{
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.LOGIN_AGE_REQUIREMENT, callback);
	}

	[Obsolete("AlertViewWithToastTerms() is deprecated. use ShowTermsView().")]
	public static void AlertViewWithToastTerms(HSPAlertViewWithToastTermsCB callback)
	{
        HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.SHOW_TERMS_ONLY, callback);
	}

	public static void GetAddressBookInfos(int startIndex, int count, HSPAddressBookInfosCB callback)
	{
		// startIndex and count select which slice of the address book to fetch;
		// GetAddressBookInfosCount reports the total to page against.
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.ADDRESS_BOOK_INFOS, callback, startIndex, count);
	}


    public static void GetMyPhoneNumber(HSPCore.DataDelegate<string> callback)
	{
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.GET_MY_PHONE_NUMBER, callback);
	}

	public static void RegisterMyPhoneNumber(HSPCore.ResultDelegate callback)
	{
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.REGISTER_MY_PHONE_NUMBER, callback);
	}
	
	public static void ShowDevicePossessionWebView(HSPCore.ResultDelegate callback)
	{
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.SHOW_DEVICE_POSSESSION_WEBVIEW, callback);
	}

	public static void SendSMSToPhoneNumber(string phoneNumber, string inviteMessage)
	{
		// No callback is passed, so the caller gets no report of success or failure.
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.SEND_SMS, null, phoneNumber, inviteMessage);
	}

	public static void GetAddressBookInfosCount(HSPCore.DataDelegate<int> callback)
	{
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.ADDRESS_BOOK_INFOS_COUNT, callback);
	}

    public static void GetRegisteredPhoneNumberByMemberNo(long memberNo, HSPCore.DataDelegate<string> callback)
    {
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.REGISTERED_PHONE_NUMBER_BY_MEMBERNO, callback, memberNo);
    }

	public static void JogaWebView(HSPJogaWebViewCB callback)
	{
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.JOGA, callback);
	}

    public static void CheckHangameUserAuthValid(Action<HSPResult, string, bool> callback)
    {
        HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.CHECK_HANGAME_USERAUTH_VALID, callback);
    }

    public static string GetHangameUserAuthValidUrl()
    {
        return HspNativeBridge.UtilGet<string>((int)HspUtilImpl.UtilSyncMessage.GET_HANGAME_REREG_URL);
    }
    
    public static void CheckToastUserAuthValid(Action<HSPResult, string, bool> callback)
    {
        HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.CHECK_TOAST_USERAUTH_VALID, callback);
    }

    public static string GetToastUserAuthValidUrl(HSPToastAuthType reauthType)
    {
        // The enum's integer is sent as a decimal string, e.g. HSP_TOAST_GOSTOP_REAUTH_TYPE
        // becomes "2".
        return HspNativeBridge.UtilGet<string>((int)HspUtilImpl.UtilSyncMessage.GET_TOAST_REAUTH_URL, string.Empty + ((int)reauthType));
    }

    public static string GetToastUserAuthValidUrl(string reauthType)
    {
        // This overload sends the caller's string unchanged, under a separate message code from
        // the enum overload.
        return HspNativeBridge.UtilGet<string>((int)HspUtilImpl.UtilSyncMessage.GET_TOAST_REAUTH_URLV2, reauthType);
    }

    public static bool IsLaunchedFromPush()
    {
        return HspNativeBridge.UtilGet<bool>((int)HspUtilImpl.UtilSyncMessage.IS_LAUNCHED_FROM_PUSH);
    }

    [Obsolete("GetUniqueDeviceID() is deprecated.")]
    public static string GetUniqueDeviceID()
    {
        return HspNativeBridge.UtilGet<string>((int)HspUtilImpl.UtilSyncMessage.GET_UNIQUE_DEVICEID);
    }

	public static bool CheckPermissions(List<string> permissions)
	{
		return HspNativeBridge.UtilGet<bool> ((int)HspUtilImpl.UtilSyncMessage.CHECK_PERMISSIONS, permissions);
	}

	public static void RequestPermissions(List<string> permissions, HSPCore.ResultDelegate callback)
	{
		HspNativeBridge.UtilCall ((int)HspUtilImpl.UtilSyncMessage.REQUEST_PERMISSIONS, callback, permissions);
	}

	public static bool ShouldShowRequestPermissionRationale(string permissions)
	{
		return HspNativeBridge.UtilGet<bool> ((int)HspUtilImpl.UtilSyncMessage.SHOULD_SHOW_REQUEST_PERMISSION_RATIONALE, permissions);
	}
    
    public static Dictionary<string, object> GetBundleLaunchedFromPush()
    {
        // Unlike most members, this goes through HSPUtilImpl's singleton instance rather than the
        // bridge.
        return HSPUtilImpl.Instance.GetBundleLaunchedFromPush();
    }

    public static void ShowApplicationSettings(HSPCore.ResultDelegate callback)
    {
        HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.SHOW_APP_SETTINGS, callback);
    }
    
    /// <summary>
    /// The bool overload and the style overload use different message codes.
    /// </summary>
    public static void ShowTermsView(bool showAdPush, Action<bool> callback)
    {
        HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.SHOW_TERMS_VIEW, callback, showAdPush);
    }
	
	public static void ShowTermsView(HSPTermsViewStyle termsViewStyle, Action<bool> callback)
	{
		// The style travels as its integer value, e.g. TERMS_HANGAME is sent as 8.
		HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.SHOW_TERMSVIEW_V2, callback, (int)termsViewStyle);
	}

    public static void ShowAdPushAgreementView(System.Action<bool> callback)
    {
        HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.SHOW_ADPUSH_AGREEMENTVIEW, callback);
    }

    public static bool IsOpenedTermsWebview()
    {   
        return HspNativeBridge.UtilGet<bool> ((int)HspUtilImpl.UtilSyncMessage.IS_OPENED_TERMS_WEBVIEW);
    }

    public static void SetTermsOfService(List<HSPTermsOfService> termValues, Action<HSPResult, List<HSPTermsOfService>> callback) 
    {
        // The entries are flattened into four parallel lists, so index i of each list describes
        // the same entry.
        List<string> categoryList = new List<string>();
        List<string> answerList = new List<string>();
        List<string> firstDateList = new List<string>();
        List<string> modDateList = new List<string>();

        // A null termValues throws here before anything is sent; an empty list sends four empty
        // lists.
        foreach (HSPTermsOfService termValue in termValues)
        {
            categoryList.Add(termValue.category);
            // The answer flag is encoded as "Y" or "N"; e.g. an entry with category
            // "agreedApplicationTerms" and answer true adds that category and "Y" at the same
            // index.
            if (termValue.answer)
            {
                answerList.Add("Y");
            }
            else
            {
                answerList.Add("N");
            }
            firstDateList.Add(termValue.firstDate);
            modDateList.Add(termValue.modDate);
        }
        
        // The callback's signature takes an HSPResult and a list of HSPTermsOfService entries.
        HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.SET_TERMSOFSERVICE, callback, categoryList, answerList, firstDateList, modDateList);
    }

    public static void GetTermsOfService(Action<HSPResult, List<HSPTermsOfService>> callback) 
    {
        // The callback has the same signature as the one SetTermsOfService takes.
        HspNativeBridge.UtilCall((int)HspUtilImpl.UtilCoreMessage.GET_TERMSOFSERVICE, callback);
    }
}
