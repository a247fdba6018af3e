/*
 * Web view window that shows pages picked by index from the serialized urlInfo array, each with
 * its own header icon and title. Open(int) and OpenGachaView fill placeholders in the stored URL
 * and then pass it to the base string Open. The URL-taking helpers overwrite a fixed entry before
 * opening it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Main.Common;
using Main.Common.ShopMenu;

namespace Main.Windows
{
	public class SimpleHtmlWindow : HtmlWindow
	{
		/// <summary>
		/// These indices must match the order of entries in urlInfo.
		/// </summary>
		public static int CUSTOMER_VIEW = 8;
		public static int CARD_GACHA_INDEX = 11;
		public static int HERO_GACHA_INDEX = 12;
		public static int PURCHASE_INDEX = 13;
		public static int CARD_LIST_INDEX = 14;
		public static int SIMPLE_BANNER_INDEX = 15;


		[SerializeField]
		private Image imgIcon;
		[SerializeField]
		private Text txtTitle;
		[SerializeField]
		private UrlInfo[] urlInfo;
		/// <summary>
		/// titleIndex holds an enum member name of TEXT_ID_COMMON; an empty string means the
		/// default title.
		/// </summary>
		[Serializable]
		class UrlInfo
		{
			public Sprite headerIcon;
			public string url = string.Empty;
			public string titleIndex = string.Empty;
		}

		Type enumType = typeof(TEXT_ID_COMMON);

		protected override void Start()
		{
			base.Start();

			gameObject.SetActive(false);
		}

		public void Open( int idx )
		{
			txtTitle.text = getTitleText( idx );
			imgIcon.sprite = urlInfo[idx].headerIcon;

			string url = urlInfo[ idx ].url;

			// If no hero record is found, the placeholder stays in the URL.
			if(url.Contains("{HERO_NAME}"))
			{
				int heroId = Singleton<MainControl>.Instance.Args().ConfirmHeroId;
				AcMasterDataHeroRecord record = AcMasterDataHero.GetById(heroId);
				if (record != null)
				{
					url = url.Replace("{HERO_NAME}", record.NameShortcut);
				}
			}
			
			if (url.Contains("{WEBVIEW_URL}")) 
			{
				url = url.Replace("{WEBVIEW_URL}", Singleton<AcGameStatus>.Instance.WebViewUrl);
			}

			// This calls the base overload that takes the built URL string.
			Open(url);
		}

		public void OpenCardGachaView( int gachaId, int pattern )
		{
			OpenGachaView( CARD_GACHA_INDEX, gachaId, pattern );
		}

		public void OpenHeroGachaView( int gachaId, int pattern )
		{
			OpenGachaView( HERO_GACHA_INDEX, gachaId, pattern );
		}

		private void OpenGachaView( int index, int gachaID, int pattern )
		{
			imgIcon.sprite = urlInfo[ index ].headerIcon;
			txtTitle.text = getTitleText( index );

			string url = urlInfo[ index ].url;

			if( url.Contains( "{GACHA_ID}" ) )
			{
				url = url.Replace( "{GACHA_ID}", gachaID.ToString() );
			}

			if( url.Contains( "{PATTERN}" ) )
			{
				url = url.Replace( "{PATTERN}", pattern.ToString() );
			}

			if (url.Contains("{WEBVIEW_URL}")) 
			{
				url = url.Replace("{WEBVIEW_URL}", Singleton<AcGameStatus>.Instance.WebViewUrl);
			}

			Open( url );
		}

		public void OpenHeroPurchaseView( string url )
		{
			// The entry is overwritten, so a later Open(PURCHASE_INDEX) reuses the last URL given.
			urlInfo[ PURCHASE_INDEX ].url = url;
			Open( PURCHASE_INDEX );
		}

		public void OpenBannerView( string url )
		{
			urlInfo[ SIMPLE_BANNER_INDEX ].url = url;
			Open( SIMPLE_BANNER_INDEX );
		}

		public void OpenCustomerView( string url )
		{
			urlInfo[ CUSTOMER_VIEW ].url = url;
			Open( CUSTOMER_VIEW );
		}

		string getTitleText( int idx )
		{
			// Enum.Parse throws for a name that is not in TEXT_ID_COMMON.
			if( urlInfo[ idx ].titleIndex != string.Empty )
			{
				int key = (int)Enum.Parse( enumType, urlInfo[ idx ].titleIndex );

				// One title key is read from SystemTextMaster instead of the common text group.
				if(key == -124440685)
				{
					return SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_USE_RULE);
				}
				return AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, key );
			}
			else
			{
				return AcTextSetter.GetText( TEXT_GROUP_INDEX.COMMON, -69724329 );
			}
		}
	}
}
