/*
 * Drives the boot screen's debug launcher, which picks a server, an SNO or HSP login, a hero and a
 * four-card deck, then opens the Main or Game scene. Awake and Start restore saved toggles, fill
 * the server list, put a placeholder user in the cache, reset the four deck slots to card id 0,
 * and wait for master data before filling the hero and card lists. SetHero and SetCard store a
 * choice in m_heroIdx, m_costumeIdx and m_deck. Each ChangeScene method then fills AcGameStatus
 * for one battle mode, using defaults for anything still 0. Transitions to Main and Game first run
 * _setupServerAddress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UniRx;
using System;
using System.Collections;
using System.Collections.Generic;

public class AcBootSceneManager : MonoBehaviour
{
	/// <summary>
	/// Each entry is label:host:port. Start appends them to the combobox, and _setupServerAddress
	/// splits a selected entry on ':' and takes parts 1 and 2.
	/// </summary>
	private string[] ipList = new string[] {
			"AlphaServer:alpha-cps.example:8080",
			"PromoServer:alpha2-cps.example:8080",
			"TestServer:beta-cps.example:8080",
			"RealServer:cps.example:8080",
			"BUILDサーバ:asset-cps.example:8080",
			"山田PC:10.135.181.164:8080",
			"tanaka:10.135.180.250:8080",
			"共有MAC:10.135.182.6:1443",
			"奥PC1:10.135.181.223:8080",
			"奥PC2:10.135.176.41:8081",
			"suzuki:10.135.181.158:8080",
		};

	[SerializeField]
	Toggle m_tglLocalServer;
	[SerializeField]
	InputField m_ifServerAddress;
	[SerializeField]
	UIWidgets.Combobox m_serverList;
	[SerializeField]
	Button m_serverListButton;
	[SerializeField]
	InputField m_Sno;
	[SerializeField]
	Button m_genSnoButton;
	[SerializeField]
	Toggle m_tglResourcesEmulation;
	[SerializeField]
	Toggle m_tglUseHsp;
	[SerializeField]
	Toggle m_tglUseHspMapping;
	[SerializeField]
	GameObject m_windowBack;
	[SerializeField]
	Button m_heroButton;
	[SerializeField]
	Button[] m_cardButton;
	[SerializeField]
	Button m_trialButton;
	[SerializeField]
	Boot.HeroList m_heroList;
	[SerializeField]
	Boot.CardList m_cardList;
	[SerializeField]
	Text m_revisionText;
	[SerializeField]
	LcWaitReady m_masterReady;

	/// <summary>
	/// Deck shared by every battle mode. Start gives it four cards with id 0, and 0 means the slot
	/// was not chosen, so the launch methods put defaults there.
	/// </summary>
	private structure.BattleDeckInfo m_deck = new structure.BattleDeckInfo();

	/// <summary>
	/// Only the presence of this key matters: ToggleChangeLocalServer adds or deletes it, and Awake
	/// checks HasKey.
	/// </summary>
	private const string m_tglLocalServerSaveKey = "tgl_local_server";
	/// <summary>
	/// A value of 1 means HSP is in use; ChangeSceneMain reads it to choose between HSP login and a
	/// typed SNO.
	/// </summary>
	private const string m_tglUseHspSaveKey = "tgl_use_hsp";
	private const string m_tglUseHspMappingSaveKey = "tgl_use_hsp_mapping";
	/// <summary>
	/// Card slot 0–3 that the next SetCard fills, set by whichever card button was clicked last
	/// through the subscriptions in Start.
	/// </summary>
	private int m_cardIdx;
	/// <summary>
	/// 0 means no hero was chosen; the launch methods then use hero id 40.
	/// </summary>
	private int m_heroIdx;
	private int m_costumeIdx;

	/// <summary>
	/// Set only by the login callback in ToggleChangeUseHsp, so it stays false until that
	/// asynchronous login reports success.
	/// </summary>
	private bool isHspLoginSuccess;

	// 接続サーバ変更
	public void ChangeSceneMain( )
	{
		// Runs before the mode check, so the server choice is stored even when a dialog stops the
		// transition.
		_setupServerAddress();

		if (PlayerPrefs.GetInt(m_tglUseHspSaveKey) == 1 && isHspLoginSuccess)
		{
			// Drops the placeholder user that Start put in the cache before Main loads.
			Main.CacheData.ObservableUserData.User = null;
			Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite("Main");
		}
		else if (PlayerPrefs.GetInt(m_tglUseHspSaveKey) == 1 && !isHspLoginSuccess)
		{
			UIWidgets.Dialog.Template("DialogTemplate").Show("HSPログイン失敗", "HSPログイン失敗.", new UIWidgets.DialogActions { { "閉じる", UIWidgets.Dialog.Close} }, "閉じる", null, null, false, null, null, gameObject.GetComponentInParent<Canvas>());
		}
		else
		{
			// The SNO must be at least 7 characters of letters, digits, '.', '_', '@' or '-'; for
			// example "abc12" fails on length and "abc 1234" fails on the space.
			if (!System.Text.RegularExpressions.Regex.Match(m_Sno.text, @"^[a-zA-Z0-9._@-]+$").Success || m_Sno.text.Length < 7)
			{
				UIWidgets.Dialog.Template("DialogTemplate").Show("情報", "SNOを英数字7文字以上で入力してください.", new UIWidgets.DialogActions { { "閉じる", UIWidgets.Dialog.Close} }, "閉じる", null, null, false, null, null, gameObject.GetComponentInParent<Canvas>());
				return;
			}

			// Stored in PlayerPrefs under USER_SNO so the next Start can put it back in the field.
			ES2Settings settingsSave = new ES2Settings();
			settingsSave.fileMode = ES2Settings.ES2FileMode.Write;
			settingsSave.saveLocation = ES2Settings.SaveLocation.PlayerPrefs;
			ES2.Save(m_Sno.text, "USER_SNO", settingsSave);

			Main.CacheData.ObservableUserData.User = null;
			Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionWhite("Main");
		}
	}

	// 接続サーバ変更
	public void ChangeSceneGame()
	{
		// Builds the single, multi and replay settings at once; this method, ChangeSceneSingle and
		// ChangeSceneReplay differ only in the battleMode they set.
		_setupDebugBattle();
		Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Multi;
		_changeSceneGame();
	}

	// 接続サーバ変更
	public void ChangeSceneSingle()
	{
		_setupDebugBattle();
		Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Single;
		_changeSceneGame();
	}

	// 接続サーバ変更
	public void ChangeSceneTrial()
	{
		// Fills the same defaults as _setupDebugBattle, writing them into m_heroIdx and m_deck,
		// then hands m_deck to a TrialGame instead of building the single, multi and replay
		// settings.
		if (m_heroIdx == 0)
		{
			m_heroIdx = 40;
		}
		if (m_deck.card1.cardId == 0)
		{
			m_deck.card1.cardId = 100001;
		}
		if (m_deck.card2.cardId == 0)
		{
			m_deck.card2.cardId = 100002;
		}
		if (m_deck.card3.cardId == 0)
		{
			m_deck.card3.cardId = 120001;
		}
		if (m_deck.card4.cardId == 0)
		{
			m_deck.card4.cardId = 120002;
		}
		Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Trial;
		AcGameStatus.TrialGame game = new AcGameStatus.TrialGame(m_heroIdx, m_costumeIdx, m_deck);
		game.sourceSceneName = "Boot";
		Singleton<AcGameStatus>.Instance.trialGame = game;

		_changeSceneGame();
	}

	// 接続サーバ変更
	public void ChangeSceneTutorial()
	{
		// Same defaults as ChangeSceneTrial, handed to a TutorialGame instead.
		if (m_heroIdx == 0)
		{
			m_heroIdx = 40;
		}
		if (m_deck.card1.cardId == 0)
		{
			m_deck.card1.cardId = 100001;
		}
		if (m_deck.card2.cardId == 0)
		{
			m_deck.card2.cardId = 100002;
		}
		if (m_deck.card3.cardId == 0)
		{
			m_deck.card3.cardId = 120001;
		}
		if (m_deck.card4.cardId == 0)
		{
			m_deck.card4.cardId = 120002;
		}

		Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Tutorial;
		AcGameStatus.TutorialGame game = new AcGameStatus.TutorialGame(m_heroIdx, m_costumeIdx, m_deck);
		game.tutorialId = -1;
		game.sourceSceneName = "Boot";
		Singleton<AcGameStatus>.Instance.tutorialGame = game;

		_changeSceneGame();
	}

	// 接続サーバ変更
	public void ChangeSceneReplay()
	{
		_setupDebugBattle();
		Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Replay;
		_changeSceneGame();
	}

	// WebViewテストシーンへ遷移
	public void ChangeSceneWebView()
	{
		// Loads the test scene directly, without the transition or _setupServerAddress used by the
		// other scene changes.
		UnityEngine.SceneManagement.SceneManager.LoadScene("webview_test");
	}

	// ローカルサーバチェンジ
	public void ToggleChangeLocalServer()
	{
		// While the local server is on, the address field and list button are locked, and the
		// saved key marks the choice for the next Awake.
		if (m_tglLocalServer.isOn)
		{
			// ローカルサーバとする
			m_ifServerAddress.interactable = false;
			m_serverListButton.interactable = false;

			// 判別用のキーをセット
			if (!PlayerPrefs.HasKey(m_tglLocalServerSaveKey))
			{
				PlayerPrefs.SetInt(m_tglLocalServerSaveKey, 1);
			}
		}
		else
		{
			// ローカルサーバとしない
			m_ifServerAddress.interactable = true;
			m_serverListButton.interactable = true;

			// 判別用のキーを削除
			if (PlayerPrefs.HasKey(m_tglLocalServerSaveKey))
			{
				PlayerPrefs.DeleteKey(m_tglLocalServerSaveKey);
			}
		}
	}

	// アセットバンドルエミュレーションチェンジ
	public void ToggleChangeResourcesEmulation()
	{
		LcAssetBundleLoaderEx.Instance.IsEnableResourceEmulatation = m_tglResourcesEmulation.isOn;
	}

	//toggle of using hsp or not
	public void ToggleChangeUseHsp()
	{
		if (m_tglUseHsp.isOn)
		{
			// The flag is saved before login finishes, so it reads 1 while login is pending or
			// after it fails; ChangeSceneMain then shows the failure dialog.
			PlayerPrefs.SetInt(m_tglUseHspSaveKey, 1);
			Singleton<AcGameStatus>.Instance.UseHsp = true;

			AcLoginManager.Login((isLoginSuccess, isAlreadyLogined, errCode, type) => {
				if (isLoginSuccess)
				{
					isHspLoginSuccess = true;
					// The HSP member number replaces the SNO text; the SNO format check is not
					// applied on the HSP path.
					m_Sno.text = AcHspManager.GetMemberNo().ToString();
				}
				else
				{
					isHspLoginSuccess = false;
				}
			}, false);
		}
		else
		{
			Singleton<AcGameStatus>.Instance.UseHsp = false;
			PlayerPrefs.SetInt(m_tglUseHspSaveKey, 0);
			// Clears the SNO taken from HSP, so a typed SNO is needed again.
			m_Sno.text = String.Empty;
		}
	}

	//toggle of using hsp mapping or not
	public void ToggleHspMapping()
	{
		if (m_tglUseHspMapping.isOn)
		{
			PlayerPrefs.SetInt(m_tglUseHspMappingSaveKey, 1);
			// Only the flag is stored; this callback ignores the mapping result.
			AcLoginManager.MappingAccount((mappingResult, obj, error)=>{
				return;
			});
		}
		else
		{
			PlayerPrefs.SetInt(m_tglUseHspMappingSaveKey, 0);
		}
	}

	public void SetHero(int heroId, int cosNo, Sprite sprite)
	{
		// Closes the picker overlay, shows the chosen hero's sprite on the hero button and keeps
		// id and costume for the launch methods.
		m_windowBack.SetActive( false );
		m_heroList.gameObject.SetActive( false );
		m_heroButton.gameObject.GetComponent<Image>().sprite = sprite;
		m_heroIdx = heroId;
		m_costumeIdx = cosNo;
	}

	public void SetCard(int cardId, Sprite sprite)
	{
		m_windowBack.SetActive( false );
		m_cardList.gameObject.SetActive( false );
		// m_cardIdx comes from the card button last clicked, so the sprite and deck slot match;
		// e.g. after clicking m_cardButton[2] the id goes to card3.
		m_cardButton[ m_cardIdx ].gameObject.GetComponent<Image>().sprite = sprite;
		switch( m_cardIdx )
		{
		case 0:
			m_deck.card1.cardId = cardId;
			break;
		case 1:
			m_deck.card2.cardId = cardId;
			break;
		case 2:
			m_deck.card3.cardId = cardId;
			break;
		case 3:
			m_deck.card4.cardId = cardId;
			break;
		}
	}
	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Awake()
	{
		// サーバリストの初期化
		m_serverList.Start();

		// ローカルサーバトグルの状態を反映
		if (PlayerPrefs.HasKey(m_tglLocalServerSaveKey))
		{
			// Restores the local server choice from the key's presence; only the address field is
			// locked here.
			m_tglLocalServer.isOn = true;
			m_ifServerAddress.interactable = false;
		}

		// アセットバンドル仮機能を反映
		m_tglResourcesEmulation.isOn = LcAssetBundleLoaderEx.Instance.IsEnableResourceEmulatation;

		// ゲーム始動
		LcAssetBundleLoaderEx.Instance.IsApplicationReady = true;

		// The HSP flag is reset to 0 on each boot, so the toggle starts off and ChangeSceneMain
		// takes the SNO path until HSP is turned on again.
		PlayerPrefs.SetInt(m_tglUseHspSaveKey, 0);
		m_tglUseHsp.isOn = PlayerPrefs.GetInt(m_tglUseHspSaveKey) == 1 ? true : false;
	}

	// Use this for initialization
	void Start()
	{
		m_revisionText.text = Singleton<AcGameStatus>.Instance.Revision;

		string hostname = Singleton<AcGameStatus>.Instance.ServerAddress;
		if (string.IsNullOrEmpty(hostname))
		{
			hostname = "0.0.0.0";
		}
		string address = string.Format("{0}:{1}", hostname, Singleton<AcGameStatus>.Instance.WebSocketPort );
		m_ifServerAddress.placeholder.GetComponent<Text>().text = address;
		// The combobox input shows the current address too, but _setupServerAddress uses the
		// list's selected index, not this text.
		m_serverList.GetComponent<InputField>().text = address;
		m_serverList.ListView.DataSource.AddRange(ipList);

		m_genSnoButton.OnClickAsObservable().Subscribe( _=> {
			// A GUID in "N" form is 32 hex digits; the first 10, uppercased, always pass the SNO
			// check in ChangeSceneMain.
			m_Sno.text = System.Guid.NewGuid().ToString("N").
			Substring(0,10).ToUpper();
		});
		m_heroButton.OnClickAsObservable().Subscribe( _=> {
			m_windowBack.SetActive( true );
			m_heroList.gameObject.SetActive( true );
		});
		// Each card button records its slot before opening the card list, so SetCard knows which
		// deck card to replace.
		m_cardButton[0].OnClickAsObservable().Subscribe( _=> {
			m_cardIdx = 0;
			m_windowBack.SetActive( true );
			m_cardList.gameObject.SetActive( true );
		});
		m_cardButton[1].OnClickAsObservable().Subscribe( _=> {
			m_cardIdx = 1;
			m_windowBack.SetActive( true );
			m_cardList.gameObject.SetActive( true );
		});
		m_cardButton[2].OnClickAsObservable().Subscribe( _=> {
			m_cardIdx = 2;
			m_windowBack.SetActive( true );
			m_cardList.gameObject.SetActive( true );
		});
		m_cardButton[3].OnClickAsObservable().Subscribe( _=> {
			m_cardIdx = 3;
			m_windowBack.SetActive( true );
			m_cardList.gameObject.SetActive( true );
		});

		// Every slot starts at id 0, the marker that the launch methods replace with defaults.
		structure.CardInfo card1 = new structure.CardInfo();
		card1.cardId = 0;
		structure.CardInfo card2 = new structure.CardInfo();
		card2.cardId = 0;
		structure.CardInfo card3 = new structure.CardInfo();
		card3.cardId = 0;
		structure.CardInfo card4 = new structure.CardInfo();
		card4.cardId = 0;
		m_deck.card1 = card1;
		m_deck.card2 = card2;
		m_deck.card3 = card3;
		m_deck.card4 = card4;

		// Placeholder user with id 1; _setupDebugBattle reads it from the cache, giving a room id
		// of "debug_1".
		structure.User user = new structure.User();
		user.userId = 1;
		user.name = "test";
		Main.CacheData.ObservableUserData.User = user;

		///スプラッシュスクリーンが終わるまで待機
		var pauseTime = Time.realtimeSinceStartup;
		// Busy-waits on the main thread while the splash screen shows, for at most about 3 seconds
		// of real time.
		while(Application.isShowingSplashScreen)
		{
			if(Time.realtimeSinceStartup - pauseTime > 3)
			{
				break;
			}
		}

		Singleton<AcSceneManager>.Instance.PlayOpenTransition();

		// The coroutine ends once master data is ready; the subscription then fills the card and
		// hero lists from it.
		var observable = Observable.FromCoroutine(LoadMasterData);
		observable.Subscribe( _ => {
			m_cardList.SetData();
			m_heroList.SetData();
		});

		ES2Settings settingsLoad = new ES2Settings();
		settingsLoad.fileMode = ES2Settings.ES2FileMode.Write;
		settingsLoad.saveLocation = ES2Settings.SaveLocation.PlayerPrefs;
		// Restores the SNO saved by ChangeSceneMain, if there is one.
		if (ES2.Exists("USER_SNO", settingsLoad))
		{
			m_Sno.text = ES2.Load<string>("USER_SNO", settingsLoad);
		}
	}

	// マスターデータのロードが終わるまで待機
	IEnumerator LoadMasterData()
	{
		Debug.Log("Start");
		// Polls once per frame; until m_masterReady reports ready, this never ends and the lists
		// stay empty.
		while( !m_masterReady.IsReady() )
		{
			yield return null;
		}
		Debug.Log("End");
	}

	// デバッグ戦闘用情報の書き込み
	private void _setupDebugBattle()
	{
		// The chosen hero and deck, with the trial's defaults for what was not chosen.
		if (m_heroIdx == 0)
		{
			m_heroIdx = 40;
		}
		structure.CardInfo[] cards = { m_deck.card1, m_deck.card2, m_deck.card3, m_deck.card4 };
		int[] defaultCardIds = { 100001, 100002, 120001, 120002 };
		for (int i = 0; i < cards.Length; i++)
		{
			if (cards[i].cardId == 0)
			{
				cards[i].cardId = defaultCardIds[i];
			}
		}
		// The cached user must be set, as Start does; a null user would fail at user.userId below.
		structure.User user = Main.CacheData.ObservableUserData.User;
		structure.HeroInfo heroInfo = new structure.HeroInfo();
		heroInfo.heroId = m_heroIdx;
		heroInfo.costumeNo = m_costumeIdx;
		// The single battle reads the hero from the user's cache.
		Main.CacheData.ObservableUserData.Hero.Put(heroInfo);

		// Single: challenge 12 of the hero (its own support bots), no friends.
		Singleton<AcGameStatus>.Instance.singleGame = new AcGameStatus.SingleGame(m_heroIdx, m_costumeIdx, 12, m_deck, new List<structure.FriendDeckInfo>());

		// Multi: a room of one, hosted by this user on stage 1 (a ranking battle, the default type).
		structure.Player player = new structure.Player();
		player.user = user;
		player.heroInfo = heroInfo;
		player.battleDeckInfo = m_deck;
		player.playerIndex = 1;
		player.groupId = 1;
		player.groupIndex = 1;
		Singleton<AcGameStatus>.Instance.battleRoom = new AcGameStatus.BattleRoom("debug_" + user.userId, 1, 0, user.userId,
			new List<structure.Player> { player }, new List<structure.Player>(), new List<structure.Profile>(), default(common.BattleType), 0);

		// Replay: the server's recording of that room (Boot's multi battle) begun today, played by
		// the same player.
		structure.BattleReplayInfo replay = new structure.BattleReplayInfo();
		// Reads from the room just built, so this must stay after battleRoom is assigned.
		replay.battleId = Singleton<AcGameStatus>.Instance.battleRoom.battleId;
		replay.battleType = Singleton<AcGameStatus>.Instance.battleRoom.battleType;
		replay.stageId = Singleton<AcGameStatus>.Instance.battleRoom.stageId;
		// Current Unix time in seconds, narrowed to int.
		replay.date = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		structure.BattleReplayPlayer replayPlayer = new structure.BattleReplayPlayer();
		replayPlayer.userId = user.userId;
		replayPlayer.name = user.name;
		replayPlayer.heroId = heroInfo.heroId;
		replayPlayer.costumeNo = heroInfo.costumeNo;
		replayPlayer.deckInfo = m_deck;
		// Group and index values are copied from the multi player, so the replay and the room
		// describe the same seat.
		replayPlayer.groupId = player.groupId;
		replayPlayer.groupIndex = player.groupIndex;
		replayPlayer.playerIndex = player.playerIndex;
		replay.players.Add(replayPlayer);
		Singleton<AcGameStatus>.Instance.replayGame = new AcGameStatus.ReplayGame(replay);
	}

	// ゲームシーンへ非同期遷移開始
	private void _changeSceneGame()
	{
		// The server is stored before the black transition starts loading Game.
		_setupServerAddress();

		Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");
	}

	// 入力されたサーバ情報を保存
	private void _setupServerAddress()
	{
		// A typed address wins over the list. It must be host:port, and int.Parse throws if the
		// port is not a number. If neither a typed address nor a selection exists, HostName and
		// WebSocketPort keep their earlier values.
		if (m_ifServerAddress.text.Length != 0)
		{
			string[] address = m_ifServerAddress.text.Split(':');
			Singleton<AcGameStatus>.Instance.HostName = address[0];
			Singleton<AcGameStatus>.Instance.WebSocketPort = int.Parse(address[1]);
		}
		else if (m_serverList.ListView.SelectedIndex != -1)
		{
			// List entries carry a label first, so host and port are parts 1 and 2; e.g.
			// "Name:host:8080" gives host and 8080.
			string[] address = m_serverList.ListView.DataSource[m_serverList.ListView.SelectedIndex].Split(':');
			Singleton<AcGameStatus>.Instance.HostName = address[1];
			Singleton<AcGameStatus>.Instance.WebSocketPort = int.Parse(address[2]);
		}
	}
}
