using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UniRx;

using uTools;

using Main.Invitation;
using Main.Common;
using Main.CacheData;

using common;

namespace Main
{
    //##########################################################################

    public class FooterMenu : Singleton<FooterMenu>
    {
        [SerializeField] private GameObject buttonsPanel;
        [SerializeField] private uTweenAlpha twnClosePanelBack;
        [SerializeField] private GameObject closePanel;
        [SerializeField] private GameObject closePanel00;
        [SerializeField] private GameObject closePanel01;
         
        [SerializeField] private Button btnHome;
        [SerializeField] private Button btnBattle;
        [SerializeField] private Button btnHero;
        [SerializeField] private Button btnCard;
        [SerializeField] private Button btnGacha;
        [SerializeField] private Sprite[] sprHome;
        [SerializeField] private Sprite[] sprHero;
        [SerializeField] private Sprite[] sprCard;
        [SerializeField] private Sprite[] sprBattle;
        [SerializeField] private Sprite[] sprGacha;
        private List<Button> btnList = new List<Button>();
        private List<Sprite[]> sprList = new List<Sprite[]>();

        [SerializeField] private Main.Sns.SNSHomeView topViewHome;
        [SerializeField] private Main.Battle.MenuListView topViewBattle;
        [SerializeField] private Main.Account.Hero.HeroListView topViewHero;
        [SerializeField] private Main.Account.DeckEdit.EditDeckView2 topViewCard;
        [SerializeField] private Main.Zalvaza.MenuListView topViewGacha;
        private List<Main.Common.MainContentView> topViewList = new List<Main.Common.MainContentView>();

        static private string CAMERA_HOME_TO_GACHA = "ch_cam_anim_menu_default_to_gacha00";
        static private string CAMERA_GACHA_TO_HOME = "ch_cam_anim_menu_gacha_to_default00";
        [SerializeField] UnityEvent OnHomeView;
        [SerializeField] UnityEvent OnOtherView;

        [SerializeField] private GameObject imageBadgeCardGacha;
        [SerializeField] private GameObject imageBadgeHeroGacha;

        [SerializeField] private Main.Competition.CompeProgressImage imageJoinCompetition;

        [SerializeField] private UnityEvent OnGoToHeroProfileView;
        [SerializeField] private UnityEvent OnBackFromHeroProfileView;

        private bool waitTopView = false;


        public bool IsAnimeCamera
        {
            set { isAnimeCamera = value; }
        }

        private bool isAnimeCamera = false;

        //----------------------------------------------------------------------
        protected override void Awake()
        {
            base.Awake();

            // アニメーションコンポーネント取得
            this.twnButtonsPanel = this.buttonsPanel.GetComponent<uTweener>();
            this.twnButtonsPanel.enabled = false;

            // ボタンのリスト生成
            this.btnList.Add(this.btnHome);
            this.btnList.Add(this.btnBattle);
            this.btnList.Add(this.btnHero);
            this.btnList.Add(this.btnCard);
            this.btnList.Add(this.btnGacha);

            this.sprList.Add(this.sprHome);
            this.sprList.Add(this.sprBattle);
            this.sprList.Add(this.sprHero);
            this.sprList.Add(this.sprCard);
            this.sprList.Add(this.sprGacha);

            // トップビューのリスト生成
            topViewList.Add(topViewHome);
            topViewList.Add(topViewBattle);
            topViewList.Add(topViewHero);
            topViewList.Add(topViewCard);
            topViewList.Add(topViewGacha);
        }

        //######################################################################
        #region 初期化
        //----------------------------------------------------------------------
        void Start()
        {
            // 現在のビューが変更されたとき
            MainControl.instance.OnViewChangedAsObservable2().Subscribe(v =>
            {
                if (v == null) return;

                // トップビュー以外ではカメラのアニメーションをしない
                if (v != this.topViewHome &&
                    v != this.topViewBattle &&
                    v != this.topViewHero &&
                    v != this.topViewCard &&
                    v != this.topViewGacha)
                {
                    isAnimeCamera = false;
                }
                UpdateCompeProgress(v);
            });

            UnityEventExtensions.AsObservable (topViewHome.OnViewComplate).Subscribe(_ =>
            {
                if (waitTopView)
                {
                    waitTopView = false;
                }
            });

            //--------------------------------------------------
            // ホームボタン押下
            this.btnHome.OnClickAsObservable()
                .SelectMany(_ => MainControl.instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_GACHA_TO_HOME, true))
                .Subscribe(_ =>
                {
                    if (MainControl.instance.CurrentView != this.topViewHome)
                    {
                        this.isAnimeCamera = true;
                        MainControl.instance.OnClickFotterButton(this.topViewHome);
                    }
                });

