/*
 * Drives the bottom navigation bar: five tab buttons, a back panel with back and home buttons, a
 * title strip with Japanese and English labels, and two badges on the fifth tab. Awake copies the
 * inspector slots into index arrays and disables both tweeners, and Start wires the clicks and
 * hides everything. SetVisibleButtonsPanel and SetVisibleBackPanel replay a tweener, then run
 * _ActiveFalse, which waits until the tweener is disabled before re-enabling input and, when
 * hiding, deactivating the panel. Update turns the Escape key into closing a dialog, a back step
 * or a quit confirmation through MainControl.
 */
namespace Main
{
    using System.Collections;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class BottomMenu : MonoBehaviour
    {
        /// <summary>
        /// Sizes the buttons, images and texts arrays and bounds the loop in imageimage; Awake
        /// fills exactly indices 0 to 4, so a new count needs matching slots there.
        /// </summary>
        private static int BUTTON_COUNT = 5;

        // インスペクターアタッチ情報.
        [SerializeField]
        private GameObject	buttonsPanel; // ボトムメニュー全体(画面下部にあるボタン一式).
        [SerializeField]
        private GameObject	backPanel; // 背景透過メニュー.
        [SerializeField]
        private Button		button00;
        [SerializeField]
        private Button		button01;
        [SerializeField]
        private Button		button02;
        [SerializeField]
        private Button		button03;
        [SerializeField]
        private Button		button04;
        [SerializeField]
        private Button		btnBack;
        [SerializeField]
        private Button		btnHome;
        [SerializeField]
        private Image		image00;
        [SerializeField]
        private Image		image01;
        [SerializeField]
        private Image		image02;
        [SerializeField]
        private Image		image03;
        [SerializeField]
        private Image		image04;
        [SerializeField]
        private GameObject	imageBadge04_0;
        [SerializeField]
        private GameObject	imageBadge04_1;
        [SerializeField]
        private Text		txtJP;
        [SerializeField]
        private Text		txtEN;

        // 開閉動作用インスタンス.
        private uTools.uTweener	twnButtonsPanel;
        /// <summary>
        /// Each panel must carry a uTools.uTweener, because Awake sets its enabled flag at once;
        /// that flag is also the "still playing" signal read by _ActiveFalse.
        /// </summary>
        private uTools.uTweener	twnBackPanel;
        
        public BottomMenu()
        {
        }
        
        // 生成時、開閉動作用インスタンスを取得し、無効(tweener.enabled == false)にしておく.
        void Awake()
        {
            this.twnButtonsPanel = this.buttonsPanel.GetComponent<uTools.uTweener>();
            this.twnButtonsPanel.enabled = false;
            this.twnBackPanel = this.backPanel.GetComponent<uTools.uTweener>();
            this.twnBackPanel.enabled = false;
            
            // Index i in buttons, images and texts describes the same tab, and SetBackWindow
            // relies on this alignment.
            this.buttons[0] = this.button00;
            this.buttons[1] = this.button01;
            this.buttons[2] = this.button02;
            this.buttons[3] = this.button03;
            this.buttons[4] = this.button04;
            
            this.images[0] = image00;
            this.images[1] = image01;
            this.images[2] = image02;
            this.images[3] = image03;
            this.images[4] = image04;
            
            // Only the Japanese labels are stored; the English label is read from the clicked
            // button's child Text.
            this.texts[0] = "デッキ";
            this.texts[1] = "バトル";
            this.texts[2] = "フレンド";
            this.texts[3] = "ショップ";
            this.texts[4] = "ガチャ";
        }
        
        // 初期化.
        void Start()
		{
            // Each tab button passes its own index, 0 to 4, to SetBackWindow.
            this.button00.OnClickAsObservable().Subscribe(_ => { SetBackWindow(0); });
            this.button01.OnClickAsObservable().Subscribe(_ => { SetBackWindow(1); });
            this.button02.OnClickAsObservable().Subscribe(_ => { SetBackWindow(2); });
            this.button03.OnClickAsObservable().Subscribe(_ => { SetBackWindow(3); });
            this.button04.OnClickAsObservable().Subscribe(_ => { SetBackWindow(4); });
            this.btnBack.OnClickAsObservable().Subscribe(_ =>
            {
                MainControl.Instance.OnClickBackButton();
            });
            this.btnHome.OnClickAsObservable().Subscribe(_ => { } );
            
            // 最初は画面外へ.
            this.buttonsPanel.SetActive(false);
            // The parent of txtJP is the title strip holding both labels, and it stays hidden
            // until a tab is clicked.
            this.txtJP.gameObject.transform.parent.gameObject.SetActive(false);
            this.backPanel.SetActive(false);
            
            this.imageBadge04_0.SetActive(false);
            this.imageBadge04_1.SetActive(false);
		}
        
        private void Update()
        {
            // Escape handling runs only on Android and in the Windows and macOS editors; on
            // Android the back button arrives as Escape.
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXEditor)
            {
                // While MainControl is blocking, the key is not even read.
                if (MainControl.Instance.IsBlocking() == true)
                {
                    return;
                }
                if (Input.GetKeyDown(KeyCode.Escape) == true)
                {
                    // Back presses do nothing until the tutorial list contains 3000.
                    if (AcGameStatus.Instance.tutorials.Contains(3000) == false)
                    {
                        return;
                    }
                    
					// The checks run in a fixed order and each press does one thing: a socket
					// modal dialog is closed first, then a MainControl modal, and only then a quit
					// confirmation or a back step.
					if (Network.WebSocket.ObservableSocket.IsOpenedModalDialog() == true)
					{
						MainControl.Instance.CloseModalDialog();
						return;
					}

					if (MainControl.Instance.IsOpenedModalDialog() == true)
					{
						MainControl.Instance.CloseModalDialog();
						return;
					}
					
					// IDLEで戻る.
					if (MainControl.Instance.isVisibleMain())
					{
						// On the main screen the back key only asks; the application quits solely
						// from the confirm callback.
						MainControl.Instance.ShowConfirmDialog(
							AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM),
							AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_MENU_MSG_01),
							() => Application.Quit()
						);
					}
					else
					{
						MainControl.Instance.OnClickBackButton();
					}
                }
            }
        }
        
        // ボタンパネルの表示状態を反映させます.
        public void SetVisibleButtonsPanel(bool b)
        {
            // Tab buttons stay non-interactive for the whole slide, and the coroutine callback
            // restores them.
            foreach (Button button in this.buttons)
                button.interactable = false;
            
            if (b == true)
            {
                // The panel is activated before the forward play so that it can animate; when
                // hiding it stays active until the reverse play ends.
                this.buttonsPanel.SetActive(true);
                this.twnButtonsPanel.RePlayCustom(uTools.PlayDirection.Forward);
            }
            else
            {
                this.twnButtonsPanel.RePlayCustom(uTools.PlayDirection.Reverse);
            }
            // For b == false the panel is deactivated only here, after the tweener has disabled
            // itself.
            StartCoroutine(this._ActiveFalse(this.twnButtonsPanel, () =>
            {
                foreach (Button button in this.buttons)
                    button.interactable = true;
                
                if (b == false)
                    this.buttonsPanel.SetActive(false);
            }));
        }
        
        // バックパネルの表示状態を反映させます.
        public void SetVisibleBackPanel(bool b)
        {
            this.btnBack.interactable = false;
            btnHome.interactable = false;

            if (b == true)
            {
                this.backPanel.SetActive(true);
                this.twnBackPanel.RePlayCustom(uTools.PlayDirection.Forward);
            }
            else
            {
                this.twnBackPanel.RePlayCustom(uTools.PlayDirection.Reverse);
            }
            StartCoroutine(this._ActiveFalse(this.twnBackPanel, () =>
            {
                this.btnBack.interactable = true;
                btnHome.interactable = true;

                if (b == false)
                {
                    // Hiding the back panel also hides the title strip opened by SetBackWindow, so
                    // the next tab click opens it again.
                    this.txtJP.gameObject.transform.parent.gameObject.SetActive(false);
                    this.backPanel.SetActive(false);
                }
            }));
        }
        
        public bool IsVisibleBackPanel()
        {
            // activeSelf stays true during a reverse play, so this reports true until the hide
            // coroutine finishes.
            return this.backPanel.gameObject.activeSelf;
        }
        
        // カードガチャのバッジイメージを表示する
        public void SetActiveBadgeCardGacha(bool active)
        {
            // Both badges sit on the fifth button, start hidden in Start and are toggled
            // independently.
            imageBadge04_0.SetActive(active);
        }
        
        // キャラガチャのバッジイメージを表示する
        public void SetActiveBadgeHeroGacha(bool active)
        {
            imageBadge04_1.SetActive(active);
        }

        // 指定されたTweenerの終了を監視して、非アクティブ化します.
        private IEnumerator _ActiveFalse(uTools.uTweener tweener, System.Action callback = null)
        {
            // Polls once per frame, so the callback runs only after the tweener's enabled flag
            // becomes false.
            while (tweener.enabled == true)
                yield return null;
            
            if (callback != null)
                callback();
        }

        // スロット.
        private Button[]	buttons = new Button[BUTTON_COUNT];
        private Image[]		images = new Image[BUTTON_COUNT];
        private string[]	texts = new string[BUTTON_COUNT];
        
        // ボタン操作の入り口.
        private void SetBackWindow(int button)
        {
            // Example: button 3 leaves only image03 active, sets txtJP to ショップ and copies
            // button03's child Text into txtEN. The back panel itself is not shown here.
            this.imageimage(button);
            this.txtJP.text = this.texts[button];
            this.txtEN.text = this.texttext(this.buttons[button]).text;
            this.txtJP.gameObject.transform.parent.gameObject.SetActive(true);
        }
        
        // アクティブ化は一つだけ.. あとは非アクティブ.
        private void imageimage(int button)
        {
            // Exactly one image is active afterwards, and an index outside 0 to 4 would hide all
            // five.
            for (int loop = 0; loop < BUTTON_COUNT; ++loop)
            {
                if (loop == button)
                {
                    this.images[loop].gameObject.SetActive(true);
                    continue;
                }
                this.images[loop].gameObject.SetActive(false);
            }
        }
        
        // ボタン配下の"Text"のTextを得る.
        private Text texttext(Button button)
        {
            // Find searches only direct children named Text, so the button needs one or tf is null
            // on the next line.
            Transform tf = button.gameObject.transform.Find("Text");
            return tf.gameObject.GetComponent<Text>();
        }
    }
}
