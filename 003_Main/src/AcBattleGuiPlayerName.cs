/*
 * Drives one battle player's floating name plate, which shows the name, hero level, HP bar, team
 * colors, attribute, player and rank icons, and a mark for a much stronger enemy.
 * SetupBattlePlayer stores the player, the camera and the scaling limits, requests icons through
 * callbacks, and starts _crtnSetup, which fills in the rest and moves the state from Setupping to
 * Running. Each LateUpdate first settles the start-of-battle display mode, then places the plate
 * by projecting the hero's world position, scales it by horizontal camera distance, and chooses
 * the live, dead or re-setup path. m_dispMode decides which of the two content roots, battle or
 * staging, is active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiPlayerName : AcBattleGuiNameBase
{
	/// <summary>
	/// Hides the base class enum of the same name. Wait lasts until setup, Setupping while
	/// _crtnSetup is pending, Running for normal updates, and Dead while HP is zero.
	/// </summary>
	new private enum ERunningState
	{
		Wait,
		Setupping,
		Running,
		Dead,
	}

	/// <summary>
	/// Picks the content root and world offset. InBattle uses m_containtsRoot with
	/// m_posOffsetPlayer. Both staging modes use m_containtsRoot2, with m_posOffsetPlayer for Upper
	/// and m_posOffsetPlayerBottom for Bottom.
	/// </summary>
	private enum EDispMode
	{
		InBattle,
		InStagingUpper,
		InStagingBottom,
	}

	/// <summary>
	/// Waiting until _lateUpdateWaiting or StartVisible settles the first display mode. Nothing in
	/// this class sets it back from Complete.
	/// </summary>
	private enum EBattleStartWaitState
	{
		Waiting,
		Complete,
	}

	//==============================================================
	[SerializeField] private Image m_imgAttributeType;
	[SerializeField] private Text m_txtName;
	[SerializeField] private Text m_txtName2;
	[SerializeField] private Text m_txtStarCount;
	[SerializeField] private Image m_imgNameBase;
	[SerializeField] private Image m_imgNameBase2;
	[SerializeField] private GameObject m_containtsRoot;
	[SerializeField] private GameObject m_containtsRoot2;
	[SerializeField] private uTools.uTweenScale m_twScale;
	[SerializeField] private Image m_imgHp;
	[SerializeField] private GameObject[] m_goListLive;
	[SerializeField] private GameObject[] m_goListDeath;
	[SerializeField] private uTools.uTweenAlpha m_twAlpha;
	[SerializeField] private GameObject m_goDeamonIconRoot;
	[SerializeField] private GameObject m_goDeamonIcon2UpperRoot;
	[SerializeField] private GameObject m_goDeamonIcon2BottomRoot;
	[SerializeField] private Image m_imgDeamonIcon;
	[SerializeField] private Image m_imgDeamonIcon2Upper;
	[SerializeField] private Image m_imgDeamonIcon2Bottom;
	[SerializeField] private Image m_imgPlayerIcon;
	[SerializeField] private Image m_imgRankIcon;

	/// <summary>
	/// Slot and level recorded at the last setup. LateUpdate compares them every Running frame and
	/// restarts _crtnSetup when either one differs.
	/// </summary>
	private int m_lastEquipCardSlotNo = -1;
	private int m_lastHeroLevel = 0;
	private ERunningState m_runningState = ERunningState.Wait;
	/// <summary>
	/// Tracks the last alpha tween played, so Show and Hide only act on a change.
	/// </summary>
	private bool m_isShow = true;
	private RectTransform m_myRectTrans = null;
	private RectTransform m_parentRectTrans = null;
	private RectTransform m_containtsRootTransLink = null;
	private RectTransform m_containtsRoot2TransLink = null;
	private Vector3 m_posOffsetPlayer = Vector3.zero;
	private Vector3 m_posOffsetPlayerBottom = Vector3.zero;
	private Vector3 m_posOffsetOverhead = Vector3.zero;
	private Vector3 m_scaleOverhead = Vector3.one;
	private AcBattlePlayer m_ownerBattlePlayerLink = null;
	public AcBattlePlayer m_battlePlayerLink { get; private set; }
	/// <summary>
	/// The plate shrinks once horizontal camera distance passes m_scalingThreshold, never below
	/// m_minScale. It is hidden at or beyond m_invisibleAll.
	/// </summary>
	private float m_minScale = 0f;
	private float m_scalingThreshold = 0f;
	private float m_invisibleAll = 0f;
	private bool m_isStagingPosUpper = true;
	/// <summary>
	/// Starts as None, so the first _updateTransform counts as a camera change and resets scale and
	/// icon visibility.
	/// </summary>
	private EBattleCameraMode m_lastCameraMode = EBattleCameraMode.None;
	private Transform m_battleCameraTransformLink = null;
	private Camera m_battleCameraLink = null;
	private EBattleStartWaitState m_battleStartWaitState = EBattleStartWaitState.Waiting;
	private EDispMode m_dispMode = EDispMode.InBattle;

/// <summary>
/// Returns false only for a null player. Sprites are assigned inside resource-holder callbacks, so
/// they land whenever those callbacks run. The remaining fields are filled by the started
/// coroutine.
/// </summary>
public bool SetupBattlePlayer( AcBattlePlayer aBattlePlayer,
								int aOwnerGroupId, int aOwnerCardTotalLevel,
								float aMinScale, float aScalingThreshold,
								float aInvisibleAll,
								Vector3 aPosOffsetPlayer,
								Vector3 aPosOffsetOverhead, Vector3 aScaleOverhead,
								Camera aBattleCamera )
{
	if( aBattlePlayer == null ){
		return	false;
	}
	m_battlePlayerLink = aBattlePlayer;

	m_twScale.enabled = false;

	m_minScale = aMinScale;
	m_scalingThreshold = aScalingThreshold;
	m_invisibleAll = aInvisibleAll;
	m_runningState = ERunningState.Setupping;
	m_isStagingPosUpper = true;
	// Player offsets come from the hero's own parameters.
	m_posOffsetPlayer = aBattlePlayer.HeroControlLink.HeroParam.m_guiNamePosOffset;
	m_posOffsetPlayerBottom = aBattlePlayer.HeroControlLink.HeroParam.m_guiNameBottomPosOffset;
	m_posOffsetOverhead = aPosOffsetOverhead;
	m_scaleOverhead = aScaleOverhead;
	m_battleCameraLink = aBattleCamera;
	m_battleCameraTransformLink = aBattleCamera.transform;

	// For a rival, all three demon-mark images get the same sprite and the player's team icon
	// color. Inside the callback, only the staging mark matching m_isStagingPosUpper stays active.
	if( _checkBattleRival( aBattlePlayer, aOwnerGroupId, aOwnerCardTotalLevel ) == true ){
		LcUtility.SetIsGameObjectActive( m_goDeamonIconRoot, true );
		AcBattleGuiResourceHolder.GetDeamonIcon( "ui_icon_DemonMark", delegate( Sprite aSp ){
			m_imgDeamonIcon.sprite = aSp;
			m_imgDeamonIcon2Upper.sprite = aSp;
			m_imgDeamonIcon2Bottom.sprite = aSp;
			Color col_target = AcColorDefine.GetTeamSideColorIcon( ( EGroupId )(aBattlePlayer.GroupId) );
			m_imgDeamonIcon.color = col_target;
			m_imgDeamonIcon2Upper.color = col_target;
			m_imgDeamonIcon2Bottom.color = col_target;
			if( m_isStagingPosUpper == true ){
				LcUtility.SetIsGameObjectActive( m_goDeamonIcon2BottomRoot, false );
			}else{
				LcUtility.SetIsGameObjectActive( m_goDeamonIcon2UpperRoot, false );
			}
		});
	}else{
		LcUtility.SetIsGameObjectActive( m_goDeamonIconRoot, false );
		LcUtility.SetIsGameObjectActive( m_goDeamonIcon2UpperRoot, false );
		LcUtility.SetIsGameObjectActive( m_goDeamonIcon2BottomRoot, false );
	}
	AcBattleGuiResourceHolder.GetIcon( UserEx.IconPath( aBattlePlayer.PlayerInfoLink.user ), delegate( Sprite spr ){
		m_imgPlayerIcon.sprite = spr;
	});
	AcBattleGuiResourceHolder.GetIcon( EnumeExt.RankPath( aBattlePlayer.PlayerInfoLink.user.battleRank ), delegate( Sprite spr ){
		m_imgRankIcon.sprite = spr;
	});

	// アイコン以降の更新は _crtnSetup() で行う
	StartCoroutine( _crtnSetup( 0.0f ) );

	return	true;
}

/// <summary>
/// True only outside replay or spectate, for a player outside the owner's group, whose card level
/// total beats the owner's by more than the master value. Example: with param1 10 and an owner
/// total of 40, a total of 55 gives 15, a rival; a total of 50 gives 10, not a rival.
/// </summary>
private bool _checkBattleRival( AcBattlePlayer aBattlePlayer, int aOwnerGroupId, int aOwnerCardTotalLevel )
{
	if( AcBattleController.IsReplayOrSpectate() == true ){
		return	false;
	}
	
	if( aBattlePlayer.IsGroupId( aOwnerGroupId ) == true ){
		// 敵チームじゃない
		return	false;
	}
	
	int	level = aBattlePlayer.GetCardLevelTotal() - aOwnerCardTotalLevel;
	if( ( int )AcMasterDataAll.GetById( "BATTLE_RIVAL_CARD_LV" ).param1 >= level ){
		// 一定数値以下
		return	false;
	}
	
	return	true;
}

public bool IsTargetHero( int aHeroId )
{
	if( m_battlePlayerLink == null ){
		return	false;
	}
	return	( m_battlePlayerLink.HeroLink.Id == aHeroId );
}

public RectTransform GetAttributeIconRectTransform()
{
	return	m_imgAttributeType.rectTransform;
}

private	bool	_isOwner()
{
	if( m_battlePlayerLink == null ){
		return	false;
	}
	return	( m_battlePlayerLink.UserType == EUserType.Owner );
}

// _onAwake() ではプレーヤー情報未確定のため、セットアップ終了までに時間をかけて更新する
private IEnumerator _crtnSetup( float aDelay )
{
	if( m_battlePlayerLink == null ){
		yield break;
	}
	
	// Initial setup and level changes pass 0. Equipment changes pass 0.8 seconds.
	WaitForSeconds	wait_for_seconds = new WaitForSeconds( aDelay );
	yield return	wait_for_seconds;

	// Resets to the live layout, which also undoes the death layout after a re-setup.
	LcUtility.SetIsGameObjectActiveArray( m_goListLive, true );
	LcUtility.SetIsGameObjectActiveArray( m_goListDeath, false );

	bool isOwner = _isOwner();

	RefreshName();

	// HPバー色
	{
		Color	col = AcBattleUtility.GetTeamColor( m_battlePlayerLink.GroupId );
		m_imgHp.color = col;
	}
	// バー色
	{
		Color	col = AcBattleUtility.GetTeamUINameColor( m_battlePlayerLink.GroupId );
		m_imgNameBase.color = col;
		m_imgNameBase2.color = col;
	}

	// Ending here leaves the state at Setupping. LateUpdate then runs _updateDeath, which sets
	// Running once HP is above zero.
	AcCardReal	equipCardReal = m_battlePlayerLink.BattleHeroReal.EquipCardRealLink;
	if( equipCardReal == null ){
		// プレーヤー情報未確定
		yield break;
	}

	m_txtStarCount.text = StringBufferTemporary.Sbt.ToString( m_battlePlayerLink.BattleHeroReal.HeroLevel, -1 );
	
	EAttributeType	attr = m_battlePlayerLink.BattleHeroReal.GetCurrentAttributeType();
	AcBattleGuiResourceHolder.GetCardAtrributeSprite( attr, delegate( Sprite aSp ){
		m_imgAttributeType.sprite = aSp;
		m_imgAttributeType.color = AcColorDefine.GetColorAttribute( attr );
		// isOwner is captured before the callback. Non-owner plates hide the attribute icon here,
		// and LateUpdate can turn it back on for a locked or camera-followed hero.
		if( isOwner == false ){
			// 自分以外
			m_imgAttributeType.gameObject.SetActive( false );
		}
	});

	// Records the values that the change checks in LateUpdate compare, so this setup does not
	// trigger another one at once.
	m_lastEquipCardSlotNo = m_battlePlayerLink.GetCurrentEquipCardSlotNo();
	m_lastHeroLevel = m_battlePlayerLink.BattleHeroReal.HeroLevel;

	AcGameUtility.PlayTweenBegining( m_twScale, true );

	// SE
	if( isOwner == true ){
		AcAudioManager.PlaySe( "se_common/se_ui_card_change00" );
	}else if( m_battlePlayerLink.HeroLink.Id == AcBattlePlayerManager.GetBattlePlayerOwnerTargetObjectId() ){
		AcAudioManager.PlaySe( "se_common/se_ui_card_change01" );
	}

	m_runningState = ERunningState.Running;
}

/// <summary>
/// Order each frame: start wait, display mode, null checks, owner lookup, death monitoring,
/// re-setup checks, placement, HP, and attribute icon visibility.
/// </summary>
void LateUpdate()
{
	if( m_battleStartWaitState == EBattleStartWaitState.Waiting ){
		_lateUpdateWaiting();
		return;
	}else{
		// After the start, staging layout is used only during team appearance before the
		// countdown.
		if( ( AcBattleController.IsTeamAppearance == true )
		&&  ( AcBattleController.IsCountdown == false ) ){
			_setDispModeStaging();
		}else{
			m_dispMode = EDispMode.InBattle;
		}
	}
	
	// Hides both roots while the hero object is missing, without changing any state.
	if( m_battlePlayerLink == null
	||  m_battlePlayerLink.HeroControlLink == null
	||  m_battlePlayerLink.HeroControlLink.Hero == null ){
		LcUtility.SetIsGameObjectActive( m_containtsRoot, false );
		LcUtility.SetIsGameObjectActive( m_containtsRoot2, false );
		return;
	}
	
	// Caches the owner on the first successful lookup. Every later check relies on it being set.
	if( m_ownerBattlePlayerLink == null ){
		m_ownerBattlePlayerLink = AcBattlePlayerManager.GetBattlePlayerOwner();
		if( m_ownerBattlePlayerLink == null ){
			// プレーヤー情報未確定
			return;
		}
	}
	
	if( m_runningState != ERunningState.Running ){
		// 生死は監視し続ける
		_updateDeath();
		return;
	}

	// 装備カードのリアルタイム切替え時は待ち時間を入れて _crtnSetup() で再初期化する
	if( m_lastEquipCardSlotNo != m_battlePlayerLink.GetCurrentEquipCardSlotNo() ){
		m_runningState = ERunningState.Setupping;
		m_lastEquipCardSlotNo = m_battlePlayerLink.GetCurrentEquipCardSlotNo();
		StartCoroutine( _crtnSetup( 0.8f ) );
		return;
	}
	// A level change re-runs setup with no delay, so the star count updates at once.
	if( m_lastHeroLevel != m_battlePlayerLink.BattleHeroReal.HeroLevel ){
		m_runningState = ERunningState.Setupping;
		m_lastHeroLevel = m_battlePlayerLink.BattleHeroReal.HeroLevel;
		StartCoroutine( _crtnSetup( 0.0f ) );
		return;
	}

	_updateTransform();

	// HP更新
	float	hp_ratio = m_battlePlayerLink.HeroLink.GetRatioHp();
	// Writes fillAmount only on a change.
	if( m_imgHp.fillAmount != hp_ratio ){
		m_imgHp.fillAmount = hp_ratio;
	}
	// At zero HP the death layout is shown. From then on, _updateDeath is what notices a revival.
	if( hp_ratio <= 0.0f ){
		// 死亡情報切替え
		m_runningState = ERunningState.Dead;
		LcUtility.SetIsGameObjectActiveArray( m_goListLive, false );
		LcUtility.SetIsGameObjectActiveArray( m_goListDeath, true );
		return;
	}
	
	// カメラチェック
	
	if( m_lastCameraMode != EBattleCameraMode.Player ){
		// プレーヤーカメラではない
		return;
	}
	
	// Reached only under the player camera; m_lastCameraMode was just updated by _updateTransform.
	// In replay or spectate, the icon is shown for the hero the player camera follows. In a live
	// battle, it is shown on the owner's own plate. Otherwise the lock check below decides.
	if( AcBattleController.IsReplayOrSpectate() ){
		// 観戦者はプレーヤー視点カメラの対象のときだけ属性アイコンを表示する
		if( AcBattleController.GetCameraMode() == EBattleCameraMode.Player
		&&  AcBattleController.IsPlayerCameraOwner( m_battlePlayerLink.HeroControlLink ) ){
			LcUtility.SetIsGameObjectActive( m_imgAttributeType.gameObject, true );
			return;
		}
	}else if( m_battlePlayerLink == m_ownerBattlePlayerLink && _isOwner() ){
		// 自分を表示
		LcUtility.SetIsGameObjectActive( m_imgAttributeType.gameObject, true );
		return;
	}
	
	// Shows the icon on the hero the owner has targeted. Other non-owner plates hide it.
	if( m_ownerBattlePlayerLink.HeroControlLink.TargetObj == null
	||  m_ownerBattlePlayerLink.HeroControlLink.TargetObj != m_battlePlayerLink.HeroLink ){
		// 自分がロックしていない
		if( _isOwner() == false  ){
			LcUtility.SetIsGameObjectActive( m_imgAttributeType.gameObject, false );
		}
	}else{
		LcUtility.SetIsGameObjectActive( m_imgAttributeType.gameObject, true );
	}
}

/// <summary>
/// Settles the first display mode. If the battle is running, InBattle is shown and the state
/// becomes Complete. During team appearance with the scene open, staging is shown and the state
/// becomes Complete. Before the countdown, InBattle roots stay hidden and waiting continues. If the
/// scene is closed, InBattle is shown and the state becomes Complete. Otherwise nothing is touched.
/// </summary>
private void _lateUpdateWaiting()
{
	// is_simple_mode is passed as the visibility flag, so false hides the active root.
	bool	is_send_dispchange = true;
	bool	is_simple_mode = true;

	if( AcBattleUtility.IsBattleRunning() == true ){
		// バトル中
		m_dispMode = EDispMode.InBattle;
		m_battleStartWaitState = EBattleStartWaitState.Complete;
		is_simple_mode = false;
	}else if( ( AcBattleController.IsTeamAppearance == true )
	&&		  ( Singleton<AcSceneManager>.Instance.IsOpened() == true ) ){
		// チームが登場したときの表示モード
		_setDispModeStaging();
		m_battleStartWaitState = EBattleStartWaitState.Complete;
	}else if( AcBattleController.IsCountdown == false ){
		// カウントダウン前
		is_simple_mode = false;
		m_dispMode = EDispMode.InBattle;
	}else if( Singleton<AcSceneManager>.Instance.IsClosed() == true ){
		m_battleStartWaitState = EBattleStartWaitState.Complete;
		m_dispMode = EDispMode.InBattle;
	}else{
		is_send_dispchange = false;
	}
	if( is_send_dispchange == true ){
		_selectObjectFromDispMode( is_simple_mode );
	}
}

// 死亡時は位置更新だけ
private void _updateDeath()
{
	// Keeps following the hero while not Running. Any HP above zero restores the live layout and
	// sets Running, which also covers the Setupping state.
	_updateTransform();
	float	hp_ratio = m_battlePlayerLink.HeroLink.GetRatioHp();
	if( hp_ratio <= 0.0f ){
		return;
	}

	// 復活したっぽい
	LcUtility.SetIsGameObjectActiveArray( m_goListLive, true );
	LcUtility.SetIsGameObjectActiveArray( m_goListDeath, false );	
	m_runningState = ERunningState.Running;
}

/// <summary>
/// Returns the visibility flag written by ConvertWorldToGuiPosition through result. It returns
/// false when no root is chosen and always false under the overhead camera.
/// </summary>
private bool _updateTransform()
{
	bool	result = false;
	
	EBattleCameraMode	camera_mode = AcBattleController.GetCameraMode();

	if( ( camera_mode != EBattleCameraMode.Overhead ) ){
		// ステージ主観時
		RectTransform	targetRectTransform = null;
		Vector3			targetOffset = Vector3.zero;
		switch( m_dispMode ){
		case EDispMode.InBattle:
			targetRectTransform = m_containtsRootTransLink;
			targetOffset = m_posOffsetPlayer;
			break;
		case EDispMode.InStagingUpper:
			targetRectTransform = m_containtsRoot2TransLink;
			targetOffset = m_posOffsetPlayer;
			break;
		case EDispMode.InStagingBottom:
			targetRectTransform = m_containtsRoot2TransLink;
			targetOffset = m_posOffsetPlayerBottom;
			break;
		}
		// A root is null when _onAwake has not cached it yet.
		if( targetRectTransform == null ){
			return false;
		}
		
		// Dof用Quadより手前側に回す処理を行う
		Vector3	rectpos = AcBattleUtility.ConvertWorldToGuiPosition(
										m_battlePlayerLink.HeroLink.trans.position + targetOffset,
										ref result, ref m_sortPosZ,	m_parentRectTrans, null, m_battleCameraLink );
		targetRectTransform.localPosition = rectpos;
		// On a camera change, the scale goes back to 1 and the attribute icon is turned on.
		// LateUpdate may hide the icon again.
		if( camera_mode != m_lastCameraMode ){
			// カメラ変更されたときに、変な状態になっていることがあるので、カメラ切り替え時にスケール1に戻す
			targetRectTransform.localScale = Vector3.one;
			LcUtility.SetIsGameObjectActive( m_imgAttributeType.gameObject, true );
		}

		bool	isDisp = result;
		
		m_lastCameraMode = camera_mode;
		
		// With scaling disabled by quality settings, visibility follows the projection result
		// alone.
		if( AcConfigParam.IsEnableQualityLevel( AcConfigQualityLevelDefine.ENABLE_GUI_PLAYER_NAME_SCALE ) == false ){
			_selectObjectFromDispMode( isDisp );
			return	result;
		}

		// スケール
		Vector3		delta = m_battlePlayerLink.HeroLink.trans.position - m_battleCameraTransformLink.position;
		delta.y = 0.0f;
		float	distance = delta.magnitude;
		if( distance < m_scalingThreshold ){
			// デフォルトスケール
			targetRectTransform.localScale = Vector3.one;
		}else{
			float	scale = Mathf.Clamp( m_scalingThreshold / distance, m_minScale, 1.0f );
			targetRectTransform.localScale = new Vector3( scale, scale, scale );
		}

		// 非表示閾値
		if( result == true
		&&  m_invisibleAll <= delta.magnitude ){
			isDisp = false;
		}

		// HPとプレーヤー情報の表示切り替え

		_selectObjectFromDispMode( isDisp );
		
	}else{
		// 俯瞰時は上部に固定
		Vector3	rectpos = AcBattleUtility.ConvertWorldToGuiPosition(
										m_battlePlayerLink.HeroLink.trans.position,
										ref result, ref m_sortPosZ,	m_parentRectTrans, null, m_battleCameraLink );
		// The overhead offset is added in GUI space after projection, unlike the world-space
		// offsets above.
		m_containtsRootTransLink.localPosition = rectpos + m_posOffsetOverhead;
		// Layout and scale are applied only on the switch into overhead. Later frames only move
		// the plate.
		if( camera_mode != m_lastCameraMode ){
			// カメラ切り替え時に俯瞰用の表示とスケールにする
			LcUtility.SetIsGameObjectActive( m_containtsRoot, true );
			LcUtility.SetIsGameObjectActive( m_containtsRoot2, false );
			LcUtility.SetIsGameObjectActive( m_imgAttributeType.gameObject, false );
			m_containtsRootTransLink.localScale = m_scaleOverhead;
			m_lastCameraMode = camera_mode;
		}
		return	false;
	}

	return	result;
}

private void _setDispModeStaging()
{
	// The staging side follows m_isStagingPosUpper, which SetupBattlePlayer sets to true.
	m_dispMode = ( m_isStagingPosUpper == true ) ? EDispMode.InStagingUpper : EDispMode.InStagingBottom;
}

/// <summary>
/// The root that is not chosen is always deactivated. Only the chosen root follows isDisp.
/// </summary>
private void _selectObjectFromDispMode( bool isDisp )
{
	switch( m_dispMode ){
	case EDispMode.InBattle:
		LcUtility.SetIsGameObjectActive( m_containtsRoot, isDisp );
		LcUtility.SetIsGameObjectActive( m_containtsRoot2, false );
		break;
	case EDispMode.InStagingUpper:
	case EDispMode.InStagingBottom:
		LcUtility.SetIsGameObjectActive( m_containtsRoot, false );
		LcUtility.SetIsGameObjectActive( m_containtsRoot2, isDisp );
		break;
	}
}

/// <summary>
/// Unlike _isOwner, this asks the player object itself rather than comparing UserType.
/// </summary>
public bool IsOwner()
{
	if( m_battlePlayerLink == null ){
		return	false;
	}
	return	m_battlePlayerLink.IsOwner();
}

/// <summary>
/// Skips the start wait and forces staging mode. From then on, LateUpdate recomputes the mode every
/// frame.
/// </summary>
public void StartVisible()
{
	if( m_battlePlayerLink == null ){
		return;
	}
	
	m_battleStartWaitState = EBattleStartWaitState.Complete;
	
	_setDispModeStaging();
}

public void RefreshName()
{
	if( m_battlePlayerLink == null ){
		return;
	}
	
	string	name_text = m_battlePlayerLink.GetName();
	m_txtName.text  = name_text;
	m_txtName2.text = name_text;
}
/// <summary>
/// Show plays the alpha tween with true as its flag's opposite, false, and Hide plays it with true;
/// m_isShow makes repeated calls do nothing.
/// </summary>
public void Show()
{
	if( m_isShow == true ){
		return;
	}
	
	if( m_twAlpha.enabled == false ){
		m_twAlpha.enabled = true;
	}
	AcGameUtility.PlayTweenBegining( m_twAlpha, false );
	
	m_isShow = true;
}
public void Hide()
{
	if( m_isShow == false ){
		return;
	}

	if( m_twAlpha.enabled == false ){
		m_twAlpha.enabled = true;
	}
	AcGameUtility.PlayTweenBegining( m_twAlpha, true );
	
	m_isShow = false;
}

public	Transform	GetAttributeIconTransform()
{
	return	m_imgAttributeType.transform;
}

/// <summary>
/// Makes the next Running frame see a changed slot and re-run setup after the 0.8 second delay,
/// unless the current slot is -1.
/// </summary>
public void ClearLastEquipCardSlotNo()
{
	m_lastEquipCardSlotNo = -1;
}

/// <summary>
/// Drops cached references before the base cleanup.
/// </summary>
protected override void _onDestroy()
{
	m_ownerBattlePlayerLink = null;
	m_myRectTrans = null;
	m_parentRectTrans = null;
	m_battlePlayerLink = null;
	m_battleCameraLink = null;
	m_battleCameraTransformLink = null;

	base._onDestroy();
}
/// <summary>
/// Caches both root RectTransforms, which _updateTransform needs. It then activates the battle root
/// as the countdown view.
/// </summary>
protected override void _onAwake()
{
	base._onAwake();

	m_runningState = ERunningState.Wait;

	m_twScale.enabled = false;
	m_posOffsetPlayer = Vector3.zero;
	m_posOffsetOverhead = Vector3.zero;
	m_scaleOverhead = Vector3.one;
	m_lastCameraMode = EBattleCameraMode.None;
	m_containtsRootTransLink = m_containtsRoot.GetComponent<RectTransform>();
	m_containtsRoot2TransLink = m_containtsRoot2.GetComponent<RectTransform>();

	// カウントダウン中は、シンプル表示
	_selectObjectFromDispMode( true );
}
protected override void _onStart()
{
	m_myRectTrans = GetComponent<RectTransform>();
	// The parent is the space that ConvertWorldToGuiPosition maps into. The explicit cast throws
	// if the parent is not a RectTransform.
	m_parentRectTrans = ( RectTransform )m_myRectTrans.parent;
}
}
