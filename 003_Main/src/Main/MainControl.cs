/// <summary>
/// メインシーン制御
/// </summary>

using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using message;
using structure;
using common;

using Main.Windows;
using Main.SignUp;
using Main.Sns;
using Main.Battle.Single;
using Main.Common;
using Main.Util;
using Main.World;
using Main.CacheData;
using UIWidgets;
using Network.WebSocket;
using GameEvent;
using NE.Hsp;
using NE.Hsp.Connector;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;


namespace Main
{
	/// <summary>
	/// メインシーン制御
	/// </summary>
	public class MainControl : Singleton<MainControl> , HSPItemDelivery.HSPRequestItemDeliveryCB, HSPCore.HSPLoginCB
	{
		public Camera MainCamera { get { return mainCamera; } }
		public SNSViewControl SNSViewControl { get { return sNSViewControl; } }
		public MainContentView ViewShop { get { return viewShop; } }
		public MainContentView ViewCardInfo { get { return viewCardInfo; } }
		[SerializeField] private Camera mainCamera;
		/// <summary>
		/// General input block. IsBlocking reports true when this or the socket block is set, but
		/// the window block is not part of that check.
		/// </summary>
		[SerializeField] private BlockInput blocking;          //ヒートマップなどを含めたブロック
		[SerializeField] private GameObject blockingImage;     //ヒートマップブロック
		/// <summary>
		/// Driven only by ObservableSocket.Connecting (subscribed in Start), so input is held while
		/// the socket is connecting.
		/// </summary>
		[SerializeField] private BlockInput blockingBySocket;  //通信ブロック
		/// <summary>
		/// Set and cleared only through ShowWindowMode, independently of the other two blocks.
		/// </summary>
		[SerializeField] private BlockInput blockingByWindow;  //ウィンドウブロック
		/// <summary>
		/// Passed as the last argument to every dialog Show call below, so all modal dialogs appear
		/// on this canvas.
		/// </summary>
		[SerializeField] private UnityEngine.Canvas dialogViewCanvas;
		[SerializeField] private ProfileControl profileControl;
		[SerializeField] private SNSViewControl sNSViewControl;
		[SerializeField] private Main.Battle.Single.SingleBattleView singleBattleView;
		[SerializeField] private MainContentView viewShop;          //ショップ
		[SerializeField] private MainContentView viewCardInfo;      //カード詳細
		/// <summary>
		/// Shown only while the live status is Started. Update keeps it in sync, and clicking it
		/// opens the publish view (wired in Start).
		/// </summary>
		[SerializeField] private Button m_NicoNicoOnAir;
        [SerializeField] private SignUpControl signUpControl;
		[SerializeField] private SimpleHtmlWindow simpleHtmlWindow;
		/// <summary>
		/// Dialog prefabs are registered as named templates the first time each Show method runs,
		/// then instantiated through Dialog.Template.
		/// </summary>
		[SerializeField] private Dialog InfomationDialog;
		[SerializeField] private Dialog ConfirmDialog;
		[SerializeField] private Dialog WaitingDialog;
		[SerializeField] private Dialog ConfirmDialog2;
		[SerializeField] private HeroManager heroManager;
		[SerializeField] private HomeUtil homeUtil;
		/// <summary>
		/// Last live status seen by Update. The button is toggled only when the polled status
		/// differs from this value, not every frame.
		/// </summary>
		private NicoNicoLiveStatus _NicoNicoLiveStatus { get; set; }
		public SimpleHtmlWindow SimpleHtmlWindow { get { return simpleHtmlWindow; } }
		public HeroManager HeroManager { get { return heroManager; } }
		public HomeUtil HomeUtil { get { return homeUtil; } }
		/// <summary>
		/// Starts as true and is exposed writable through ButtonProcess. Nothing in this class
		/// reads or changes it.
		/// </summary>
		private ReactiveProperty<bool> buttonProcess = new ReactiveProperty<bool>(true);
		public IReactiveProperty<bool> ButtonProcess { get { return buttonProcess; } }
		public MainContentView CurrentView { get { return currentView; } }
		/// <summary>
		/// Raised from __ShowContentView only when a requested view accepted BeforeDisplay and was
		/// moved forward.
		/// </summary>
		private Subject<Unit> viewChangedSubject = new Subject<Unit>();
		/// <summary>
		/// Set to the new current view at the end of both ForwardView and BackwardView, so
		/// subscribers see back navigation as well.
		/// </summary>
		private ReactiveProperty<MainContentView> viewChangedSubject2 = new ReactiveProperty<MainContentView>();

		/// <summary>
		/// Going to background closes only a waiting dialog and arms the local notification. Coming
		/// back cancels that notification and asks for pending item deliveries.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				CloseWaitingModalDialog();
			}
			else
			{
				// Passing this registers the delivery callback; results arrive in
				// OnRequestItemDelivery below.
				HSPItemDelivery.RequestItemDelivery(this);
			}

