/*
 * Shows the first visible banner for MASTER_INFOMATION_ID.AREA_JP, loads its image from the web,
 * and opens its URL on click. Setup chooses the banner and hides the root when there is none. The
 * click handler in Start acts on the same m_Banner field.
 */
using Main.CacheData;
using Main.Common;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle
{
	class BannerView : MainContentView
	{
		#region SerializeField
		[SerializeField]
		private GameObject m_Root;
		[SerializeField]
		private Image m_Image;
		[SerializeField]
		private Button m_Button;
		[SerializeField]
		private RawImage m_ImageWeb;
		[SerializeField]
		private Button m_ButtonWeb;
		[SerializeField]
		private LayoutElement m_LayoutBannerWeb;
		#endregion
		
		private AcMasterDataFixBannerRecord m_Banner;

		protected override void Start()
		{
			base.Start();

			// ローカルは非表示
			m_Image.gameObject.SetActive(false);
			// ボタン
			m_ButtonWeb.OnClickAsObservable().Subscribe(_ =>
			{
				if(m_Banner != null)
				{
					// Only these two link types do anything. Setup enables the button only for
					// them, and only when the URL is not empty.
					switch (m_Banner.LinkType)
					{
						case MASTER_INFOMATION_ID.AREA_JP:
							Application.OpenURL(m_Banner.URL);
							break;
						case MASTER_INFOMATION_ID.LINK_WEBVIEW:
							MainControl.Instance.SimpleHtmlWindow.OpenBannerView(m_Banner.URL);
							break;
					}
				}
			});
			
		}

		public void Setup()
		{
			var records = Singleton<AcMasterDataFixBanner>.Instance.GetVisibleRecords(MASTER_INFOMATION_ID.AREA_JP);
			// The ?. turns a null record list into no banner, which hides the root below.
			m_Banner = records?.FirstOrDefault();

			//バナーが存在するかチェック
			if (m_Banner != null)
			{
				m_Root.SetActive(true);
				// WEB
				var webImagePath = m_Banner.WebImagePath;

				if (string.IsNullOrEmpty(webImagePath) == false)
				{
					Singleton<WebTextureCache>.Instance.LoadTextureAsObservable(webImagePath, false).Subscribe(tex =>
					{
						// A null texture hides the web image, while a load error is ignored and
						// leaves the image as it was.
						if(tex == null){
							m_ImageWeb.gameObject.SetActive(false);
						}else{
							m_ImageWeb.gameObject.SetActive(true);

							m_ImageWeb.texture = tex;
							m_ImageWeb.enabled = true;
							//  外部からのイメージサイズに合わせる
							m_ImageWeb.rectTransform.sizeDelta = MainUtility.GetPreserveAspect(
								m_LayoutBannerWeb.preferredWidth,
								m_LayoutBannerWeb.preferredHeight,
								tex.width,
								tex.height
							);
						}

					}, (e) =>
					{
						
					});
				}
				else
				{
					// WEB非表示
					m_ImageWeb.gameObject.SetActive(false);
				}
				// WEBのリンクの有無
				m_ButtonWeb.interactable = (m_Banner.LinkType == MASTER_INFOMATION_ID.AREA_JP || m_Banner.LinkType == MASTER_INFOMATION_ID.LINK_WEBVIEW) && !string.IsNullOrEmpty(m_Banner.URL);
			}
			else
			{
				m_Root.SetActive(false);
			}
		}

	}
}
