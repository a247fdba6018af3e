// Stand-in for the HSP platform SDK: its Unity-side settings, the native bridge and helpers. There
// is no native side: core calls go nowhere, util calls are never answered, and util queries give
// no value.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace NE.Hsp
{
	public enum LogLevelType
	{
		INFO,
	}

	public enum HSPIOSMarkets
	{
	}

	public enum MessageCoreSync
	{
		APP_PAUSE,
	}

	public static class HSPLog
	{
		public static void Error(string message, string tag, Exception exception)
		{
			Debug.LogError("HSP: " + message + (exception != null ? " " + exception.Message : ""));
		}
	}

	/// <summary>The settings the game hands to the SDK at start.</summary>
	public static class HSPUnityPlugin
	{
		public static string ObjectName { get; set; }
		public static int GameNo { get; set; }
		public static string GameId { get; set; }
		public static string GameVersion { get; set; }
		/// <summary>The game's launching-zone value.</summary>
		public static Enum ServiceZone { get; set; }
		public static LogLevelType LogLevel { get; set; }
		/// <summary>The game's Android market value.</summary>
		public static Enum AndroidMarket { get; set; }
		public static HSPIOSMarkets IOSMarket { get; set; }
		public static bool UseUiForVersionCheck { get; set; }
		public static bool UseUiForWelcomeMessage { get; set; }
		public static bool UseUiForMaintenance { get; set; }

		/// <summary>The version of this stand-in.</summary>
		public static string Version
		{
			get { return "stand-in"; }
		}
	}

	/// <summary>Where native answers would arrive (none do).</summary>
	public class HSPCallbackManager : MonoBehaviour
	{
	}

	public class HspCoreImpl
	{
		private static readonly HspCoreImpl s_instance = new HspCoreImpl();

		public static HspCoreImpl Instance
		{
			get { return s_instance; }
		}

		public bool IsLoggedIn
		{
			get { return HSPCore.IsLoggedIn; }
		}
	}

	public static class HspNativeBridge
	{
		/// <summary>A message to the native core: there is none to receive it.</summary>
		public static void CoreCall(int message, params object[] args)
		{
		}

		/// <summary>A util request answered later through the callback: there is no native side, so no answer comes.</summary>
		public static void UtilCall(int message, object callback, params object[] args)
		{
		}

		/// <summary>A util query answered at once: there is no native value, so the default is given.</summary>
		public static T UtilGet<T>(int message, params object[] args)
		{
			return default(T);
		}
	}

	public class HspUtilImpl
	{
		public enum UtilCoreMessage
		{
			LOGIN_AGE_REQUIREMENT,
			SHOW_TERMS_ONLY,
			ADDRESS_BOOK_INFOS,
			ADDRESS_BOOK_INFOS_COUNT,
			GET_MY_PHONE_NUMBER,
			REGISTER_MY_PHONE_NUMBER,
			REGISTERED_PHONE_NUMBER_BY_MEMBERNO,
			SHOW_DEVICE_POSSESSION_WEBVIEW,
			SEND_SMS,
			JOGA,
			CHECK_HANGAME_USERAUTH_VALID,
			CHECK_TOAST_USERAUTH_VALID,
			SHOW_APP_SETTINGS,
			SHOW_TERMS_VIEW,
			SHOW_TERMSVIEW_V2,
			SHOW_ADPUSH_AGREEMENTVIEW,
			SET_TERMSOFSERVICE,
			GET_TERMSOFSERVICE,
		}

		public enum UtilSyncMessage
		{
			GET_VERSION,
			GET_CARRIER_NAME,
			GET_CARRIER_CODE,
			GET_HANGAME_REREG_URL,
			GET_TOAST_REAUTH_URL,
			GET_TOAST_REAUTH_URLV2,
			IS_LAUNCHED_FROM_PUSH,
			GET_UNIQUE_DEVICEID,
			CHECK_PERMISSIONS,
			REQUEST_PERMISSIONS,
			SHOULD_SHOW_REQUEST_PERMISSION_RATIONALE,
			IS_OPENED_TERMS_WEBVIEW,
		}
	}

	public class HSPUtilImpl
	{
		private static readonly HSPUtilImpl s_instance = new HSPUtilImpl();

		public static HSPUtilImpl Instance
		{
			get { return s_instance; }
		}

		/// <summary>The language of this machine's culture (e.g. "ja").</summary>
		public static string GetSystemLanguageCode()
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		/// <summary>The region of this machine's culture (e.g. "JP"); empty when it has none.</summary>
		public static string GetCountryCode()
		{
			try
			{
				return RegionInfo.CurrentRegion.TwoLetterISORegionName;
			}
			catch (ArgumentException)
			{
				return string.Empty;
			}
		}

		/// <summary>The push message the app was launched from: none.</summary>
		public Dictionary<string, object> GetBundleLaunchedFromPush()
		{
			return new Dictionary<string, object>();
		}
	}

	public class HSPTermsOfService
	{
		public string category;
		public bool answer;
		public string firstDate;
		public string modDate;
	}

	public class HSPAddressBookPersonalInfo
	{
	}
}

namespace NE.Hsp.Connector { internal static class NamespaceMarker { } }
namespace NE.Core { internal static class NamespaceMarker { } }
namespace NE.IO { internal static class NamespaceMarker { } }
namespace NE.Net { internal static class NamespaceMarker { } }
namespace NE.Text { internal static class NamespaceMarker { } }