			if (pauseStatus)
			{
				AcLocalNotification.RegisterSystemLocalNotification(); // ネット上からプッシュ通知が来ない時の保険
			}
			else
			{
				AcLocalNotification.UnregisterSystemLocalNotification();
			}
		}

		/// <summary>
		/// Quitting arms the same local notification as pausing. Awake and resume are the places
		/// that unregister it.
		/// </summary>
		void OnApplicationQuit()
		{
			AcLocalNotification.RegisterSystemLocalNotification();
		}

		/// <summary>
		/// Each time focus returns, the screen is forced back to portrait and a heartbeat is sent
		/// on the socket.
		/// </summary>
		void OnApplicationFocus(bool hasFocus)
		{
			if (hasFocus)
			{
				Screen.orientation = ScreenOrientation.Portrait;
				ObservableSocket.SendHeartbeat(0);
			}
		}

		protected override void Awake()
		{
			base.Awake();

			// Limits the main scene to 30 frames per second.
			Application.targetFrameRate = 30;
			LcAssetBundleLoaderEx.Instance.SetDirty(false);
			// Reset to 0 each time the main scene awakes, so the user-data update marker starts
			// fresh.
			ObservableUserData.LastUpdateInfomation = 0;

			//ミニゲームのいざなうボタンを非表示
			if (Singleton<AcMiniGameManager>.IsValid){
				// Guarded by IsValid because the mini-game manager may not exist yet. The
				// matching-progress manager below is accessed without such a check.
				Singleton<AcMiniGameManager>.Instance.SetVisible(FadeType.BACKWARD_OUT);

			}
			//簡易願いごとボタンを非表示
			Singleton<AcMatchingProgress>.Instance.SetVisible(false);
			// Clears any notification armed by a previous pause or quit, since the app is running
			// again.
			AcLocalNotification.UnregisterSystemLocalNotification();

		}

		// メインを破棄
		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Removes every callback registered with this object as target, such as the resume and
			// item-delivery callbacks, before the instance is gone.
			HSPCallbackHandler.UnregisterCallbackByObject(this);
		}

		/// <summary>
		/// Polls the live status every frame, because status changes are not pushed to this class.
		/// </summary>
		private void Update()
		{
			var liveStatus = CreatableSingleton<AcNicoNicoManager>.Instance.LiveStatus;
			if (_NicoNicoLiveStatus != liveStatus)
			{
				_NicoNicoLiveStatus = liveStatus;
				m_NicoNicoOnAir.gameObject.SetActive(liveStatus == NicoNicoLiveStatus.Started);
			}
		}

		// Use this for initialization
		void Start()
		{
			// アプリ起動時間を格納
			FoxUtility.foxRecord(FoxUtility.FoxFlg.ACCESS);

			// All blocks are cleared first so that a block left over from a previous scene cannot
			// freeze input.
			blockingBySocket.SetBlock(false);
			blockingByWindow.SetBlock(false);
			blockingImage.SetActive(false);
			SetBlocking(false);

			// Counts forward navigations. ForwardView unloads unused assets once this passes 20.
			displayCnt = 0;

			// The view stack and view arguments exist only from Start on. ForwardView,
			// BackwardView and Args depend on them being created here.
			viewStack = new Stack<MainContentView>();
			mainViewArgs = new MainViewArgs();

			// Each control gets BeforeInit here; init later calls Init on profile and SNS, so the
			// two phases keep this order.
			profileControl.BeforeInit();
			sNSViewControl.BeforeInit();
			signUpControl.BeforeInit();

			var clickScreen = this.UpdateAsObservable()
				.Select(_ => Input.mousePosition)
				.Where(_ => Input.GetMouseButtonDown(0))
				.Subscribe(x => { });

			// AddTo(this) ties each subscription to this component, so it is disposed when the
			// main control is destroyed.
			Network.WebSocket.ObservableSocket.Connecting
				.Subscribe(con => { blockingBySocket.SetBlock(con); })
				.AddTo(this);

			// The connection result is forwarded only to the open content view. When the main menu
			// is showing, it is dropped.
			Network.WebSocket.ObservableSocket.OnConnect
				.Subscribe(con => { if (currentView != null) currentView.OnConnect(con); })
				.AddTo(this);

			m_NicoNicoOnAir.OnClickAsObservable()
				.Subscribe(_ => { CreatableSingleton<AcNicoNicoManager>.Instance.ShowPublishView(); })
				.AddTo(this);

            // Loads the common, main sound-effect and main voice banks before starting the main
            // BGM. LoadMinimum repeats the same three loads as observables.
            AcAudioManager.LoadCommon();
            AcAudioManager.LoadSE("main");
            AcAudioManager.LoadVoice("main");
            AcAudioManager.PlayBgm("bgm_main01");

			// ユーザー情報初期化
			init();
		}

		/// <summary>
		/// Emits once, after all three audio loads complete. Callers use it to delay the welcome
		/// voice until sound is ready.
		/// </summary>
		private UniRx.IObservable<Unit> LoadMinimum()
		{
			return Observable.WhenAll(
				AcAudioManager.LoadCommonAsObservable(),
						 AcAudioManager.LoadSEAsObservable("main"),
						 AcAudioManager.LoadVoiceAsObservable("main")
			);
		}

		/**
         * 初期化
         */
		private void init()
		{
			// プロフィールを描画
			profileControl.Init();
			// SNSを描画
			sNSViewControl.Init();

			// ゲームステータスに戦闘/ホーム画面限定のルールを格納されている可能性があるので、
			// 初期化しておく
			AcGameStatus.ResetHomeCustomRule();
			// Clears the battle mode as well as the home rule, so a mode set by a previous battle
			// does not leak into home screens.
			AcGameStatus.ResetBattleMode();

			// Easy Save Checker
			ES2Settings settings = new ES2Settings();

			// USER_SNO取得
			settings.fileMode = ES2Settings.ES2FileMode.Create;
			// These ES2 settings store values in PlayerPrefs. In this method they are used only
			// for the USER_SNO key.
			settings.saveLocation = ES2Settings.SaveLocation.PlayerPrefs;

			Singleton<SignalStatus>.Instance.SetActive(true);

			// Frees assets left unreferenced by the previous scene before the main screen builds.
			UnityEngine.Resources.UnloadUnusedAssets();

			// A null user means nobody is logged in yet, so a login path runs. Otherwise the scene
			// was re-entered, for example after a battle, and goes straight to rematch or the home
			// screen.
			if (Singleton<AcGameStatus>.Instance.user == null)
			{
				Singleton<ProfileControl>.Instance.ShowTrackingNumber();
				string sno = string.Empty;
				// Build index 0 logs in through AcLoginManager (realLogin). Any other scene
				// derives a sno locally and authenticates directly.
				if (SceneManager.GetActiveScene().buildIndex == 0)    // スプラッシュシーンの場合
				{
					// HSPを使う
					Singleton<AcGameStatus>.Instance.UseHsp = true;

					// Android 端末 - GooglePlayGameの自動ログインが行われた場合、データが差し替わるため、GooglePlayGameの自動ログインを失敗させる。
					if (AcSave.LoadIsShowGameCenterLogin() && AcHspData.LoadLoginType() == EHspLoginType.Google)  // 初回起動 - Toggleが Off になってなかった場合の対処
					{
						// The flag is cleared first so the choice dialog appears only once.
						// Returning here leaves the login to the dialog's buttons, which call
						// realLogin or reset.
						AcSave.SaveIsShowGameCenterLogin(false);
						showAndroidDialog();
						return;
					}

					realLogin();
				}
				else
				{
					LcAssetBundleLoaderEx.Instance.IsApplicationReady = true;
					// Priority of the sno: the logged-in member number, then a saved USER_SNO,
					// then a newly generated one.
					if (HSPCore.IsLoggedIn && HSPCore.GetInstance().GetMemberNo() != 0)
					{
						sno = HSPCore.GetInstance().GetMemberNo().ToString();
					}
					else if (ES2.Exists("USER_SNO", settings))
					{
						Debug.Log("SNOあり");
						sno = ES2.Load<string>("USER_SNO", settings);
					}
					else
					{
						Debug.Log("SNOなし");
						// The "N" format gives 32 hex digits without dashes; the first 10 are kept
						// and upper-cased, e.g. "3f2504e04f..." becomes "3F2504E04F". Saving it
						// keeps the same sno on later launches.
						sno = System.Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
						ES2.Save<string>(sno, "USER_SNO", settings);
					}

					LoginRequest(sno);
				}
			}
			else
			{
				if (Singleton<AcGameStatus>.Instance.IsRequestRematch())
				{
					ShowRematch();
				}
				else
				{
					ShowMainInit();
				}
			}
		}

		/// <summary>
		/// Every outcome either reaches LoginRequest or comes back here. Some come back at once,
		/// others through a dialog button, so this method acts as a retry loop driven by callbacks.
		/// </summary>
		private void realLogin()
		{
			AcLoginManager.Login((arg1, arg2, errorCode, type) =>
			{
				if (arg1)
				{
					// During maintenance a successful login is not used; realLogin is called again
					// immediately, without a dialog or delay.
					if (AcHspManager.isHspMaintance())
					{
						realLogin();
						return;
					}
					// The resume callback makes OnLogin receive later re-logins. The maintenance
					// callback clears itself, drops the user and reloads Main, so init takes the
					// login path again.
					AcHspManager.SetResumeCallback(this);
					AcHspManager.SetMaintanceCallback((resultCode) =>
					{
						AcHspManager.SetMaintanceCallback(null);
						Singleton<AcGameStatus>.Instance.user = null;
						Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");    // ログイン時のリトライ
					});
					// The asset loader is marked ready only once login has succeeded, just before
					// authenticating with the member number.
					LcAssetBundleLoaderEx.Instance.IsApplicationReady = true;
					string sno = HSPCore.GetInstance().GetMemberNo().ToString();
					LoginRequest(sno);
				}
				else
				{
					// ログイン処理に失敗
					if (AcHspManager.isNeedClinetUpdate())// クライアントバージョンが古い
					{
						// An outdated client and maintenance are both retried at once, before the
						// error code is looked at.
						realLogin();
						return;
					}
					if (AcHspManager.isHspMaintance())
					{
						realLogin();
						return;
					}
					// Each listed code shows a one-button dialog whose OK retries. Any other code
					// falls to default, where the dialog depends on the provider type.
					switch (errorCode)
					{
						case 16389:           //リンク前ログイン状態
							Singleton<MainControl>.Instance.ShowConfirmDialog2(
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN00),
								() =>
								{
									realLogin();
								},
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00));
							break;

						case 4098:         //サーバとの通信がタイムアウト
							Singleton<MainControl>.Instance.ShowConfirmDialog2(
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_TIMEOUT),
								() =>
								{
									realLogin();
								},
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00));
							break;

						case 4097:                  //通信失敗
							Singleton<MainControl>.Instance.ShowConfirmDialog2(
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_CONNECTION_FAIL),
								() =>
								{
									realLogin();
								},
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00));
							break;

						case 65537:            //認証に失敗
							Singleton<MainControl>.Instance.ShowConfirmDialog2(
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_AUTH_ERROR),
								() =>
								{
									realLogin();
								},
								SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00));
							break;

						default:
							// Non-guest accounts get a second button that starts the reset
							// confirmation chain (showResetDialog, then resetWarn, then reset).
							// Guests only get a retry.
							if (type != HSPCore.HSPOAuthProviderType.GUEST)
							{
								Singleton<MainControl>.Instance.ShowConfirmCancelDialog(
									SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
									SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN00),
									() =>
									{
										realLogin();
									},
									SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00),
									SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON01),
									() =>
									{
										showResetDialog();
									});
							}
							else
							{
								Singleton<MainControl>.Instance.ShowConfirmDialog2(
									SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
									SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_GUEST_NO_LOGIN00),
									() =>
									{
										realLogin();
									},
									SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00));
							}
							break;
					}
				}
			}, false);
		}

		/// <summary>
		/// First of two confirmations before the account is reset. Cancelling at either step goes
		/// back to realLogin.
		/// </summary>
		private void showResetDialog()
		{
			Singleton<MainControl>.Instance.ShowConfirmCancelDialog(
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN01),
				() =>
				{ //OK
					resetWarn();
				},
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00),
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON01),
				() =>
				{//キャンセル
					realLogin();
				});
		}

		/// <summary>
		/// Offered once on first launch when the saved login type is EHspLoginType.Google. One
		/// choice logs in as before; the other resets and starts a fresh account.
		/// </summary>
		private void showAndroidDialog()
		{
			Singleton<MainControl>.Instance.ShowConfirmCancelDialog(
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN02),
				() =>
				{ //ゲーム開始
					realLogin();
				},
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00),
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON01),
				() =>
				{ //新規アカウントを作りたい
					reset();
				});
		}

		/// <summary>
		/// Final warning before reset. OK resets; cancel retries the normal login.
		/// </summary>
		private void resetWarn()
		{
			Singleton<MainControl>.Instance.ShowConfirmCancelDialog(
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.Check),
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_OVERRIDE_WARNING),
				() =>
				{ //OK
					reset();
				},
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00),
				SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON01),
				() =>
				{//キャンセル
					realLogin();
				});
		}

		/// <summary>
		/// Clears the stored login type and the current user before logging in again, so the next
		/// login does not reuse the previous account type.
		/// </summary>
		private void reset()
		{
			AcHspData.ResetHspLoginType();
			Singleton<AcGameStatus>.Instance.user = null;
			realLogin();
		}

		/// <summary>
		/// Called for logins registered through SetResumeCallback(this). A failure or maintenance
		/// in the Main scene clears the user and callback and reloads Main. In other scenes a
		/// failure is ignored.
		/// </summary>
		public void OnLogin(HSPResult result, bool isPlayable)
		{
			Scene scene = SceneManager.GetActiveScene();
			if (result.GetCode() != 0 || AcHspManager.isHspMaintance())
			{
				if (scene.name.Equals("Main"))
				{
					Singleton<AcGameStatus>.Instance.user = null;
					AcHspManager.SetResumeCallback(null);
					Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Main");    // レジューム時のリトライは無し
					return;
				}
			}

			// Only a successful re-login asks for pending item deliveries.
			if (result.GetCode() == 0)
			{
				HSPItemDelivery.RequestItemDelivery(this);
			}
		}

		public PlayerInfo PlayerInfo()
		{
			return profileControl.PlayerInfo();
		}

		// ログイン成功時
		public void Login(int userId)
		{
			ReqLogin req = new ReqLogin();
			req.userId = userId;

			// Device info is saved and sent only while no HomeDeviceInfo value exists. The server
			// receives it once per save data, and later logins send no deviceInfo.
			string deviceInfo = "" + SystemInfo.deviceModel + ":" + SystemInfo.operatingSystem;

			if (!AcSave.ExistsHome(ESaveId.HomeDeviceInfo))
			{
				AcSave.SaveHomeValue(ESaveId.HomeDeviceInfo, deviceInfo);

				req.deviceInfo = new ReqLogin.DeviceInfo();
				req.deviceInfo.deviceModel = SystemInfo.deviceModel;
				req.deviceInfo.operatingSystem = SystemInfo.operatingSystem;
			}

			ObservableSocket.Request(req).Subscribe((ResLogin res) =>
			 {
				 // On maintenance the screen is opened only to show the maintenance dialog. None
				 // of the response's user data is applied.
				 if (res.isMaintenance)
				 {
					 Singleton<AcSceneManager>.Instance.PlayOpenTransition();
					 Singleton<WindowsManager>.Instance.Get<MaintenanceDialog>().Open();
					 return;
				 }

				 Singleton<AcGameStatus>.Instance.userSno = res.user.sno;
				 Singleton<AcGameStatus>.Instance.userId = res.user.userId;
				 Singleton<AcGameStatus>.Instance.userName = res.user.name;
				 Singleton<AcGameStatus>.Instance.user = res.user;

				 // The phrase list is cleared and refilled instead of merged, so it matches the
				 // server copy exactly.
				 ObservableUserData.PhraseList.List().Clear();
				 ObservableUserData.PhraseList.AddAll(res.user.phrase);

				 ObservableUserData.User = res.user;

				 // Cleared before the null checks, so a response without a list leaves it empty
				 // rather than stale.
				 ObservableUserData.LimitedPurchaseList.Clear();
				 if (null != res.user && null != res.user.limitedPurchaseList)
				 {
					 ObservableUserData.LimitedPurchaseList.AddRange(res.user.limitedPurchaseList);
				 }

				 // An empty URL keeps the asset server address already set, which may be the one
				 // from ResAuth.
				 if (!string.IsNullOrEmpty(res.assetBundleServerUrl))
				 {
					 LcAssetBundleLoaderEx.Instance.ServerBaseUrl = res.assetBundleServerUrl;
				 }

				 // The tutorial check reads AcGameStatus.tutorials, which is only current after
				 // GetTutorialProgress emits. The branch therefore runs inside this subscription.
				 AcTutorialManager.Instance.GetTutorialProgress().Subscribe(_ =>
				  {
					  // チュートリアルが終わっているのか
					  if (Singleton<AcGameStatus>.Instance.tutorials.Contains(1000))
					  {
						  // アカウント制限中のプレイヤーであるのか
						  if (res.user.restrictStatus > 0)
						  {
							  Singleton<AcSceneManager>.Instance.PlayOpenTransition();
							  Observable.WhenAll(ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN)).Subscribe(__ =>
							  {
								  Singleton<WindowsManager>.Instance.Show<Main.Windows.Restricting>(() =>
								  {
									  LoadMinimum().Subscribe(_2 =>
									  {
										  homeUtil.PlaySystemVoice(SoundSystemVoice.VO_SYS_MENU_WELCOME00);
									  });

									  ShowMainInit();
								  });
							  }).AddTo(gameObject);
						  }
						  else
						  {
							  // The welcome voice waits for the audio loads, but ShowMainInit
							  // starts at once without waiting for them.
							  LoadMinimum().Subscribe(_2 =>
							  {
								  homeUtil.PlaySystemVoice(SoundSystemVoice.VO_SYS_MENU_WELCOME00);
							  });
							 
							  ShowMainInit();
						  }
					  }
					  else
					  {
						  ChangeTutorialScene(res);
					  }
				  });
			}, (Exception e) =>
			 {
				 // A failed login request ends here silently: no dialog and no retry.
				 return;
			 });
		}

		public void ChangeTutorialScene(ResLogin resLogin = null)
		{
			// Card, deck and hero data must all arrive before the tutorial battle is built,
			// because it reads the hero list and battle deck 0.
			var task = Observable.WhenAll(
				ObservableUserData.GetCard(true),
				ObservableUserData.GetDeck(true),
				ObservableUserData.GetHero(true));

			task.Subscribe(_ =>
			{
				// Input stays blocked because the scene is about to change. Nothing here clears
				// the block.
				Singleton<MainControl>.Instance.SetBlocking(true);
				Singleton<MainControl>.Instance.HeroManager.DestroyHeroModel();
				int heroId = ObservableUserData.User.mainHeroId;
				HeroInfo heroinfo = ObservableUserData.Hero.Get(heroId);
				Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Tutorial;
				// The tutorial uses the main hero, that hero's costume and battle deck 0. The hero
				// must be present in ObservableUserData.Hero for costumeNo to be read.
				Singleton<AcGameStatus>.Instance.tutorialGame = new AcGameStatus.TutorialGame(heroId, heroinfo.costumeNo,ObservableUserData.BattleDeck(0));
				Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");
			});
		}

		public void LoginRequest(string sno)
		{
			// The sno is stored before the request, so it is set even if authentication fails.
			Singleton<AcGameStatus>.Instance.userSno = sno;

			ReqAuth req = new ReqAuth();
			req.sno = sno;
			req.version.AddRange(Singleton<AcGameStatus>.Instance.GetVersion());
			// The one-time ticket is taken from AcHspManager at request time. For the local sno
			// path it is whatever the manager currently holds.
			req.protoVer = 2;
			req.onetiemPass = AcHspManager.GetTicket();
			ObservableSocket.Request(req).Subscribe((ResAuth res) =>
			{
				Singleton<AcGameStatus>.Instance.ServerRevision = res.serverRevision;
				Singleton<AcGameStatus>.Instance.WebViewUrl = res.webViewUrl;

				if (!string.IsNullOrEmpty(res.assetBundleServerUrl))
				{
					LcAssetBundleLoaderEx.Instance.ServerBaseUrl = res.assetBundleServerUrl;
				}

				// A registered user goes on to Login with the returned userId. An unregistered one
				// sees the sign-up control and the opening transition.
				if (res.isRegisterd)
				{
					// サインアップ登録済みであるならば
					if (AcSave.LoadIsShowGameCenterLogin() && AcHspData.LoadLoginType() == EHspLoginType.Guest)  // 初回起動 - Toggleが Off になってなかった場合の対処
					{
						//ゲームセンターログインの為、認証を行わない
					}
					else
					{
						// The authentication result does not gate login: Login is called right
						// after, without waiting for this callback.
						AcAchievementManager.Authenticate((arg3) =>
						{
							if (arg3)
							{
								//ゲームセンターで認証完了
							}
						});
					}
					Login(res.userId);
				}
				else
				{
					// サインアップ未登録であるならば
					signUpControl.SetVisible(true);
					Singleton<AcSceneManager>.Instance.PlayOpenTransition();
				}
			}, (Exception e) =>
			{
				// error
				return;
			});
		}

		public void ShowMainInit()
		{
			// A pending competition room changes the flow. The opening transition is skipped, no
			// voice group is set, and the room's top screen opens instead.
			var isMoveToCompe = (Singleton<AcGameStatus>.Instance.compeRoom != null);
			Singleton<SignalStatus>.Instance.SetActive(true);

			// Order: the main hero model loads, then the opening transition plays (skipped for
			// competition), then tutorials and the footer's initial view follow.
			heroManager.LoadInitAsObservable(ObservableUserData.User.mainHeroId).SelectMany(_ => isMoveToCompe ? Observable.Return<Unit>(Unit.Default) : Singleton<AcSceneManager>.Instance.PlayOpenTransitionAsObservable()).Subscribe(_ =>
			{
				AcTutorialManager.Instance.PlayAllHomeTutorial();
				if (Singleton<AcGameStatus>.Instance.menuDestination != AcGameStatus.EMenuDestination.Challenge &&
				   Singleton<AcGameStatus>.Instance.battleMode != AcGameStatus.EBattleMode.Trial &&
				   isMoveToCompe == false)
				{
					// The home voice group is set only for a plain return home, not for challenge,
					// trial or competition arrivals.
					SNSViewControl.Home.PlayVoiceGroupId = 80;
				}

				Singleton<FooterMenu>.Instance.ShowInitViewAsObservable().Subscribe(v =>
				{
					if (Singleton<AcGameStatus>.instance.menuDestination == AcGameStatus.EMenuDestination.Challenge)
					{
						// The single-battle menu opens for the challenge destination only when
						// CanPlayCompetitionBattleOnly is false; otherwise the initial view stays.
						if (CacheData.ObservableUserData.CanPlayCompetitionBattleOnly() == false){
						Singleton<MainControl>.Instance.Args().BattleViewMode = Main.Common.BattleViewMode.SINGLE;
						Singleton<MainControl>.Instance.Args().SingleHeroId = Singleton<AcGameStatus>.instance.singleGame.heroId;
						Singleton<FooterMenu>.Instance.ShowBattleMenu(true,false,true);

						}
					}
					else if (Singleton<AcGameStatus>.Instance.battleMode == AcGameStatus.EBattleMode.Trial)
					{
						Singleton<FooterMenu>.Instance.ShowCardMenu(true);
					}
					else if(isMoveToCompe)
					{
						Singleton<Main.Competition.CompeMenuManager>.Instance.ShowTop(true,Singleton<AcGameStatus>.Instance.compeRoom.roomId);
						// Cleared after use so the next ShowMainInit takes the normal home path.
						Singleton<AcGameStatus>.Instance.compeRoom = null;
					}

					Singleton<ProfileControl>.Instance.HideTrackingNumber();
				},
				e =>
				{
				});

				// Pending item deliveries are requested each time the home screen is entered, in
				// addition to resume.
				HSPItemDelivery.RequestItemDelivery(this);

				// A cached error report is sent only when the global handler exists.
				if (Singleton<GlobalExceptionHandler>.IsValid)
				{
					Singleton<GlobalExceptionHandler>.Instance.TrySendCachedErrorReport();
				}

			},
			e =>
			{
				return;
			});
		}

		/// <summary>
		/// The result screen asked for the same battle again (the flag is used once). A single,
		/// trial or tutorial battle keeps its data in AcGameStatus and starts again at once; a
		/// multi battle needs a new match, so Main opens on the battle menu.
		/// </summary>
		public void ShowRematch()
		{
			Singleton<AcGameStatus>.Instance.SetIsRequestRematch(false);
			AcGameStatus.EBattleMode mode = Singleton<AcGameStatus>.Instance.battleMode;
			if (mode == AcGameStatus.EBattleMode.Single || mode == AcGameStatus.EBattleMode.Trial || mode == AcGameStatus.EBattleMode.Tutorial)
			{
				Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");
				return;
			}
			Singleton<SignalStatus>.Instance.SetActive(true);
			// The multi-battle path loads the hero and plays the opening like ShowMainInit, then
			// goes straight to the battle menu without tutorials, voice or item-delivery requests.
			heroManager.LoadInitAsObservable(ObservableUserData.User.mainHeroId).SelectMany(_ => Singleton<AcSceneManager>.Instance.PlayOpenTransitionAsObservable()).Subscribe(_ =>
			{
				Singleton<FooterMenu>.Instance.ShowInitViewAsObservable().Subscribe(v =>
				{
					Singleton<FooterMenu>.Instance.ShowBattleMenu(true);
				});
			});
		}

		public void ShowMain(bool b)
		{
		}

		/// <summary>
		/// chache, gameで使う
		/// </summary>
		/// <returns></returns>
		public bool isVisibleMain()
		{
			// True only when no content view is open and neither the general nor the socket block
			// is active.
			return this.currentView == null && !IsBlocking();
		}

		/**
         * ウィンドウモードの表示切替
         */
		public void ShowWindowMode(bool windowmode, bool hideBottom, bool hideCurrentView)
		{
			// Window mode toggles the window block. Footer buttons are hidden or restored only
			// when asked and when the current view shows a back button.
			blockingByWindow.SetBlock(windowmode);

			if (hideBottom && this.currentView != null && !this.currentView.hideBackButton)
			{
				// The stack depth is passed so the footer can lay out the buttons for the current
				// navigation depth.
				Singleton<FooterMenu>.Instance.SetVisibleButtonsPanel(!windowmode, viewStack.Count);
			}

			// すでに表示しているSubViewを消す
			if (hideCurrentView)
			{
				this.currentView.Hide(windowmode);
			}
		}

		public bool IsOpenedModalDialog()
		{
			// Only the most recently shown dialog is tracked, so this reflects that one dialog.
			if (currentDialog == null)
			{
				return false;
			}
			return currentDialog.gameObject.activeSelf;
		}

		/**
         * モーダル用ウィンドウを閉じる
         */
		public void CloseModalDialog()
		{
			if (currentDialog != null)
			{
				// A waiting dialog is aborted before hiding, so its abort action runs. Plain
				// dialogs are only hidden.
				if (currentDialog.GetComponent<WaitingDialogHelper>() != null)
				{
					currentDialog.GetComponent<WaitingDialogHelper>().Abort();
				}

				currentDialog.Hide();
				currentDialog = null;
			}
		}

		public void CloseWaitingModalDialog()
		{
			// Leaves information and confirm dialogs open; only a tracked waiting dialog is
			// aborted and closed. OnApplicationPause relies on this.
			if (currentDialog != null)
			{
				if (currentDialog.GetComponent<WaitingDialogHelper>() != null)
				{
					currentDialog.GetComponent<WaitingDialogHelper>().Abort();
					currentDialog.Hide();
					currentDialog = null;
				}
			}
		}

		/**
         * 一番最初(メインメニュー一覧)を描画
         */
		private void ShowMainOnBack()
		{
			// Returns to the main menu state: hides the current view and its banner, clears
			// currentView and makes the profile visible again.
			currentView.SetVisible(FadeType.BACKWARD_OUT);
			if (currentView.withBanner != null)
			{
				currentView.withBanner.SetVisible(FadeType.BACKWARD_OUT);
			}

			currentView = null;

			if (!profileControl.IsVisible())
			{
				profileControl.SetVisible(true);
			}

			ShowMain(true);
		}

		#region ボタンイベント

		/**
         * フッターの内容を押された
         */
		public void OnClickFotterButton(MainContentView topView = null)
		{
			// Footer navigation is ignored while the current view hides its back button, and also
			// when the requested top view is already current.
			if (this.currentView != null && this.currentView.hideBackButton == true)
			{
				return;
			}
			if (topView != null && topView == this.currentView)
			{
				return;
			}
			// From the main menu state the top view opens directly, without touching the stack.
			if (this.currentView == null)
			{
				if (topView != null)
				{
					topView.ShowNoStack();
				}
			}
			else
			{
				// Input stays blocked until the current view and every stacked view have run
				// OnBackButton, so no tap lands mid-unwind.
				SetBlocking(true);
				this.currentView.OnBackButton(null).Subscribe(b =>
				{
					List<UniRx.IObservable<bool>> observables = new List<UniRx.IObservable<bool>>();

					// The stack is emptied top first. For a stack [A, B] under current C, C backs
					// out first, then B and A; the requested top view opens with an empty stack.
					while (viewStack.Count > 0)
					{
						observables.Add(viewStack.Pop().OnBackButton(null));
					}
					if (observables.Count > 0)
					{
						Observable.WhenAll(observables).Subscribe(_ =>
						   {
							   SetBlocking(false);
							   if (topView != null)
							   {
								   topView.ShowNoStack();
							   }
						   });
					}
					else
					{
						SetBlocking(false);
						if (topView != null)
						{
							topView.ShowNoStack();
						}
					}
				}, e =>
				{
					// An error from the current view's back handler still releases the block, but
					// the top view is not shown.
					SetBlocking(false);
					return;
				});
			}
		}

		/**
         * バックボタンを押された
         */
		public void OnClickBackButton()
		{
			// A hidden back button blocks the back key unless BtnBack2BtnOther is set on the view.
			if (this.currentView != null && this.currentView.hideBackButton == true && currentView.BtnBack2BtnOther == false)
			{
				return;
			}

			if (this.currentView != null)
			{
				MainContentView prev = null;
				// The view that would be returned to is peeked, not popped, so the stack is
				// untouched if OnBackButton answers false.
				if (this.viewStack.Count > 0)
				{
					prev = this.viewStack.Peek();
				}
				this.currentView.OnBackButton(prev).Subscribe(r =>
				 {
					 if (r)
					 {
						 currentView.OnBackPrev();
						 // An empty stack sends the footer back to its initial view; otherwise
						 // BackwardView pops and shows the previous view.
						 if (viewStack.Count == 0)
						 {
							 Singleton<FooterMenu>.Instance.ShowInitView();
						 }
						 else
						 {
							 BackwardView();
						 }
					 }
				 });
			}
		}

		public virtual void ForwardView(MainContentView nextView, bool stack = true)
		{
			if (nextView == null)
			{
				return;
			}
			// Going to the view already shown refreshes it through OnSameViewGo and leaves the
			// stack and counters alone.
			if (this.currentView == nextView)
			{
				// すでにその画面が表示されている場合は再描画
				nextView.OnSameViewGo();
				return;
			}

			// From the main menu nothing is pushed; the first content view becomes the stack's
			// base, with an empty stack beneath it.
			if (this.currentView == null)
			{
				//  メインメニュー状態ならば
				nextView.SetVisible(FadeType.FOWARD_IN);
				if (nextView.withBanner != null)
				{
					nextView.withBanner.SetVisible(FadeType.FOWARD_IN);
				}
				Singleton<MainControl>.Instance.ShowMain(false);
			}
			else
			{
				// elementListView,elementControl等を表示する場合
				nextView.SetVisible(FadeType.FOWARD_IN);
				WithBannerView(currentView.withBanner, FadeType.FOWARD_OUT, nextView.withBanner, FadeType.FOWARD_IN);

				currentView.SetVisible(FadeType.FOWARD_OUT);

				// With stack false the outgoing view is not pushed, so back navigation skips it.
				if (stack)
				{
					viewStack.Push(currentView);
				}
			}
			currentView = nextView;
			viewChangedSubject2.Value = currentView;
			Singleton<FooterMenu>.Instance.SetFotterButtonsPanel(viewStack.Count);
			// The counter reaches 21 on the 21st forward move, triggers an asset unload and
			// restarts at 0. Unloads therefore happen every 21 forward navigations.
			displayCnt++;
			if (displayCnt > 20)
			{
				UnityEngine.Resources.UnloadUnusedAssets();
				displayCnt = 0;
			}
		}

		/// <summary>
		/// If skip is not smaller than the stack size, the stack is cleared and the visible view
		/// stays unchanged. Example: stack [A, B, C] with C on top and skip 1 pops C and then shows
		/// B, leaving [A].
		/// </summary>
		public virtual void BackwardView(int skip)
		{
			if (viewStack.Count <= skip)
			{
				viewStack.Clear();
			}
			else
			{
				for (int i = 0; i < skip; i++)
				{
					this.viewStack.Pop();
				}

				//bottomviewを表示
				BackwardView();
			}
		}

		/// <summary>
		/// Requires a non-empty stack and a current view. The popped view gets BeforeDisplayOnBack
		/// with the outgoing view before either fade starts.
		/// </summary>
		public virtual void BackwardView()
		{
			var nextView = this.viewStack.Pop();
			nextView.BeforeDisplayOnBack(currentView);
			currentView.SetVisible(FadeType.BACKWARD_OUT);
			nextView.SetVisible(FadeType.BACKWARD_IN);
			WithBannerView(currentView.withBanner, FadeType.BACKWARD_OUT, nextView.withBanner, FadeType.BACKWARD_IN);

			currentView = nextView;
			viewChangedSubject2.Value = currentView;
			Singleton<FooterMenu>.Instance.SetFotterButtonsPanel(viewStack.Count);
		}

		public void ShowContentView(MainContentView nextView)
		{
			_ShowContentView(nextView, true);
		}

		public void ShowContentViewNoStack(MainContentView nextView)
		{
			_ShowContentView(nextView, false);
		}

		private void _ShowContentView(MainContentView nextView, bool stack)
		{
			// Input is blocked until BeforeDisplay answers, and the shared arguments are cleared
			// for each new request.
			this.blocking.SetBlock(true);
			mainViewArgs.Clear();
			if (nextView.UseMainArgs())
			{
				// Views that use the shared MainViewArgs wait for OnReady, so callers can fill
				// Args() after calling this method.
				mainViewArgs.OnReady().Subscribe(_ =>
					{
						__ShowContentView(nextView, stack);
					});
			}
			else
			{
				__ShowContentView(nextView, stack);
			}
		}

		private void __ShowContentView(MainContentView nextView, bool stack)
		{
			nextView.BeforeDisplay(currentView).Subscribe(r =>
			{
				if (r)
				{
					ForwardView(nextView, stack);

					viewChangedSubject.OnNext(Unit.Default);
					viewChangedSubject.OnCompleted();
				}
				else
				{
					// A refused view from the main menu state restores the profile and footer
					// buttons, which the caller may have hidden.
					if (currentView == null)
					{
						Singleton<ProfileControl>.Instance.SetVisible(true);
						Singleton<FooterMenu>.Instance.SetVisibleButtons(true);
					}
				}

				// The block is released on both accept and refuse, and also in the error handler
				// below.
				this.blocking.SetBlock(false);

			}, e =>
			{
				this.blocking.SetBlock(false);
			},
			() =>
			{
			});
		}

		#endregion

		#region MainContentViewの連動

		/// <summary>
		/// バナー表示の連動
		/// </summary>
		/// <param name="outBanner"></param>
		/// <param name="outType"></param>
		/// <param name="inBanner"></param>
		/// <param name="inType"></param>
		private void WithBannerView(MainContentView outBanner, FadeType outType, MainContentView inBanner, FadeType inType)
		{
			// A banner shared by both views stays as it is. A lone incoming banner is shown only
			// if hidden, and a lone outgoing banner is hidden only if visible.
			if (inBanner == null && outBanner == null)
			{
				return;
			}
			else if (inBanner != null && outBanner != null)
			{
				if (inBanner == outBanner)
				{
					// 何もしない
				}
				else
				{
					outBanner.SetVisible(outType);
					inBanner.SetVisible(inType);
				}
			}
			else if (outBanner == null && inBanner != null)
			{
				if (!inBanner.IsVisible)
				{
					inBanner.SetVisible(inType);
				}
			}
			else if (outBanner != null && inBanner == null)
			{
				if (outBanner.IsVisible)
				{
					outBanner.SetVisible(outType);
				}
			}
		}

		#endregion

		#region ブロック処理

		/**
         * ブロック
         */
		public void SetBlocking(bool b)
		{
			blocking.SetBlock(b);
		}

		/**
         * ブロック
         */
		public void SetBlockByTween(float blocktime)
		{
			// The general block is delegated to BlockInput with a duration instead of an explicit
			// release.
			blocking.SetBlockByTween(blocktime);
		}

		/**
         * ブロック中かどうかを判定する
         */
		public bool IsBlocking()
		{
			// The window block is not included, so window mode alone does not count as blocking
			// here.
			return blocking.IsBlocking() || blockingBySocket.IsBlocking();
		}

		#endregion

		#region 対戦関係

		public void OpenBattleFromInvite()
		{
			ShowMain(false);
		}

		#endregion

		public MainViewArgs Args()
		{
			return mainViewArgs;
		}

		#region
		/// <summary>
		/// Serialized, so the navigation count shows in the inspector. Start resets it to 0.
		/// </summary>
		[SerializeField]
		private int displayCnt;

		private MainContentView currentView;

		private Stack<MainContentView> viewStack;

		private MainViewArgs mainViewArgs;

		/// <summary>
		/// Holds only the last dialog shown; showing another replaces the reference without hiding
		/// the earlier one.
		/// </summary>
		private Dialog currentDialog;

		public void ShowInfomationDialog(string title, string message, Action okAction = null, string okName = null)
		{
			// Registers the prefab as a template under its own name once, on first use.
			if (!Dialog.Templates.Exists(InfomationDialog.name))
			{
				Dialog.Templates.Add(InfomationDialog.name, InfomationDialog, true);
			}

			var dialog = Dialog.Template(InfomationDialog.name);
			dialog.GetComponent<InformationDialogHelper>().Ready(okAction, okName);
			// The dialog gets a black backdrop at 10% opacity and is placed on dialogViewCanvas.
			dialog.Show(title, message, null, null, null, null, true, null, new Color(0f, 0f, 0f, 0.1f), dialogViewCanvas);
			dialog.DefaultButton.gameObject.SetActive(true);
			currentDialog = dialog;
		}

		public void ShowConfirmDialog(string title, string message, Action okAction, string okName = null, string cancelName = null, Action cancelAction = null)
		{
			if (!Dialog.Templates.Exists(ConfirmDialog.name))
			{
				Dialog.Templates.Add(ConfirmDialog.name, ConfirmDialog, true);
			}

			var dialog = Dialog.Template(ConfirmDialog.name);
			dialog.GetComponent<ConfirmDialogHelper>().Ready(okAction, okName, cancelName, null);
			dialog.Show(title, message, null, null, null, null, true, null, new Color(0f, 0f, 0f, 0.1f), dialogViewCanvas);
			dialog.DefaultButton.gameObject.SetActive(true);
			currentDialog = dialog;
		}

		public void ShowConfirmCancelDialog(string title, string message, Action okAction, string okName = null, string cancelName = null, Action cancelAction = null)
		{
			if (!Dialog.Templates.Exists(ConfirmDialog.name))
			{
				Dialog.Templates.Add(ConfirmDialog.name, ConfirmDialog, true);
			}

			var dialog = Dialog.Template(ConfirmDialog.name);
			// The only confirm variant that hands the cancel action to the helper, so the second
			// button can run code. The login dialogs use it for their reset and retry choices.
			dialog.GetComponent<ConfirmDialogHelper>().Ready(okAction, okName, cancelName, cancelAction);
			dialog.Show(title, message, null, null, null, null, true, null, new Color(0f, 0f, 0f, 0.1f), dialogViewCanvas);
			dialog.DefaultButton.gameObject.SetActive(true);
			currentDialog = dialog;
		}

		public void ShowConfirmDialog2(string title, string message, Action okAction, string okName = null)
		{
			if (!Dialog.Templates.Exists(ConfirmDialog2.name))
			{
				Dialog.Templates.Add(ConfirmDialog2.name, ConfirmDialog2, true);
			}

			var dialog = Dialog.Template(ConfirmDialog2.name);
			// No cancel name or action is given, so this dialog offers only the OK path that the
			// login retries use.
			dialog.GetComponent<ConfirmDialogHelper>().Ready(okAction, okName, null, null);
			dialog.Show(title, message, null, null, null, null, true, null, new Color(0f, 0f, 0f, 0.1f), dialogViewCanvas);
			dialog.DefaultButton.gameObject.SetActive(true);
			currentDialog = dialog;
		}

		public void ShowWaitingDialog(string title, string message, Action abortAction, string abortName = null)
		{
			if (!Dialog.Templates.Exists(WaitingDialog.name))
			{
				Dialog.Templates.Add(WaitingDialog.name, WaitingDialog, true);
			}

			var dialog = Dialog.Template(WaitingDialog.name);
			// The helper receives the abort action, which CloseModalDialog and
			// CloseWaitingModalDialog trigger through Abort.
			dialog.GetComponent<WaitingDialogHelper>().Ready(abortAction, abortName);
			dialog.Show(title, message, null, null, null, null, true, null, new Color(0f, 0f, 0f, 0.1f), dialogViewCanvas);
			dialog.DefaultButton.gameObject.SetActive(true);
			currentDialog = dialog;
		}

		public void ShowInfomationDialog(System.Exception e, Action onTapCallback = null)
		{
			// Only ResultException carries a server result code. Any other exception shows nothing
			// and just runs the callback on the next frame.
			Network.WebSocket.ResultException re = e as Network.WebSocket.ResultException;
			if (re == null)
			{
				if (onTapCallback != null)
				{
					Observable.NextFrame().Subscribe(_ => { onTapCallback(); });
				}
				return;
			}

			ObservableMasterData.LoadText(TEXT_GROUP_INDEX.NETWORK).Subscribe(_ =>
			{
				// The message is found by hashing the result code's string form as the key into
				// the NETWORK text group, which must be loaded first.
				string t = AcMasterDataText.GetText(TEXT_GROUP_INDEX.NETWORK, AcMasterDataTextKey.Hash(re.Result().ToString()));
				ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO), t, onTapCallback);
			});
		}

		public void HideWaitingDialog()
		{
			if (currentDialog != null)
			{
				// Unlike CloseWaitingModalDialog, this hides the waiting dialog without calling
				// Abort, so its abort action does not run.
				var waitingDialogHelper = currentDialog.GetComponent<WaitingDialogHelper>();
				if (waitingDialogHelper != null)
				{
					currentDialog.Hide();
					currentDialog = null;
				}
			}
		}

		public UniRx.IObservable<Unit> OnViewChangedAsObservable()
		{
			// Exposes the subject fed by __ShowContentView after a successful forward move.
			return viewChangedSubject;
		}

		public UniRx.IObservable<MainContentView> OnViewChangedAsObservable2()
		{
			// Exposes the current-view property set by both forward and back navigation.
			return viewChangedSubject2;
		}

		#endregion

		/// <summary>
		/// 待機中のアイテム配送処理が発生した場合の処理
		/// </summary>
		/// <param name="result">実行結果</param>
		/// <param name="transactionId">トランザクションID</param>
		/// <param name="itemInfoList">HSP</param>
		/// <param name="receipt">HSP</param>
		public void OnRequestItemDelivery(HSPResult result, long transactionId,
				List<HSPItemDelivery.HSPItemInfo> itemInfoList, string receipt)
		{
			// Resultがnullなら処理しない
			if (result == null) return;

			// The purchase callbacks are registered before OnRequestItemDeliveryEnd receives the
			// delivery result.
			AcHspPurchaseManagerImpl.Initialize();
			AcHspPurchaseManagerImpl.Instance.SetPurchaseInfoCallback((
									   List<HSPItemDelivery.HSPItemInfo> aItemInfoList) =>
			{
			});

			AcHspPurchaseManagerImpl.Instance.SetDgGpPurchaseCallback((AcHspPurchaseManagerImpl.EItemPurchaseDeliveryResult aResult, ResChargeItem r) =>
			{
				// Nullなら処理しない
				if (r == null) return;

				if (aResult == AcHspPurchaseManagerImpl.EItemPurchaseDeliveryResult.SERVER_PURCHASE_SUCCESS)
				{
					//ユーザー情報だけ反映する
					var prev = UserEx.IsPrime(ObservableUserData.User);
					ObservableUserData.User = r.user;
					ObservableUserData.LimitedPurchaseList.Clear();
					if (null != r.user && null != r.user.limitedPurchaseList)
					{
						ObservableUserData.LimitedPurchaseList.AddRange(r.user.limitedPurchaseList);
					}
					if (prev == false && UserEx.IsPrime(r.user))
					{
						Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateTimeReward(false);
					}
					Singleton<MainControl>.Instance.PlayerInfo().UpdateView();

					// ショップ画面にいる時に課金した場合は、在庫を更新
					if (null != viewShop && viewShop.GetType() == typeof(Main.Shop.ShopMenuView))
					{
						(viewShop as Main.Shop.ShopMenuView).refresh();
					}
				}

				//アイテム購入・プライム購入処理
				if (null != r && null != r.successList && 0 < r.successList.Count)
				{
					// Only the first success entry drives the sound, the dialog and the price
					// record, even when several items succeeded.
					int index = 0;
					string itemId = r.successList[index];

					// Without valid purchase master data the method returns before any sound or
					// dialog.
					if (!Singleton<AcMasterDataPurchase>.IsValid)
					{
						return;
					}

					// The price record waits for the purchase master to load; the completion
					// dialog below does not wait for it.
					ObservableMasterData.Load<AcMasterDataPurchase>().Subscribe(v =>
					{
						AnalyzeDeliveryInfoCoroutine(itemId);
					});
					// purchaseType values 10 and 15 take the prime message with its end date; all
					// others show the charged and free balances.
					if (r.purchaseType[index] == 10 ||
						r.purchaseType[index] == 15)
					{
						//プライム購入処理
						AcAudioManager.PlaySe("se_common/pack/se_ui_pay_money00", 0f, 0f, false);
						// The end date is converted from Unix time and formatted as year/month/day
						// and 24-hour time, e.g. "2000/01/31 13:05:00".
						var date = Network.WebSocket.ServerDateTime.FromUnixTime(r.user.primeEndDate).ToString("yyyy/MM/dd HH:mm:ss");
						var informationDialogMessage = System.String.Format(
						   AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_FINISH_PRIME00),
						   date);
						ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_COMPLETION), informationDialogMessage);
					}
					else
					{
						//アイテム購入処理
						AcAudioManager.PlaySe("se_common/pack/se_ui_pay_money00", 0f, 0f, false);
						ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_COMPLETION), System.String.Format(
						   AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PURCHASE_BM_FINISH00), r.user.moneyCharge, r.user.moneyFree));
					}
				}
			});

			// Hands the original delivery result back to the purchase manager after this class has
			// set its callbacks.
			AcHspPurchaseManagerImpl.OnRequestItemDeliveryEnd(result, transactionId, itemInfoList, receipt);
		}

		public void AnalyzeDeliveryInfoCoroutine(string itemId)
		{
			// Runs synchronously despite its name. An unknown item id records nothing, while a
			// found record logs its price twice and saves it as the current charge.
			var record = Singleton<AcMasterDataPurchase>.Instance.GetRecordByItemId(itemId);
			if (record != null)
			{
				FoxUtility.foxRecord(FoxUtility.FoxFlg.PURCHASE, record.price.ToString());
				FoxUtility.foxRecord(FoxUtility.FoxFlg.ACCESS_PURCHASE, record.price.ToString());
				AcSave.SaveCurrentCharge(record.price);
			}
		}

		public bool IsTopViewHome()
		{
			// True when the home top view is either current or anywhere in the back stack.
			return (CurrentView == Singleton<FooterMenu>.Instance.GetTopViewHome() || viewStack.Contains(Singleton<FooterMenu>.Instance.GetTopViewHome()));
		}
	}
}
