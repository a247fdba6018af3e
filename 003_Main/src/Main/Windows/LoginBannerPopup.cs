/*
 * Shows login banners one at a time from a list passed in on open, loading each banner image from
 * its URL and letting a tap open the linked web view. Each SetBanner call takes one entry with
 * Pop. While entries remain the next button shows; once none are left the close button takes its
 * place.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Main.Windows
{
    /// <summary>
    /// ログインバナーポップア
    /// </summary>
    public class LoginBannerPopup : BaseWindow<System.Collections.Generic.List<message.ResGetHighlight.LoginPopupInfo>>
    {
        [SerializeField]
        RawImage imgBanner;
        [SerializeField]
        Button btnBanner;
        [SerializeField]
        Button btnNext;

        /// <summary>
        /// The web view URL of the banner now on screen; the banner button reads it at click time.
        /// </summary>
        string webviewurl = string.Empty;   // WebviewのURL

        private System.Collections.Generic.List<message.ResGetHighlight.LoginPopupInfo> items;

        protected override void Start()
        {
            base.Start();
            Singleton<WindowsManager>.Instance.Add<LoginBannerPopup>(this);

            // banner
            btnBanner.OnClickAsObservable().Subscribe(_ =>
            {
                Singleton<MainControl>.Instance.SimpleHtmlWindow.OpenBannerView(webviewurl);
            });

            // next button
            btnNext.OnClickAsObservable().Subscribe(_ =>
            {
                // OnOpen fires before the next entry is taken and shown.
                OnOpen.Invoke();
                SetBanner();
            });

            gameObject.SetActive(false);
        }

        protected override void BeforeOpen(System.Collections.Generic.List<message.ResGetHighlight.LoginPopupInfo> items)
        {
            this.items = items;
            SetBanner();
        }

        /// <summary>
        /// banner設定
        /// </summary>
        private void SetBanner()
        {
            // 残り件数はいくつあるか
            var param = items.Pop();

            // The image loads asynchronously: the URL and button states below are set at once, and
            // the image appears only if its download succeeds.
            UniRx.ObservableWWW.GetWWW(Main.Common.MainUtility.ReplaceWebViewURL(param.bannerUrl)).Subscribe(w =>
            {
                imgBanner.texture = w.textureNonReadable;
                imgBanner.GetComponent<RawImage>().SetNativeSize();
                imgBanner.enabled = true;
            }, e =>
            {
            });

            webviewurl = Main.Common.MainUtility.ReplaceWebViewURL(param.webViewUrl);

            // websiteのurl
            btnBanner.interactable = !string.IsNullOrEmpty(webviewurl);

            // Checked after the entry is taken, so a null or empty list hides next and shows
            // close.
            var isNext = !items.IsNullOrEmpty();

            // close button、next buttonの表示制御がいる
            btnClose.gameObject.SetActive(!isNext);
            btnNext.gameObject.SetActive(isNext);
        }
    }
}
