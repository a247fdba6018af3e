/*
 * Drives one player's row on the battle result screen. Setup binds an AcBattlePlayer once and
 * marks the viewer's own row as already followed with its highlight tween playing. It then runs a
 * coroutine that fills the name and greys out honor buttons that cannot be used. OpenResult fills
 * the name, hero icon, kill count and points, caching points, kills and player index for the
 * getters. OpenResultHonor plays tweens that fold the points away and reveal the follow/good/bad
 * buttons, whose callbacks toggle the pushed flags that other code reads.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 戦績表示プレイヤー情報.
/// </summary>
public class AcBattleGuiResultInfoPlayer : LcMonoBehaviour
{
	//------------------------------
	// 列挙型.
	//------------------------------

	/// <summary>
	/// 応援ボタン.
	/// </summary>
	private enum EHonorButtonIndex
	{
		/// <summary>
		/// These values index m_honorButtonList; m_imgSwitchList uses a different order (0 good, 1
		/// bad, 2 follow).
		/// </summary>
		Follow	= 0,	// フォロー.
		Good,			// 応援する（民度）.
		Bad,			// 煽る（民度）.
	}


	//------------------------------
	// メンバ変数.
	//------------------------------

	/// <summary>
	/// プレイヤー名テキスト.
	/// </summary>
	[SerializeField]
	private Text m_txtName;

	/// <summary>
	/// ヒーローアイコン.
	/// </summary>
	[SerializeField]
	public Image m_imgHeroIcon;

	/// <summary>
	/// キル数テキスト.
	/// </summary>
	[SerializeField]
	private Text m_txtKillScore;

	/// <summary>
	/// リザルトボタンルートゲームオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_goResultButtonListRoot;

	/// <summary>
	/// リザルトポイントテキスト.
	/// </summary>
	[SerializeField]
	private Text m_txtResultPoint;

	/// <summary>
	/// 応援ボタン.
	/// </summary>
	[SerializeField]
	private AcUguiWidgetList[] m_honorButtonList;

	/// <summary>
	/// リザルトポイントを畳む表示.
	/// </summary>
	[SerializeField]
	private AcUguiTweenGroup m_twgrpResultPointClose;

	/// <summary>
	/// リザルトボタンを開く表示.
	/// </summary>
	[SerializeField]
	private AcUguiTweenGroup m_twgrpResultButtonOpen;

	/// <summary>
	/// 画像切り替え(応援ボタン).
	/// </summary>
	[SerializeField]
	private AcUguiImageSwitch[] m_imgSwitchList;

	/// <summary>
	/// Tween Highlight.
	/// </summary>
	[SerializeField]
	private uTools.uTweener m_twHighlight;

	/// <summary>
	/// AI(Bot)用ヒーロアイコン.
	/// </summary>
	[SerializeField]
	private Image m_imgAiIcon;


	/// <summary>
	/// バトルプレイヤー.
	/// </summary>
	private AcBattlePlayer m_battlePlayerLink;

	/// <summary>
	/// セットアップ用コルーチン.
	/// </summary>
	private Coroutine m_crtnSetup;

	/// <summary>
	/// フォロー有効化.
	/// </summary>
	private bool m_isPushedFollow;

	/// <summary>
	/// 応援する（民度）有効化.
	/// </summary>
	private bool m_isPushedGood;

	/// <summary>
	/// 煽る（民度）有効化.
	/// </summary>
	private bool m_isPushedBad;

	/// <summary>
	/// バトルポイント.
	/// </summary>
	private long m_battlePoint;

	/// <summary>
	/// キル数.
	/// </summary>
	private int m_killCount;

	/// <summary>
	/// プレイヤーインデックス.
	/// </summary>
	private int m_playerIndex;

	/// <summary>
	/// フォロー有効化.
	/// </summary>
	private bool m_isFollow;

	/// <summary>
	/// AIアイコン表示フラグ.
	/// </summary>
	private bool m_isDispAiIcon;


	//------------------------------
	// プロパティ
	//------------------------------

	/// <summary>
	/// プレイヤー情報使用先.
	/// </summary>
	public AcBattlePlayer BattlePlayerLink
	{
		get{ return m_battlePlayerLink; }
	}

	/// <summary>
	/// フォロー有効化.
	/// </summary>
	public bool IsPushedFollow
	{
		get{ return m_isPushedFollow; }
	}

	/// <summary>
	/// 応援する（民度）有効化.
	/// </summary>
	public bool IsPushedGood
	{
		get{ return m_isPushedGood; }
	}

	/// <summary>
	/// 煽る（民度）有効化.
	/// </summary>
	public bool IsPushedBad
	{
		get{ return m_isPushedBad; }
	}


	//------------------------------
	// Function.
	//------------------------------

	/// <summary>
	/// セットアップ.
	/// </summary>
	public bool Setup( AcBattlePlayer aBattlePlayer, bool aIsFollow, bool aIsDispAiIcon )
	{
		// すでに登録済みの場合
		if( m_battlePlayerLink != null )
		{
			// Once a player is bound, later calls return true without rebinding or restarting
			// setup, even when given a different player.
			return true;
		}

		// A null player is stored as is; the coroutine then applies default UI and a later Setup
		// can still bind a player.
		m_battlePlayerLink = aBattlePlayer; 

		// 実行中のセットアップを実行停止.
		if( m_crtnSetup != null )
		{
			// Stops a setup still pending from an earlier call so two coroutines never write the
			// same row.
			StopCoroutine( m_crtnSetup );
			m_crtnSetup = null;
		}

		m_isDispAiIcon = aIsDispAiIcon;

		m_isFollow = aIsFollow;

		// For the owner, aIsFollow is overridden, so the Follow button is disabled in _setup.
		if( _isOwner( aBattlePlayer ) )
		{
			// 自分は常にフォローしてると見なす
			m_isFollow = true;

			// 初期状態で自分のTweenを再生
			AcGameUtility.PlayTweenBegining( m_twHighlight );
		}

		// The coroutine body has no yield before its end, so all its work runs during this
		// StartCoroutine call.
		m_crtnSetup = StartCoroutine( _setup() );

		return true;
	}

	/// <summary>
	/// 戦績表示起動.
	/// </summary>
	public bool OpenResult()
	{
		// Unbound rows show "-" placeholders and the "nodata" icon, and still return true.
		if( m_battlePlayerLink == null )
		{
			// Player情報が取得できない場合は、デフォルド表示.
			m_txtName.text = "-";
			m_txtKillScore.text = "-";
			m_txtResultPoint.text = "-";

			LcUtility.SetIsGameObjectActive( m_txtKillScore.gameObject, true );
			LcUtility.SetIsGameObjectActive( m_txtResultPoint.gameObject, true );
			AcBattleGuiResourceHolder.GetHeroDeckIcon( "nodata", ( iconSprite ) => { 
				m_imgHeroIcon.sprite = iconSprite;
			});
			return true;
		}

		// ボタン表示フラグ.
		LcUtility.SetIsGameObjectActive( m_goResultButtonListRoot, false );

		m_txtName.text = m_battlePlayerLink.GetName();
		// The icon key is the hero short name, an underscore, and the costume number passed to
		// ToStringBuilder with argument 2.
		AcBattleGuiResourceHolder.GetHeroDeckIcon( 
			StringBufferTemporary.Sbt.ToString( 
				m_battlePlayerLink.BattleHeroReal.HeroRecordLink.NameShortcut, 
				"_",
				StringBufferTemporary.Sbt.ToStringBuilder( 
					m_battlePlayerLink.PlayerInfoLink.heroInfo.costumeNo,
					2
				)
			),
			( iconSprite ) => { 
				m_imgHeroIcon.sprite = iconSprite;
			}
		);

		// The AI icon field is optional; rows without one skip this step.
		if(	m_imgAiIcon != null )
		{
			// AIアイコン設定
			LcUtility.SetIsGameObjectActive( m_imgAiIcon.gameObject, this.IsDispAiIcon() );
		}

		m_txtKillScore.text = StringBufferTemporary.Sbt.ToString( m_battlePlayerLink.BattlePlayerScore.KillCount );
		LcUtility.SetIsGameObjectActive( m_txtKillScore.gameObject, true );

		// The values are cached here so GetBattlePoint, GetKillCount and GetPlayerIndex return
		// zero until OpenResult has run with a bound player.
		m_battlePoint	= this._getBattleResultPoint();
		m_killCount		= this._getBattleResultKillCount();
		m_playerIndex 	= this._getPlayerIndex();

		// The long is cast back to int for display, followed by "pt".
		m_txtResultPoint.text = StringBufferTemporary.Sbt.ToString( (int)m_battlePoint, "pt" );
		LcUtility.SetIsGameObjectActive( m_txtResultPoint.gameObject, true );

		return true;
	}

	/// <summary>
	/// 戦績表示(raid戦の称賛)起動.
	/// </summary>
	public bool OpenResultHonor()
	{
		// Unbound rows never reveal the honor buttons.
		if( m_battlePlayerLink == null )
		{
			return true;
		}

		// リザルトポイントを畳む
		m_twgrpResultPointClose.Play();
		// リザルトボタンを開く
		m_twgrpResultButtonOpen.Play();

		// ボタン表示フラグ.
		LcUtility.SetIsGameObjectActive( m_goResultButtonListRoot, true );

		// Only Good and Bad are hidden here; Follow stays visible.
		if( AcGameUtility.IsCustomBattle() || AcGameUtility.IsReplayOrSpectateBattle() )
		{
			// カスタムマッチとリプレイ.かつ観戦時、応援と煽るだけを隠す
			LcUtility.SetIsGameObjectActive(m_honorButtonList[(int)EHonorButtonIndex.Bad].TargetButtonList[0].gameObject, false);
			LcUtility.SetIsGameObjectActive(m_honorButtonList[(int)EHonorButtonIndex.Good].TargetButtonList[0].gameObject, false);
		}
		return true;
	}

	/// <summary>
	/// バトルポイントの取得
	/// </summary>
	/// <returns>バトルポイント</returns>
	public long GetBattlePoint()
	{
		return m_battlePoint;
	}

	/// <summary>
	/// キル数
	/// </summary>
	/// <returns>キル数</returns>
	public int GetKillCount()
	{
		return m_killCount;
	}

	/// <summary>
	/// プレイヤーインデックス
	/// </summary>
	/// <returns>プレイヤーインデックス</returns>
	public int GetPlayerIndex()
	{
		return m_playerIndex;
	}

	/// <summary>
	/// 有効かどうか.
	/// </summary>
	/// <returns>データが未登録ならfalse.</returns>
	public bool IsValid()
	{
		return ( m_battlePlayerLink != null );
	}

	/// <summary>
	/// 応援する（民度）のクリア.
	/// </summary>
	public void ClearPushedGood()
	{
		m_isPushedGood = false;
		// Switch slot 0 is the Good button's image.
		m_imgSwitchList[ 0 ].SetSprite( (int)EStateMap.Pop );
	}

	/// <summary>
	/// フォローのクリア.
	/// </summary>
	public void ClearPushedFollow()
	{
		m_isPushedFollow = false;
		// Switch slot 2 is the Follow button's image.
		m_imgSwitchList[ 2 ].SetSprite( (int)EStateMap.Pop );
    }

	/// <summary>
	/// フォローを残りが可能かを押せたか.
	/// </summary>
	public void PushedFollow()
	{
		// Acts as a toggle: a second call, or a call on an unbound or AI row, clears the follow
		// instead.
		if( BattlePlayerLink != null && !m_isPushedFollow && !IsDispAiIcon() )
		{
			m_imgSwitchList[ 2 ].SetSprite( (int)EStateMap.PopInvert );
			m_isPushedFollow = true;
		}
		else
		{
			ClearPushedFollow();
		}
	}

	/// <summary>
	/// AIアイコン表示するか.
	/// </summary>
	/// <returns>True:表示, False:非表示.</returns>
	public bool IsDispAiIcon()
	{
		// True only when all three hold: the display flag was passed to Setup, player info exists,
		// and the player is a bot.
		if( !m_isDispAiIcon )
		{
			return false;
		}

		if( m_battlePlayerLink == null || m_battlePlayerLink.PlayerInfoLink == null )
		{
			return false;
		}

		if( m_battlePlayerLink.PlayerInfoLink.isBot == false )
		{
			return false;
		}

		return true;
	}


	//------------------------------
	// MonoBehaviour.
	//------------------------------

	protected override void _onDestroy()
	{
		this.m_battlePlayerLink = null;

		// Each honor widget list is disposed before the base teardown.
		for( int i = 0; i < m_honorButtonList.Length; ++i )
		{
			m_honorButtonList[ i ].Dispose();
		}

		base._onDestroy();
	}

	protected override void _onAwake()
	{
		base._onAwake();

		// Members are reset before the UI defaults are applied.
		this._instantiateMember();
		this._setupUiDefault();
	}

	/// <summary>
	/// メンバ変数のインスタンス生成.
	/// </summary>
	private void _instantiateMember()
	{
		m_battlePlayerLink	= null;
		m_isPushedFollow	= false;
		m_isPushedGood		= false;
		m_isPushedBad		= false;
		m_battlePoint		= 0;
		m_killCount			= 0;
		m_playerIndex		= 0;
	}

	/// <summary>
	/// Ui初期設定.
	/// </summary>
	private void _setupUiDefault()
	{
		m_txtName.text			= string.Empty;
		m_txtKillScore.text		= string.Empty;
		m_txtResultPoint.text	= string.Empty;

		LcUtility.SetIsGameObjectActive( m_goResultButtonListRoot, false );

		// 演出描画状態を初期化.
		m_twgrpResultPointClose.Initialize();
		m_twgrpResultButtonOpen.Initialize();
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	private IEnumerator _setup()
	{
		if( m_battlePlayerLink == null )
		{
			// A null binding only re-applies the blank defaults, leaving the buttons as they were.
			this._setupUiDefault();
		}
		else
		{
            // プレイヤー名.
            m_txtName.text = m_battlePlayerLink.GetName();

			// 自分自身か AIかのときはボタン無効化
			if( this._isOwner() || this.IsDispAiIcon())
			{
				// ボタン無効化.
				for( int i = 0; i < m_honorButtonList.Length; ++i )
				{
					// Own and bot rows get every honor button darkened to 0.2 grey at full alpha
					// and made non-interactive.
					m_honorButtonList[ i ].TargetImageList[ 0 ].color = new Color(0.2f, 0.2f, 0.2f, 1);
					m_honorButtonList[ i ].TargetButtonList[ 0 ].interactable = false;
				}
			}

			// This repeats the Follow disable for followed rows, which includes the owner even
			// after the loop above.
			if( m_isFollow )
			{
				// フォロー無効化.
				m_honorButtonList[ (int)EHonorButtonIndex.Follow ].TargetImageList[ 0 ].color = new Color(0.2f, 0.2f, 0.2f, 1);
				m_honorButtonList[ (int)EHonorButtonIndex.Follow ].TargetButtonList[ 0 ].interactable = false;
			}
		}

		yield break;
	}

	/// <summary>
	/// リザルトポイントを取得.
	/// </summary>
	/// <returns>リザルトポイント.</returns>
	private int _getBattleResultPoint()
	{
		// BattleScore is an int widened into the long m_battlePoint by the caller.
		return m_battlePlayerLink.BattlePlayerScore.BattleScore;
	}

	/// <summary>
	/// リザルトキルカウントを取得.
	/// </summary>
	/// <returns>リザルトキルカウント.</returns>
	private int _getBattleResultKillCount()
	{
		return m_battlePlayerLink.BattlePlayerScore.KillCount;
	}

	/// <summary>
	/// プレイヤーインデックスを取得.
	/// </summary>
	/// <returns>プレイヤーインデックス.</returns>
	private int _getPlayerIndex()
	{
		return m_battlePlayerLink.PlayerInfoLink.playerIndex;
	}

	/// <summary>
	/// オーナー情報か.
	/// </summary>
	/// <returns></returns>
	private bool _isOwner()
	{
		// Uses the currently bound player, so it returns false before Setup binds one.
		return this._isOwner( m_battlePlayerLink );
	}
	/// <summary>
	/// オーナー情報か.
	/// </summary>
	/// <param name="aPlayer">プレイヤー情報.</param>
	/// <returns></returns>
	private bool _isOwner( AcBattlePlayer aPlayer )
	{
		if( aPlayer == null )
		{
			// In a replay or spectated battle, ownership means the player's userId equals the
			// AcGameStatus userId, not IsOwner().
			return false;
		}

		// 誰の情報をみるかはGameStatusのuserIdに依存する
		if( AcBattleController.IsReplayOrSpectate() )
		{
			// ここで各プレイヤーにコンバートしても良いが
			// これまで処理してきたのと合わせるためだそう
			return Singleton<AcGameStatus>.Instance.userId == aPlayer.PlayerInfoLink.user.userId;
		}

		return aPlayer.IsOwner();
	}


	//------------------------------
	// Callback.
	//------------------------------

	/// <summary>
	/// フォローボタンを押下.
	/// </summary>
	public void OnButtonFollow()
	{
		// すでにフォロー済みなら処理しない.
		if( m_isFollow )
		{
			// m_isFollow is set only in Setup, so already-followed and own rows ignore this
			// button.
			return;
		}

		this.PushedFollow();

		// フォローが上限を超えていたら、他のプレイヤーをはずします
		AcBattleGuiResultInfo.CheckOverflowFollow();
	}
	
	/// <summary>
	/// 応援する（民度）ボタンを押下.
	/// </summary>
	public void OnButtonGood()
	{
		if( this._isOwner() )
		{
			// 自分自身なら処理しない.
			return;
		}

		if( this.IsDispAiIcon() )
		{
			// AIアイコン表示中は処理しない.
			return;
		}

		if( !m_isPushedGood )
		{
			// Good and Bad are exclusive: pushing Good resets the Bad sprite and flag.
			m_imgSwitchList[ 0 ].SetSprite( (int)EStateMap.PopInvert );
			m_imgSwitchList[ 1 ].SetSprite( (int)EStateMap.Pop );
			m_isPushedGood = true;
			m_isPushedBad = false;
		}
		else
		{
			// A second press on Good clears it through the shared helper.
			this.ClearPushedGood();
		}
	}
	
	/// <summary>
	/// 煽る（民度）ボタンを押下.
	/// </summary>
	public void OnButtonBad()
	{
		if( this._isOwner() )
		{
			// 自分自身なら処理しない.
			return;
		}

		if( this.IsDispAiIcon() )
		{
			// AIアイコン表示中は処理しない.
			return;
		}

		if( !m_isPushedBad )
		{
			// Mirrors OnButtonGood: pushing Bad resets the Good sprite and flag.
			m_imgSwitchList[ 1 ].SetSprite( (int)EStateMap.PopInvert );
			m_imgSwitchList[ 0 ].SetSprite( (int)EStateMap.Pop );
			m_isPushedBad = true;
			m_isPushedGood = false;
		}
		else
		{
			// A second press on Bad clears it here, directly rather than through a helper.
			m_imgSwitchList[ 1 ].SetSprite( (int)EStateMap.Pop );
			m_isPushedBad = false;
		}
	}
}
