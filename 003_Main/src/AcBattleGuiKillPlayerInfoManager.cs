/*
 * Shows a window naming who killed the player and how, driven by a small state table. Open stores
 * the attack data and raises the Open event. The Open state's task then fills the killer icon and
 * a cause-of-death line, shows the window and plays the open tween. When that tween finishes, its
 * end callback raises CloseComplete and the table returns to Close, which hides the window.
 * EndBattle stops the open tween and plays the close tween, whose end callback also leads back to
 * Close. The table only advances in Update while a battle is running, using the game timer's
 * delta.
 */
using UnityEngine;
using UnityEngine.UI;
using battle;


/// <summary>
/// バトル中のGUI要素に対するプレイヤー名とサムネイルアイコンの管理
/// </summary>
public class AcBattleGuiKillPlayerInfoManager : Singleton<AcBattleGuiKillPlayerInfoManager>
{
	//=========================================================================
	// 定数定義
	//=========================================================================
	private enum EState
	{
		Exception,
		Empty,
		Setup,
		Close,
		Open,
		EndBattle,
		/// <summary>
		/// Destination used for events that a state disregards, as in the Open-on-Open and
		/// EndBattle-on-Close registrations.
		/// </summary>
		Ignore,
	}

	/// <summary>
	/// Events passed to TransitionState; the state each one leads to depends on the current state,
	/// as registered in _initializeMember.
	/// </summary>
	private enum EEvent
	{
		EndSetup = 0,
		Open,
		EndBattle,
		/// <summary>
		/// Raised by the end callbacks of both the open and the close tween groups, not only after
		/// closing.
		/// </summary>
		CloseComplete,
	}

	//=========================================================================
	// カスタムインスペクタ設定項目
	//=========================================================================
	[SerializeField]
	private AcTweenTarget		m_twtgtWindow		= null;

	/// <summary>
	/// Played when the window opens; its end callback sends the window back to Close.
	/// </summary>
	[SerializeField]
	private AcUguiTweenGroup	m_twgrpOpen			= null;

	/// <summary>
	/// Played when the battle ends while the window is open.
	/// </summary>
	[SerializeField]
	private AcUguiTweenGroup	m_twgrpClose		= null;

	/// <summary>
	/// Fed the killer's Id, or 0 when the attack has no owner.
	/// </summary>
	[SerializeField]
	private AcBattleGuiKillPlayerInfo	m_killPlayerInfo = null;

	/// <summary>
	/// Receives the cause-of-death line built by _getDeathDetail or the unknown-cause text.
	/// </summary>
	[SerializeField]
	private Text m_detail = null;
	

	//=========================================================================
	// メンバ変数定義
	//=========================================================================
	private LcStateTableTask<EState,EEvent> m_stblWindow = null;

	/// <summary>
	/// Set by Open just before the transition; the Open state's task reads it.
	/// </summary>
	private AttackParam m_attackParamLink;
	/// <summary>
	/// Chooses the weak-attack text in _getDeathDetail when no more specific cause matches; written
	/// by Open together with the attack data.
	/// </summary>
	private bool        m_isWeak          = false;
	
	/// <summary>
	/// Every Graphic under this object, inactive ones included, collected in Start and switched by
	/// _setWidgetEnable.
	/// </summary>
	private Graphic[]	m_widgetList = null;
	
	
	//=========================================================================
	// static関数
	//=========================================================================
	/// <summary>
	/// 開く
	/// </summary>
	public static void Open( AttackParam aAttackParam, bool aIsWeak )
	{
		// Returns quietly when no instance exists, so callers need not check.
		if (Singleton<AcBattleGuiKillPlayerInfoManager>.IsValid == false)
		{
			return;
		}
		
		// If the window is already in the Open state, the Open event is ignored, so these fields
		// change but the text on screen stays as it was.
		Singleton<AcBattleGuiKillPlayerInfoManager>.Instance.m_attackParamLink = aAttackParam;
		Singleton<AcBattleGuiKillPlayerInfoManager>.Instance.m_isWeak          = aIsWeak;
		Singleton<AcBattleGuiKillPlayerInfoManager>.Instance.m_stblWindow.TransitionState( EEvent.Open );
	}

