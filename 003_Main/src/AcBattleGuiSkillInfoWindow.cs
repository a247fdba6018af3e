/*
 * Singleton window that shows a skill's name and description with a background colour chosen by
 * attribute. The static Open overloads fill the text and colour and then play the open/close tween
 * list with true; Close plays the same list with false. m_windowState moves through Close,
 * Opening, Open, Closing and back to Close, and the one tween-end callback registered in
 * _initializeMember finishes whichever transition is in progress.
 */
using UnityEngine;

using UnityEngine.UI;



/// <summary>
/// スキル情報ウィンドウ.
/// </summary>
public class AcBattleGuiSkillInfoWindow : Singleton<AcBattleGuiSkillInfoWindow>
{

	// ------------------------------------------------
	// 定数・enum

	// スキル情報ウィンドウの状態.
	private enum EWindowState
	{
		Close = 0,
		Opening,
		Open,
		Closing,
	}

	//
	// 定数・enum
	// ------------------------------------------------



	// ------------------------------------------------
	// メンバ変数

	/// <summary>スキル名GUI.</summary>
	[SerializeField]
	private Text m_txtSkillName = null;

	/// <summary>スキル詳細GUI.</summary>
	[SerializeField]
	private Text m_txtSkillInfo = null;

	/// <summary>ウィンドウルートのゲームオブジェクト.</summary>
	[SerializeField]
	private GameObject m_goTwTarget = null;

	/// <summary>ウィンドウルートのゲームオブジェクトを制御する際の 初期アルファ.</summary>
	[SerializeField]
	private uTools.uTweenAlpha m_twInitialAlpha = null;

	/// <summary>ウィンドウルートのゲームオブジェクトを制御する際の 初期座標.</summary>
	[SerializeField]
	private uTools.uTweenPosition m_twInitialPosition = null;

	/// <summary>開閉演出のTweenリスト.</summary>
	[SerializeField]
	private uTools.uTweener[] m_twListOpenClose = null;

	/// <summary>ウィンドウのImage.</summary>
	[SerializeField]
	private Image m_imgWindow = null;

	/// <summary>ウィンドウの状態.</summary>
	private EWindowState m_windowState = EWindowState.Close;


	//
	// メンバ変数
	// ------------------------------------------------


	// ------------------------------------------------
	// 各種処理

	/// <summary>
	/// スキル情報ウィンドウを開く.
	/// </summary>
	/// <param name="aMdCardSkillRecord">スキル詳細情報.</param>
	/// <param name="aAttributeType">属性情報.</param>
	public static bool Open( AcMasterDataCardSkillRecord aMdCardSkillRecord, EAttributeType aAttributeType = EAttributeType.None )
	{
		// This overload calls _open() with no force flag, so it restarts the opening tween even
		// when the window is already open or opening.
		if( !IsValid == true ){ return false; }

		// A null record clears both texts and returns false without opening the window.
		if( !Instance._setupInfo( aMdCardSkillRecord ) ){ return false; }

		// ウィンドウの背景色変更
		Instance.m_imgWindow.color = Instance._getWindowColor( aAttributeType );
		
		Instance._open();
		
		return true;
	}


	/// <summary>
	/// スキル情報ウィンドウを開く.
	/// </summary>
	/// <param name="aMdCardSkillRecord">スキル詳細情報.</param>
	/// <param name="aIsOpenForce">強制的に開くか.</param>
	/// <param name="aAttributeType">属性情報.</param>
	public static bool Open( AcMasterDataCardSkillRecord aMdCardSkillRecord, bool aIsOpenForce, EAttributeType aAttributeType = EAttributeType.None )
	{
		if( !IsValid == true ){ return false; }

		if( !Instance._setupInfo( aMdCardSkillRecord ) ){ return false; }

		// ウィンドウの背景色変更
		Instance.m_imgWindow.color = Instance._getWindowColor( aAttributeType );
		
		Instance._open( aIsOpenForce );
		
		return true;
	}


	/// <summary>
	/// スキル情報ウィンドウを開く.
	/// </summary>
	/// <param name="aTitle">タイトル.</param>
	/// <param name="aDetail">詳細.</param>
	/// <param name="aIsOpenForce">強制的に開くか.</param>
	/// <param name="aAttributeType">属性情報.</param>
	public static bool Open( string aTitle, string aDetail, bool aIsOpenForce, EAttributeType aAttributeType = EAttributeType.None )
	{
		// The string overload has no null check and writes the title and detail directly to the
		// text fields.
		if( !IsValid == true ){ return false; }
		
		Instance.m_txtSkillName.text = aTitle;
		Instance.m_txtSkillInfo.text = aDetail;

		// ウィンドウの背景色変更
		Instance.m_imgWindow.color = Instance._getWindowColor( aAttributeType );
		
		Instance._open( aIsOpenForce );
		
		return true;
	}


