using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Main
{
	/// <summary>Small helpers of the home screens: text input, banner urls and sizes, version, inquiry.</summary>
	public static class MainUtility
	{
		/// <summary>The placeholder in web urls replaced by the web view server (AcGameStatus.WebViewUrl).</summary>
		public const string WEBVIEW_URL_TAG = "{WEBVIEW_URL}";

		/// <summary>
		/// After editing a text field: cuts the text to aLimit characters (0: no limit), puts it
		/// back in the field, shows its length in aTxtLength (when given) and returns it.
		/// </summary>
		public static string InputAfterProc(string aInput, InputField aInputField, Text aTxtLength, int aLimit)
		{
			string output = (aInput != null) ? aInput : string.Empty;
			if (aLimit > 0 && output.Length > aLimit)
			{
				output = output.Substring(0, aLimit);
			}
			if (aInputField != null)
			{
				aInputField.text = output;
			}
			if (aTxtLength != null)
			{
				aTxtLength.text = output.Length.ToString();
			}
			return output;
		}

		/// <summary>
		/// The size of a aTexWidth x aTexHeight picture scaled to fit in aWidth x aHeight with its
		/// aspect ratio kept.
		/// </summary>
		public static Vector2 GetPreserveAspect(float aWidth, float aHeight, float aTexWidth, float aTexHeight)
		{
			if (aTexWidth <= 0f || aTexHeight <= 0f)
			{
				return new Vector2(aWidth, aHeight);
			}
			float scale = Mathf.Min(aWidth / aTexWidth, aHeight / aTexHeight);
			return new Vector2(aTexWidth * scale, aTexHeight * scale);
		}

		/// <summary>The url of an information banner: the text aTextId of the group, with the web view server put in. Empty for 0.</summary>
		public static string GetInfomationBannerUrl(TEXT_GROUP_INDEX aGroup, int aTextId)
		{
			if (aTextId == 0)
			{
				return string.Empty;
			}
			return ReplaceWebViewURL(aGroup, aTextId);
		}

		/// <summary>The same with the text id written as a number.</summary>
		public static string GetInfomationBannerUrl(TEXT_GROUP_INDEX aGroup, string aTextId)
		{
			int id;
			return int.TryParse(aTextId, out id) ? GetInfomationBannerUrl(aGroup, id) : string.Empty;
		}

		/// <summary>The text aTextId of the group as a url, with the web view server put in.</summary>
		public static string ReplaceWebViewURL(TEXT_GROUP_INDEX aGroup, int aTextId)
		{
			return ReplaceWebViewURL(AcMasterDataText.GetText(aGroup, aTextId));
		}

		/// <summary>aUrl with the web view server put in place of its placeholder.</summary>
		public static string ReplaceWebViewURL(string aUrl)
		{
			if (string.IsNullOrEmpty(aUrl))
			{
				return string.Empty;
			}
			return aUrl.Replace(WEBVIEW_URL_TAG, Singleton<AcGameStatus>.Instance.WebViewUrl);
		}

		/// <summary>The app version as a number: "1.2.3" gives 10203 (two digits per part after the first).</summary>
		public static int BundleVersionToNumber()
		{
			int number = 0;
			string[] parts = Application.version.Split('.');
			for (int i = 0; i < parts.Length; i++)
			{
				int part;
				int.TryParse(parts[i], out part);
				number = number * 100 + part;
			}
			return number;
		}

		/// <summary>
		/// The regulations of aRegulation that the client finds broken before entry. The client
		/// judges none of the rule types itself: the server checks the deck at entry and answers
		/// with its own list (ResEntryCompeBattle.ngList), so this returns an empty list.
		/// </summary>
		public static List<common.BattleRegulation.RegulationType> CheckRegulation(List<common.BattleRegulation> aRegulation)
		{
			return new List<common.BattleRegulation.RegulationType>();
		}

		/// <summary>Opens the inquiry page in the in-app browser.</summary>
		public static void OpenInquiry()
		{
			Singleton<MainControl>.Instance.SimpleHtmlWindow.Open(Main.Windows.SimpleHtmlWindow.CUSTOMER_VIEW);
		}
	}
}

namespace Main.Common
{
	/// <summary>MainUtility as named from Main.Common (Main.Common.MainUtility).</summary>
	public static class MainUtility
	{
		public static string ReplaceWebViewURL(string aUrl)
		{
			return Main.MainUtility.ReplaceWebViewURL(aUrl);
		}
	}
}