	/// <summary>
	/// バトル終了
	/// </summary>
	public static void EndBattle()
	{
		// From Open this moves to EndBattle, which plays the close tween; from Setup or Close the
		// event is ignored.
		Singleton<AcBattleGuiKillPlayerInfoManager>.Instance.m_stblWindow.TransitionState( EEvent.EndBattle );
	}

	
	#region Monobehaviour methods & neighbors
	//-------------------------------------------------------------------------
	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		// The state table was created by this component in Awake, so it is released here before
		// the base teardown.
		m_stblWindow.Dispose();
		m_widgetList = null;
		
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化１
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		// Tweens and the state table are built in Awake, before Start collects the widgets.
		_initializeMember();
	}


	/// <summary>
	/// メンバ変数初期化
	/// </summary>
	private void _initializeMember()
	{
		// The tween target and both groups are initialized before their tween lists get end
		// callbacks further down.
		m_twtgtWindow.Initialize();
		m_twgrpOpen.Initialize();
		m_twgrpClose.Initialize();
		
		m_isWeak = false;

		// Exception and Ignore are given to the table as its special states; Ignore is the
		// destination used below for events a state should drop.
		m_stblWindow = new LcStateTableTask<EState,EEvent>( EState.Exception,EState.Ignore );
		// Each registration lists a source state followed by event and destination pairs. Setup
		// leaves on EndSetup. Close opens on Open. Open drops a repeated Open, closes on
		// CloseComplete and moves to EndBattle on EndBattle. EndBattle returns to Close on
		// CloseComplete.
		m_stblWindow.RegistStateTransition( EState.Setup    , EEvent.EndSetup       , EState.Close    , EEvent.EndBattle   , EState.Ignore );
		m_stblWindow.RegistStateTransition( EState.Close    , EEvent.Open           , EState.Open     , EEvent.EndBattle   , EState.Ignore );
		m_stblWindow.RegistStateTransition( EState.Open     , EEvent.Open           , EState.Ignore   , EEvent.CloseComplete, EState.Close , EEvent.EndBattle , EState.EndBattle );
		m_stblWindow.RegistStateTransition( EState.EndBattle, EEvent.CloseComplete  , EState.Close );

		m_stblWindow.RegistStateTask
		(
			EState.Setup,
			null,
			() =>
			{
				// Setup ends as soon as its task runs, so the first Update during a running battle
				// moves the window on to Close.
				m_stblWindow.TransitionState( EEvent.EndSetup );
			},
			null,
			null
		);
		
		m_stblWindow.RegistStateTask
		(
			EState.Close,
			() =>
			{
				// Hides the window target in the Close state, including the return after either
				// tween finishes.
				m_twtgtWindow.SetIsTargetActive( false );
			},
			null,
			null,
			null
		);

		m_stblWindow.RegistStateTask
		(
			EState.Open,
			() =>
			{
				// With no owner, the icon is set up with 0 and the unknown-cause text is used,
				// without calling _getDeathDetail.
				if ( m_attackParamLink.owner == null ) {
					m_killPlayerInfo.Setup( 0 );
					m_detail.text = AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_UNKNOWN );
				}
				else {
					// Icon and text are filled before the target is activated and the open tween
					// started, so the window never shows stale content.
					m_killPlayerInfo.Setup( m_attackParamLink.owner.Id );
					m_detail.text = _getDeathDetail( m_attackParamLink );
				}
				m_twtgtWindow.SetIsTargetActive( true );
				m_twgrpOpen.Play( true );
			},
			null,
			null,
			null
		);

		m_stblWindow.RegistStateTask
		(
			EState.EndBattle,
			() =>
			{
				// The open tween is stopped before the close tween plays; the close tween's end
				// raises CloseComplete, which leads from EndBattle back to Close.
				m_twgrpOpen.Stop();
				m_twgrpClose.Play( false );
			},
			null,
			null,
			null
		);


		// Setup is the starting state, so nothing is shown until the table has passed through
		// Close.
		m_stblWindow.SetInitialState( EState.Setup );
		
		// アニメーション終了コールバック登録
		AcGameUtility.RegistTweenListEndCallback
		(
			m_twgrpOpen.TweenList,
			() => { m_stblWindow.TransitionState(EEvent.CloseComplete); }
		);
		// The close tween also raises CloseComplete; in the EndBattle state this returns the
		// window to Close.
		AcGameUtility.RegistTweenListEndCallback
		(
			m_twgrpClose.TweenList,
			() => { m_stblWindow.TransitionState(EEvent.CloseComplete); }
		);
	}

	/// <summary>
	/// 初期化２
	/// </summary>
	private void Start()
	{
		// The true argument includes inactive children, so hidden widgets are collected too.
		m_widgetList = gameObject.GetComponentsInChildren<Graphic>( true );
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Outside a running battle the state table is frozen, including Setup's move to Close.
		if (AcBattleUtility.IsBattleRunning() == false)
		{
			return;
		}
		
		// Timing follows the TIMER.GAME timer's delta.
		m_stblWindow.Update( AcTimer.GetTimer(TIMER.GAME).deltaTime );
	}
	
	#endregion

	
	//-------------------------------------------------------------------------
	private void _setWidgetEnable( bool aIsEnable )
	{
		// Nothing to switch when Start has not run yet or found no Graphic.
		if ( LcUtility.IsNullOrEmptyArray(m_widgetList) == true )
		{
			return;
		}
		
		for (int i=0; i<m_widgetList.Length; ++i)
		{
			m_widgetList[i].enabled = aIsEnable;
		}
	}
	
	
	/// <summary>
	/// 攻撃パラメータから死因情報を取得
	/// </summary>
	private string _getDeathDetail( AttackParam aAttackParam ) {
		// Checks run in a fixed order and the first match wins: special, card skill, hero action,
		// passive, dash, weak, then normal. An attack carrying both SPECIAL and SKILL is therefore
		// reported as a special.
		if ( aAttackParam.owner == null ) {
			return AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_UNKNOWN );
		}

		// ヒーローのスペシャル
		if ( AcBattleUtility.HasAttackAttribute( aAttackParam.attr, ATK_ATTR.SPECIAL ) ) {
			// The special's name comes from the killer's battle player, looked up by the owner's
			// Id; if that player is not found, the cause is reported as unknown.
			var owner = AcBattlePlayerManager.GetBattlePlayerByUserId(aAttackParam.owner.Id);
			if ( owner == null ) {
				return AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_UNKNOWN );
			}
			return string.Format(
				AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_HERO_SPECIAL ),
				owner.BattleHeroReal.HeroSpecialParamGrowth.SkillParamLink.Name()
			);
		}
		
		// カードスキル
		if ( AcBattleUtility.HasAttackAttribute( aAttackParam.attr, ATK_ATTR.SKILL ) ) {
			// A card_id of 0 gives the unknown text without a master-data lookup.
			if ( aAttackParam.card_id == 0 ) {
				return AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_UNKNOWN );
			}
			var card = Singleton<AcMasterDataCard>.Instance.GetRecordById( aAttackParam.card_id );
			if ( card == null ) {
				return AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_UNKNOWN );
			}
			// The card skill template is filled with the card record's name.
			return string.Format(
				AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_CARD_SKILL ),
				card.Name()
			);
		}
		
		// ヒーローアクション or パッシブスキル
		var skillId = aAttackParam.GetSkillRecordId();

		// ヒーローアクション
		if ( AcBattleUtility.HasAttackAttribute( aAttackParam.attr, ATK_ATTR.HERO_ACTION ) ) {
			// Hero-action attacks never fall through to the passive, dash or weak text: a skill ID
			// that is not in the table gives the unknown text.
			var name = TryGetHeroActionName( skillId );
			if ( string.IsNullOrEmpty( name ) == false ) {
				return string.Format(
					AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_HERO_ACTION_TEMPLATE ),
					name
				);
			}
			return AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_UNKNOWN );
		}
		
		// パッシブスキル
		{
			// Reached for any attack without SPECIAL, SKILL or HERO_ACTION. A matching passive ID
			// wins even over the DASH attribute; for example, skill ID 6390 gives the passive
			// template filled with that skill's name.
			var name = TryGetHeroPassiveName( skillId );
			if ( string.IsNullOrEmpty( name ) == false ) {
				return string.Format(
					AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_HERO_PASSIVE_TEMPLATE ),
					name
				);
			}
		}
		
		// Dash is checked before weak, so a weak dash attack is reported as a dash.
		if ( AcBattleUtility.HasAttackAttribute( aAttackParam.attr, ATK_ATTR.DASH ) ) {
			return AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_DASH_ATTACK );
		}
		
		// m_isWeak is the flag passed to Open, not an attribute read from the attack.
		if ( m_isWeak ) {
			return AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_WEAK_ATTACK );
		}

		// Fallback when nothing more specific matched.
		return  AcMasterDataText.GetText( TEXT_ID_BATTLE.TX_BATTLE_UI_DEATH_NORMAL_ATTACK );
	}

	/// <summary>
	/// Maps hero-action skill IDs 7000 to 7390, in steps of 10, to their text. Any other ID, such
	/// as 7005, returns null, which _getDeathDetail treats as no match.
	/// </summary>
	private string TryGetHeroActionName( int skillId ) {
		switch ( skillId ) {
			// 勇者
			case 7000: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0001 ); // 斬
			case 7010: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0002 ); // 強斬り
			case 7020: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0003 ); // 払い斬り
			case 7030: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0004 ); // バッシュ
			case 7040: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0005 ); // 大車輪斬り

			// 戦士
			case 7050: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0006 ); // 打つ
			case 7060: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0007 ); // 強打
			case 7070: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0008 ); // かち割り
			case 7080: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0009 ); // ぶっ飛ばし
			case 7090: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0010 ); // 脳天割り

			// ゴーレム
			case 7100: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0011 ); // 打つ
			case 7110: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0012 ); // 重撃
			case 7120: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0013 ); // 上から打つ
			case 7130: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0014 ); // 薙ぎ払い
			case 7140: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0015 ); // 渾身の一撃
			
			// オーク
			case 7150: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0016 ); // 斬
			case 7160: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0017 ); // 強斬
			case 7170: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0018 ); // ぶった斬り
			case 7180: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0019 ); // 肉突き
			case 7190: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0020 ); // 必殺の一撃

			// コボルト
			case 7200: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0021 ); // 斬
			case 7210: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0022 ); // 強斬
			case 7220: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0023 ); // ぶった斬り
			case 7230: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0024 ); // 突き斬り
			case 7240: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0025 ); // 鮮血乱れ斬り

			// デュラハン
			case 7250: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0026 ); // 突く
			case 7260: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0027 ); // 強突き
			case 7270: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0028 ); // 斬り下ろし
			case 7280: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0029 ); // 薙ぎ払い
			case 7290: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0030 ); // 三ノ首跳ね飛ばし斬り

			// スカルナイト
			case 7300: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0031 ); // 叩き付け
			case 7310: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0032 ); // タイラント
			case 7320: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0033 ); // かち割り
			case 7330: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0034 ); // 薙ぎ払い
			case 7340: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0035 ); // スケルトンスマッシュ

			// 魔術師
			case 7350: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0036 ); // 砲撃
			case 7360: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0037 ); // レーザー
			case 7370: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0038 ); // 光弾
			case 7380: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0039 ); // サイコウェイブ
			case 7390: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_ACTION0040 ); // 光明の魔力
		}
		return null;
	}

	/// <summary>
	/// Same scheme for passive skill IDs 6000 to 6390 in steps of 10; unlisted IDs return null.
	/// </summary>
	private string TryGetHeroPassiveName( int skillId ) {
		switch ( skillId ) {
			// 勇者
			case 6000: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0001 ); // 宝箱発見
			case 6010: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0002 ); // 鎧自在
			case 6020: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0003 ); // 挑発を破る
			case 6030: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0004 ); // ディメンションブレイク
			case 6040: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0005 ); // 勇猛果敢
			case 6050: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0006 ); // 討滅の剣聖

			// 戦士
			case 6060: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0007 ); // 宝箱発見
			case 6070: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0008 ); // 力自慢
			case 6080: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0009 ); // 決死の突貫
			case 6090: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0010 ); // 革命（レボリューション）
			case 6100: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0011 ); // 戦粋闊歩
			case 6110: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0012 ); // 威圧
			case 6120: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0013 ); // 戦姫
			case 6130: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0014 ); // 闘姫

			// ゴーレム
			case 6140: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0015 ); // カウンタースマッシュ
			case 6150: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0016 ); // 剛腕
			case 6160: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0017 ); // 剛量
			case 6170: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0018 ); // メガトンストライク
			case 6180: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0019 ); // 吸滅の盾
			
			// オーク
			case 6190: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0020 ); // 戦士の挽歌
			case 6200: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0021 ); // ガチンコ
			case 6210: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0022 ); // 正面衝突
			case 6220: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0023 ); // ボディプレス
			case 6230: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0024 ); // さあ、殺し合いだぜ！

			// コボルト
			case 6240: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0025 ); // 進化した知恵
			case 6250: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0026 ); // 冥府の死神
			case 6260: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0027 ); // 僕の後に続け！
			case 6270: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0028 ); // はい終わりました↓
			case 6280: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0029 ); // 同士討ち

			// デュラハン
			case 6290: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0030 ); // アンデットの怨念
			case 6300: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0031 ); // 頭が無くても痛い
			case 6310: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0032 ); // エールを交わして
			case 6320: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0033 ); // デュラハンラプソディ
			case 6330: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0034 ); // 魂よ

			// スカルナイト
			case 6340: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0035 ); // トゥクトゥク
			case 6350: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0036 ); // 異） ぎりんぎりん
			case 6360: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0037 ); // カタカタ
			case 6370: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0038 ); // スケルトンレイブ
			case 6380: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0039 ); // 邪ノ槍ナイトハルト

			// 魔術師
			case 6390: return AcMasterDataText.GetText( TEXT_ID_CARD.TX_HERO_P_SKILL0040 ); // カットエレメント
		}
		return null;
	}
}