            //--------------------------------------------------
            // バトルボタン押下
            this.btnBattle.OnClickAsObservable()
                .SelectMany(_ => MainControl.instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_HOME_TO_GACHA, true))
                .Subscribe(_ => {
                    if(MainControl.instance.CurrentView != this.topViewBattle)
                    {
                        //バトルモードしかないか
                        if(CacheData.ObservableUserData.CanPlayCompetitionBattleOnly())
                        {
                            ShowCompeTop();
                        }
                        else
                        {
                            // NOTE: スキップ押下時はfalseにしなければカメラが止まってしまう
                            this.ShowBattleMenu(true);
                        }
                    }
                });

            //--------------------------------------------------
            // ヒーロー
            this.btnHero.OnClickAsObservable()
                .SelectMany(_ => MainControl.instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_HOME_TO_GACHA, true))
                .Subscribe(_ => {
                if (MainControl.instance.CurrentView != this.topViewHero)
                    {
                        ShowHeroMenu(true);
                    }
                });

            //--------------------------------------------------
            // カード
            this.btnCard.OnClickAsObservable()
                .SelectMany(_ => MainControl.instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_HOME_TO_GACHA, true))
                .Subscribe(_ =>
                {
                    if (MainControl.instance.CurrentView != this.topViewCard)
                    {
                        ShowCardMenu(true);
                    }
                });

            //--------------------------------------------------
            // ガチャ
            this.btnGacha.OnClickAsObservable()
                .SelectMany(_ => MainControl.instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_HOME_TO_GACHA, true))
                .Subscribe(_ =>
                {
                    if (MainControl.instance.CurrentView != this.topViewGacha)
                    {
                        ShowGachaMenu(true);
                    }
                });

            // ボタンのスプライトの設定を変更
            this.topViewHome.OnViewGo.AsObservable().Subscribe(_ =>
            {
                SetTweenGroup(MainControl.instance.Args().MenuMode, MenuMode.HOME);
            });
            this.topViewBattle.OnViewGo.AsObservable().Subscribe(_ =>
            {
                SetTweenGroup(MainControl.instance.Args().MenuMode, MenuMode.BATTLE);
            });
            this.topViewHero.OnViewGo.AsObservable().Subscribe(_ =>
            {
                SetTweenGroup(MainControl.instance.Args().MenuMode, MenuMode.HERO);
            });
            this.topViewCard.OnViewGo.AsObservable().Subscribe(_ =>
            {
                SetTweenGroup(MainControl.instance.Args().MenuMode, MenuMode.CARD);
            });
            this.topViewGacha.OnViewGo.AsObservable().Subscribe(_ =>
            {
                SetTweenGroup(MainControl.instance.Args().MenuMode, MenuMode.GACHA);
            });

            //--------------------------------------------------
            this.buttonsPanel.SetActive(false);
            this.imageBadgeCardGacha.SetActive(false);
            this.imageBadgeHeroGacha.SetActive(false);
            closePanel.SetActive(false);
            twnClosePanelBack.enabled = false;
            twnClosePanelBack.alpha = 0.0f;
            closePanel00.SetActive(false);
            closePanel01.SetActive(false);
        }

        //######################################################################
        #region コンペ
        private void ShowCompeTop()
        {
            //カード編集画面のカードを保存
            if(MainControl.instance.CurrentView == topViewCard)
            {
                this.topViewCard.SaveDeck()
                    .Subscribe(result => 
                    {
                        if (result)
                        {
                            // コンペメインメニュー表示
                            Main.Competition.CompeMenuManager.instance.ShowTop(true, CacheData.ObservableUserData.GetJoinInSessionCompe().roomId, CompeUserStatus.NORMAL);
                        }
                        else
                        {
                            MainControl.instance.ShowInfomationDialog(
                                AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 929986809),
                                AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 909347747));
                        }
                    }, e => 
                    {
                        MainControl.instance.ShowInfomationDialog(
                            AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 929986809),
                            AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 909347747));
                    });
            }
            //ヒーローは変更がある場合があるので保存してコンペ画面へ
            else if(MainControl.instance.CurrentView == topViewHero)
            {
                topViewHero.SaveHero()
                    .Subscribe(result =>
                    {
                        if (result)
                        {
                            Main.Competition.CompeMenuManager.instance.ShowTop(true, CacheData.ObservableUserData.GetJoinInSessionCompe().roomId, CompeUserStatus.NORMAL);
                        }
                        else
                        {
                            MainControl.instance.ShowInfomationDialog(
                              AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 929986809),
                              AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1367744096));
                        }
                    }, e =>
                    {
                        MainControl.instance.ShowInfomationDialog(
                           AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 929986809),
                           AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, 1367744096));
                    });
            }
            else
            {
                // コンペメインメニュー表示
                Main.Competition.CompeMenuManager.instance.ShowTop(true, CacheData.ObservableUserData.GetJoinInSessionCompe().roomId, CompeUserStatus.NORMAL);
            }
        }
        #endregion

        //----------------------------------------------------------------------
        private void SetButtonSprite(int index)
        {
            this.btnList.ForEachIdx((btn, i) => 
            {
                bool b = (i == index);
                btn.image.sprite = this.sprList[i][(b) ? 1 : 0];
                btn.enabled = (!b);
            });
        }

        //----------------------------------------------------------------------
        private void SetTweenGroup(MenuMode current, MenuMode next)
        {
            int cur = (int)current;     // 現在
            int nxt = (int)next;        // 次

            this.SetButtonSprite(nxt);

            MainControl.instance.Args().MenuMode = next;

            // カメラアニメーションしないときは終了
            if (!this.isAnimeCamera) return;

            // ホーム→それ以外
            if (current == MenuMode.HOME && next != MenuMode.HOME)
            {
                topViewList[cur].SetTweenGroupWithBannar(3);
                this.topViewList[nxt].SetTweenGroupWithBannar(3);
                MainControl.instance.HomeUtil.MainCameraAnimationBlend(CAMERA_HOME_TO_GACHA);
                OnOtherView.Invoke();
            }
            else if (next == MenuMode.HOME)
            {
                topViewList[cur].SetTweenGroupWithBannar(3);
                this.topViewList[nxt].SetTweenGroupWithBannar(3);
                MainControl.instance.HomeUtil.MainCameraAnimationBlend(CAMERA_GACHA_TO_HOME);
                OnHomeView.Invoke();
            }
            else
            {
                bool dir = (cur < nxt);
                topViewList[cur].SetTweenGroupWithBannar((dir) ? 1 : 2);
                this.topViewList[nxt].SetTweenGroupWithBannar((dir) ? 1 : 2);
            }
        }

        //----------------------------------------------------------------------
        public void OnClickCloseMenuBack()
        {
            MainControl.instance.OnClickBackButton();

            return;
        }

        // すべて閉じる
        public void OnClickCloseMenuClose()
        {
            if (MainControl.instance.CurrentView != this.topViewList[(int)MainControl.instance.Args().MenuMode])
            {
                MainControl.instance.OnClickFotterButton(this.topViewList[(int)MainControl.instance.Args().MenuMode]);
            }
        }
        public bool IsTopView(MainContentView view)
        {
            return this.topViewList.Contains(view);
        }
        public void UpdateCompeProgress(MainContentView currentView)
        {
            CompetitionRoom competitionRoom = null;
            if (IsTopView(currentView))
            {
                competitionRoom = CacheData.ObservableUserData.GetJoinInSessionCompe();
            }
            if (competitionRoom != null &&
                (competitionRoom.competitionState == CompetitionState.EDIT_DECK
                || competitionRoom.competitionState == CompetitionState.CONFIRM_DECK
                || competitionRoom.competitionState == CompetitionState.ENTRY))
            {
                this.dispJoinCompeState = competitionRoom.competitionState;
            }
            else
            {
                this.dispJoinCompeState = CompetitionState.INVALID;
            }
            imageJoinCompetition.SetState(this.dispJoinCompeState);
        }
        private CompetitionState dispJoinCompeState;

        //----------------------------------------------------------------------
        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (MainControl.instance.IsBlocking()) return;

                // ESCキー
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // チュートリアル中は戻れないように
                    if (CacheData.ObservableUserData.User != null && !AcGameStatus.instance.tutorials.Contains(3000)) return;

                    // 各フック閉じる
                    if (Network.WebSocket.ObservableSocket.IsOpenedModalDialog()) Network.WebSocket.ObservableSocket.CloseModalDialog();
                    else if (CommonDialogManager.instance.AnyActiveDialog()) CommonDialogManager.instance.InvokeDefaultBackButton();
                    else if (MainControl.instance.IsOpenedModalDialog()) MainControl.instance.CloseModalDialog();
                    #if !UNITY_IOS
                    else if (MainControl.instance.SimpleHtmlWindow.gameObject.activeSelf) MainControl.instance.SimpleHtmlWindow.Close();
                    #endif
                    else if (AcConfigMenueWindow.IsOpen()) AcConfigMenueWindow.Close();
                    else if (Windows.WindowsManager.instance.IsActiveWindow()) Windows.WindowsManager.instance.CloseWindow();

                    // ホーム画面でESCキー押下した場合はアプリを終了する
                    else if (MainControl.instance.CurrentView == this.topViewHome)
                    {
                        MainControl.instance.ShowConfirmDialog(
                            AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CONFIRM),
                            AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_MENU_MSG_01),
                            () =>
                            {
                                Application.Quit();
                            });
                    }

                    // 各メニュー画面とホームなら前の画面に戻す
                    else if (IsTopView(MainControl.instance.CurrentView))
                    {
                        this.isAnimeCamera = true;
                        MainControl.instance.OnClickFotterButton(this.topViewHome);
                    }

                    else MainControl.instance.OnClickBackButton();
                }
            }
        }
        //######################################################################
        //----------------------------------------------------------------------
        public void ShowHomeMenu(bool cameraanim, bool ignoreOnViewComplete = false)
        {
            this.isAnimeCamera = cameraanim;
            topViewHome.IgnoreOnViewComplete = ignoreOnViewComplete;
            MainControl.instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_GACHA_TO_HOME, false).Subscribe(_ => 
            {
                MainControl.instance.OnClickFotterButton(this.topViewHome);
            });
        }

        //----------------------------------------------------------------------
        private void ShowTopView(MainContentView view)
        {
            MainControl.instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_HOME_TO_GACHA, false).Subscribe(_ =>
            {
                MainControl.instance.OnClickFotterButton(view);
            });
        }

        //----------------------------------------------------------------------
        public void ShowBattleMenu(bool cameraanim, bool roomidview = false, bool challengeview = false)
        {
            this.isAnimeCamera = cameraanim;
            topViewBattle.IsShowIdRoom = roomidview;
            topViewBattle.IsShowChallengeView = challengeview;

            this.ShowTopView(this.topViewBattle);
        }

        //----------------------------------------------------------------------
        public void ShowHeroMenu(bool cameraanim)
        {
            this.isAnimeCamera = cameraanim;

            this.ShowTopView(this.topViewHero);
        }

        //----------------------------------------------------------------------
        public void ShowCardMenu(bool cameraanim)
        {
            this.isAnimeCamera = cameraanim;

            this.ShowTopView(this.topViewCard);
        }

        //----------------------------------------------------------------------
        public void ShowGachaMenu(bool cameraanim, bool card = true, bool shop = false)
        {
            this.isAnimeCamera = cameraanim;
            topViewGacha.IsCardGachaView = card;
            topViewGacha.IsShowShopView = shop;

            this.ShowTopView(this.topViewGacha);
        }

        public void SetGachaBadge()
        {
            this.topViewGacha.SetGachaBadge();
        }
        //----------------------------------------------------------------------
        // ログイン時の初期処理
        public void ShowInitView()
        {
            this.topViewGacha.SetGachaBadge();
            this.topViewHome.Show();
            MainControl.instance.Args().MenuMode = MenuMode.HOME;
        }
        public UniRx.IObservable<Unit> ShowInitViewAsObservable()
        {
            waitTopView = true;
            this.topViewGacha.SetGachaBadge();
            this.topViewHome.Show();
            return Observable.FromCoroutine(_WaitTopView);
        }
        private IEnumerator _WaitTopView()
        {
            while(waitTopView)
            {
                yield return null;
            }
        }

        //######################################################################
        #region 編集機能
        //----------------------------------------------------------------------
        public void SetRedrawFlgViewCard()
        {
            this.topViewCard.ReDrawCardList = true;
        }
        #endregion

        //######################################################################
        #region UI制御
        //######################################################################
        #region ボタン制御
        //----------------------------------------------------------------------
        /// <summary>
        /// 各ボタンの有効/無効を設定する
        /// </summary>
        /// <param name="b">有効:true 無効:false</param>
        public void EnableButtons(bool b)
        {
            this.btnList.ForEachIdx((btn, i) =>
            {
                btn.enabled =
                    ((i != (int)MainControl.instance.Args().MenuMode))
                    ? b
                    : false;
            });
        }
        #endregion

        //======================================================================
        #region フッター制御
        //----------------------------------------------------------------------
        public void SetFotterButtonsPanel(int viewStackCount)
        {
            MainContentView v = MainControl.instance.CurrentView;

            if (v.hideTopProfile)
            {
                if (ProfileControl.instance.IsVisible())
                    ProfileControl.instance.SetVisible(false);
            }
            else
            {
                if (!ProfileControl.instance.IsVisible())
                    ProfileControl.instance.SetVisible(true);
            }

            this.SetVisibleButtonsPanel((!v.hideBackButton), viewStackCount);
        }
        //----------------------------------------------------------------------
        public void SetVisibleButtonsPanel(bool b, int viewStackCount)
        {
            if (b != this.IsVisibleButtonsPanel())
            {
                this.SetVisibleButtons(b);
            }

            this.SetClosePanel(b, viewStackCount);
        }
        //----------------------------------------------------------------------
        public void SetVisibleButtons(bool b)
        {
            if (b)
            {
                this.buttonsPanel.gameObject.SetActive(true);
                this.twnButtonsPanel.RePlayCustom(PlayDirection.Forward);

                StartCoroutine(this._ActiveFalse(this.twnButtonsPanel, false));
            }
            else
            {
                this.twnButtonsPanel.RePlayCustom(PlayDirection.Reverse);
                StartCoroutine(this._ActiveFalse(this.twnButtonsPanel, true));
            }
        }

        //----------------------------------------------------------------------
        private void SetClosePanel(bool visible, int viewStackCount)
        {
            if (visible)
            {
                if (this.IsTopView(MainControl.instance.CurrentView))
                {
                    if (this.closePanel.activeSelf)
                    {
                        this.twnClosePanelBack.RePlayCustom(PlayDirection.Reverse);
                        if(twnClosePanelBack._canvasGroup != null)
                        {
                            twnClosePanelBack._canvasGroup.blocksRaycasts = false;
                        }
                    }
                    this.closePanel.SetActive(false);
                }
                else
                {
                    if (!this.closePanel.activeSelf)
                    {
                        this.twnClosePanelBack.RePlayCustom(PlayDirection.Forward);
                        if (twnClosePanelBack._canvasGroup != null)
                        {
                            twnClosePanelBack._canvasGroup.blocksRaycasts = true;
                        }
                    }

                    this.closePanel.SetActive(true);
                    this.closePanel00.SetActive(viewStackCount > 1 && !MainControl.instance.CurrentView.hideCloseAllButton);
                    this.closePanel01.SetActive(!this.closePanel00.activeSelf);
                }
            }
            else
            {
                if (this.closePanel.activeSelf)
                {
                    this.twnClosePanelBack.RePlayCustom(PlayDirection.Reverse);
                    if (twnClosePanelBack._canvasGroup != null)
                    {
                        twnClosePanelBack._canvasGroup.blocksRaycasts = false;
                    }
                }
                this.closePanel.SetActive(false);
            }
        }

        // ボタンが表示されているか
        //----------------------------------------------------------------------
        public bool IsVisibleButtonsPanel()
        {
            return this.buttonsPanel.gameObject.activeSelf;
        }
        #endregion

        public void SetActiveBadgeCardGacha(bool active)
        {
            this.imageBadgeCardGacha.SetActive(active);
        }
        public void SetActiveBadgeHeroGacha(bool active)
        {
            this.imageBadgeHeroGacha.SetActive(active);
        }
        #endregion

        //######################################################################
        //----------------------------------------------------------------------
        private uTweener twnButtonsPanel;
        private IEnumerator _ActiveFalse(uTweener tweener, bool deactive)
        {
            this.EnableButtons(false);
            while (tweener.enabled) yield return null;
            this.EnableButtons(true);

            if (deactive)
                tweener.gameObject.SetActive(false);
            if (deactive)
            {
                imageJoinCompetition.SetState(CompetitionState.INVALID);
            }
            else
            {
                imageJoinCompetition.SetState(dispJoinCompeState);
            }
        }
        #endregion

        //######################################################################
        //-------------------------------------------
        public void OnGoToHeroProfile()
        {
            int heroId = Singleton<MainControl>.Instance.Args().ConfirmHeroId;

            structure.HeroInfo hero = ObservableUserData.Hero.Get(heroId);
            MainControl.instance.HeroManager.ChangeModel(heroId, hero.costumeNo).Subscribe(_ => 
            {
                MainControl.instance.HomeUtil.TrgSelected(); 
            });

            OnGoToHeroProfileView.Invoke();
        }
        //-------------------------------------------
        public void OnBackFromHeroProfile()
        {
            OnBackFromHeroProfileView.Invoke();
        }

        public MainContentView GetTopViewHome()
        {
            return topViewHome;
        }
    }
}