	/// <summary>
	/// スキル情報ウィンドウを閉じる.
	/// </summary>
	public static bool Close()
	{
		if( !IsValid == true ){ return false; }
		// When the state is Close or Closing, this returns true and does nothing, so a close
		// already in progress is not restarted.
		if( IsOpen() == false ){ return true; }

		Instance._close();
		
		return true;
	}


	/// <summary>
	/// スキル情報ウィンドウが開いているか.
	/// </summary>
	/// <returns>開いている、または開く演出中なら<c>true</c>.</returns>
	public static bool IsOpen()
	{
		// IsOpen reads Instance without an IsValid check, and the non-short-circuit | gives the
		// same result as || for these comparisons.
		return ( Instance.m_windowState == EWindowState.Open | Instance.m_windowState == EWindowState.Opening );
	}


	protected override void Awake()
	{
		base.Awake();
		_initializeMember();
	}


	private void _initializeMember()
	{
		m_windowState = EWindowState.Close;
		
		m_txtSkillName.text = string.Empty;
		m_txtSkillInfo.text = string.Empty;
		
		// The tweens start disabled, and the end callback is registered once here and shared by
		// both the open and the close runs.
		AcGameUtility.SetIsEnableTweenList( m_twListOpenClose, false );
		AcGameUtility.RegistTweenListEndCallback( m_twListOpenClose, _onTweenEndOpenClose );

		// The window starts fully transparent, at the position tween's start point and inactive,
		// matching the beginning of the open animation.
		m_twInitialAlpha.alpha = 0.0f;
		m_goTwTarget.transform.localPosition = m_twInitialPosition.from;
		m_goTwTarget.SetActive( false );
	}


	private bool _setupInfo( AcMasterDataCardSkillRecord aMdCardSkillRecord )
	{
		if( aMdCardSkillRecord == null )
		{
			m_txtSkillName.text = string.Empty;
			m_txtSkillInfo.text = string.Empty;
			return false;
		}
		
		m_txtSkillName.text = aMdCardSkillRecord.Name();
		m_txtSkillInfo.text = aMdCardSkillRecord.Info();

		return true;
	}


	private void _open()
	{
		m_windowState = EWindowState.Opening;

		LcUtility.SetIsGameObjectActive( m_goTwTarget, true );
		AcGameUtility.PlayTweenListBegining( m_twListOpenClose, true );
	}


	private void _open( bool aIsOpenForce )
	{
		if( aIsOpenForce == true )
		{
			// 強制的に開く.
			_open();
		}
		else
		{
			// Without force, a request that arrives while the window is Open or Opening is
			// ignored, but one made while Closing restarts the opening.
			if( m_windowState == EWindowState.Open | m_windowState == EWindowState.Opening )
			{
				// 開く演出中か開いた状態なら何もしない.
			}
			else
			{
				_open();
			}
		}
	}


	private void _close()
	{
		m_windowState = EWindowState.Closing;
		
		LcUtility.SetIsGameObjectActive( m_goTwTarget, true );
		AcGameUtility.PlayTweenListBegining( m_twListOpenClose, false );
	}


	/// <summary>
	/// ウィンドウの色取得.
	/// </summary>
	/// <returns>The window color.</returns>
	/// <param name="aAttributeType">属性情報.</param>
	private Color _getWindowColor( EAttributeType aAttributeType )
	{
		// Black is the default for None and any attribute other than Fire, Water or Tree.
		Color color = Color.black;

		switch( aAttributeType )
		{
		case EAttributeType.Fire:
		case EAttributeType.Water:
		case EAttributeType.Tree:
			color = AcColorDefine.GetColorAttribute( aAttributeType );
			break;
		default:
			break;
		}

		// The alpha is overwritten for every attribute, including the attribute colours from
		// AcColorDefine.
		color.a = 0.9019608f;

		return color;
	}


	private void _onTweenEndOpenClose()
	{
		// Only Opening and Closing react when a tween ends; in any other state the callback
		// changes nothing.
		if( m_windowState == EWindowState.Opening )
		{
			// 開くアニメ完了.
			m_windowState = EWindowState.Open;
		}
		else if( m_windowState == EWindowState.Closing )
		{
			// 閉じるアニメ完了.
			LcUtility.SetIsGameObjectActive( m_goTwTarget, false );
			AcGameUtility.SetIsEnableTweenList( m_twListOpenClose, false );
			m_windowState = EWindowState.Close;
		}
	}




	//
	// 各種処理
	// ------------------------------------------------


}
