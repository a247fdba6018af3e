/*
 * Keeps one screen-space label on one stage land. SetupStageLand stores the scale and visibility
 * limits, the offsets and the cameras, then runs the setup coroutine, which resets the icon to the
 * free-team colour, hides the warning, cooldown and effect parts, caches the RectTransforms and
 * places the label once before switching to Running. Update does nothing until Running and until
 * the owner player is found. It then recolours the label when the land's group changes and shows
 * the capture warning, cooldown fill and boot image from the land's state. LateUpdate switches
 * projection from the stage camera to the battle camera once the battle starts. It then
 * re-projects the label through _updatePos and scales it by distance to the owner's hero, or
 * applies a fixed scale in overhead mode.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 陣地名ラベル
/// </summary>
public class AcBattleGuiStageLandName
	: AcBattleGuiNameBase
{
	//=========================================================================
	// パブリック プロパティ
	//=========================================================================

	public AcStageLand
	StageLandLink
	{
		// Null until SetupStageLand succeeds, and null again after _onDestroy; the manager matches
		// labels to lands through this reference.
		get { return m_stageLandLink; }
	}

	public Image LandIconImage
	{
		get { return m_imgIcon; }
	}
	
	public RectTransform ContaintsRootRectTransform
	{
		// Calls GetComponent on every access instead of using the RectTransform cached by the
		// setup coroutine.
		get { return m_containtsRoot.GetComponent<RectTransform>(); }
	}


	//=========================================================================
	// パブリック メソッド
	//=========================================================================

	public bool
	SetupStageLand(AcStageLand aStageLand,
	               float aMinScale,
	               float aScalingThreshold,
	               float aInvisibleAll,
	               Sprite aSprite,
	               Vector3 aPosOffsetPlayer,
	               Vector3 aPosOffsetOverhead,
	               Vector3 aScaleOverhead,
	               Camera aBattleCamera,
	               Camera aStageCamera)
	{
		// On a null land the state stays Wait, so Update never runs its body; the manager destroys
		// the label when this returns false.
		if( aStageLand == null )
		{
			return false;
		}

		m_stageLandLink = aStageLand;

		// Update ignores this state until the setup coroutine sets Running.
		m_runningState = ERunningState.Setupping;

		// m_minScale and m_scalingThreshold feed the distance scale in LateUpdate, and
		// m_invisibleAll is the XZ cutoff in _updatePos.
		m_minScale = aMinScale;
		
		m_scalingThreshold = aScalingThreshold;

		m_invisibleAll = aInvisibleAll;

		m_imgIcon.sprite = aSprite;

		m_posOffsetPlayer = aPosOffsetPlayer;

		m_posOffsetOverhead = aPosOffsetOverhead;
		
		m_scaleOverhead = aScaleOverhead;

		m_battleCameraLink          = aBattleCamera;
		// aBattleCamera must not be null, because its transform is read here without a check.
		m_battleCameraTransformLink = aBattleCamera.transform;

		//UI_STAGEカメラがステージに存在していればステージカメラを対象に使用する
		if( aStageCamera != null )
		{
			// When there is a stage camera, it is used first; LateUpdate later swaps in the battle
			// camera once the battle has started.
			m_stageCameraLink           = aStageCamera;
			m_stageCameraTransformLink  = aStageCamera.transform;

			m_currentCameraLink         = m_stageCameraLink;
			m_currentCameraTransformLink= m_stageCameraTransformLink;
		}
		else
		{
			m_currentCameraLink         = m_battleCameraLink;
			m_currentCameraTransformLink= m_battleCameraTransformLink;
		}

		// _crtnSetup has no yield before its end, so Unity runs its whole body inside this call,
		// and the state is already Running when this method returns.
		StartCoroutine(
			_crtnSetup()
			);

		return true;
	}
	

	//=========================================================================
	// 列挙型
	//=========================================================================

	enum ERunningState
	{
		/// <summary>
		/// Only Running lets Update act; Setupping is set by SetupStageLand and Running by
		/// _crtnSetup.
		/// </summary>
		Wait		= 0,
		Setupping	= 1,
		Running		= 2,
		Dead		= 3,
	}

	/// <summary>
	/// Waiting until LateUpdate has moved projection to the battle camera; after Complete, the
	/// camera is never switched again.
	/// </summary>
	enum EBattleStartWaitState
	{
		Waiting		= 0,
		Complete	= 1,
	}


	//=========================================================================
	// @name プライベート フィールド
	//=========================================================================
	
	[SerializeField]
	private Image			m_imgIcon			= null;

	/// <summary>
	/// Root of the visible content; _updatePos moves and shows or hides it, and LateUpdate scales
	/// it.
	/// </summary>
	[SerializeField]
	private GameObject		m_containtsRoot		= null;

	/// <summary>
	/// Set to fill 0 at setup and shown only while the land reports IsIncraseArea.
	/// </summary>
	[SerializeField]
	private Image			m_imgBoot			= null;

	/// <summary>
	/// Takes the same team colour as the icon.
	/// </summary>
	[SerializeField]
	private Image			m_imgArrow			= null;
	
	/// <summary>
	/// Shown while the land is being captured, and coloured with the opposing group's team colour.
	/// </summary>
	[SerializeField]
	private Text			m_txtWarning		= null;
	
	/// <summary>
	/// Its fill shows the remaining cooldown as a fraction of the barrier cooldown time.
	/// </summary>
	[SerializeField]
	private Image           m_imgCooldownTimer  = null;

	/// <summary>
	/// Played each time the cooldown image goes from hidden to shown.
	/// </summary>
	[SerializeField]
	private AcUguiTweenGroup    m_twgrpEnableCoolDown   = null;
	
	/// <summary>
	/// Played each time the boot image goes from hidden to shown.
	/// </summary>
	[SerializeField]
	private AcUguiTweenGroup    m_twgrpEnableBarrier    = null;

	/// <summary>
	/// Shown only while the capturing group is not the owner player's group.
	/// </summary>
	[SerializeField]
	private GameObject          m_goEnteredWaringEffect = null;
	
	/// <summary>
	/// Coloured together with the warning text.
	/// </summary>
	[SerializeField]
	private Image           m_imgEnterdWarningEffect    = null;


	//	クラスフィールド
	private AcStageLand	m_stageLandLink		= null;
	/// <summary>
	/// Only Update reads this.
	/// </summary>
	private ERunningState	m_runningState		= ERunningState.Wait;
	private RectTransform	m_myRectTrans		= null;
	private RectTransform	m_parentRectTrans	= null;

	private RectTransform	m_containtsRootTransLink = null;

	private AcBattlePlayer	m_ownerBattlePlayerLink	= null;

	/// <summary>
	/// Starts at 0, so the first Update recolours the label whenever the land's group is not 0.
	/// </summary>
	private int		m_lastGroupId		= 0;
	private int     m_lastCount         = 0;
	private float   m_lastAreaSize      = 0.0f;
	/// <summary>
	/// The capturing group last seen while the warning was shown.
	/// </summary>
	private int     m_lastCaptureingGorupId = 0;

	private float	m_minScale			= 0.0f;
	private float	m_scalingThreshold	= 0.0f;
	private float	m_invisibleAll		= 0.0f;

	private Vector3	m_posOffsetPlayer	= Vector3.zero;
	private Vector3	m_posOffsetOverhead	= Vector3.zero;
	private Vector3 m_scaleOverhead     = Vector3.one;

	/// <summary>
	/// In overhead mode, the fixed overhead scale is applied only when the mode differs from this
	/// value.
	/// </summary>
	private EBattleCameraMode	m_lastCameraMode			= EBattleCameraMode.None;
	private Camera				m_battleCameraLink			= null;
	private Transform			m_battleCameraTransformLink	= null;
	private Camera				m_stageCameraLink			= null;
	private Transform			m_stageCameraTransformLink	= null;

	/// <summary>
	/// This camera is used both to project the label and for the XZ distance cutoff.
	/// </summary>
	private Camera				m_currentCameraLink			= null;
	private Transform			m_currentCameraTransformLink= null;

	private EBattleStartWaitState	m_battleStartWaitState	= EBattleStartWaitState.Waiting;

	/// <summary>
	/// Drops every scene reference before the base class tears down.
	/// </summary>
	override protected void
	_onDestroy()
	{
		this.m_ownerBattlePlayerLink	= null;
		
		this.m_myRectTrans				= null;

		this.m_parentRectTrans			= null;

		this.m_stageLandLink			= null;

		this.m_battleCameraLink			= null;

		this.m_battleCameraTransformLink= null;

		this.m_stageCameraLink			= null;

		this.m_stageCameraTransformLink	= null;

		this.m_currentCameraLink			= null;

		this.m_currentCameraTransformLink	= null;

		base._onDestroy();
	}

	/// <summary>
	/// Resets the run state and offsets, and initialises both tween groups before Update can play
	/// them.
	/// </summary>
	override protected void
	_onAwake()
	{
		base._onAwake();

		this.m_runningState		= ERunningState.Wait;

		this.m_lastGroupId		= 0;

		this.m_posOffsetPlayer	= Vector3.zero;

		this.m_posOffsetOverhead= Vector3.zero;

		this.m_scaleOverhead	= Vector3.one;

		this.m_lastCameraMode	= EBattleCameraMode.None;
		
		this.m_twgrpEnableBarrier.Initialize();
		
		this.m_twgrpEnableCoolDown.Initialize();
	}
	

	/// <summary>
	/// Does all setup in one pass and waits no frames.
	/// </summary>
	IEnumerator
	_crtnSetup()
	{
		if( this.m_stageLandLink != null )
		{
			// Reset so that the first Update compares the land's group against 0.
			m_lastGroupId		= 0;
			this.m_lastCaptureingGorupId = 0;

			// The free-team colour stays until Update sees a different group id.
			var iconColor = AcColorDefine.GetTeamSideColorIcon(ETeamSide.Free);
			this.m_imgIcon.color = iconColor;
			this.m_imgArrow.color = iconColor;
			this.m_imgBoot.fillAmount = 0;
			LcUtility.SetIsGameObjectActive( this.m_txtWarning.gameObject , false );
			LcUtility.SetIsGameObjectActive( this.m_imgCooldownTimer.gameObject , false );
			LcUtility.SetIsGameObjectActive( this.m_goEnteredWaringEffect , false );

			// The parent RectTransform is the reference rect for world-to-GUI conversion; it is
			// null if the parent is not a RectTransform.
			this.m_myRectTrans		= GetComponent<RectTransform>();
			this.m_parentRectTrans	= this.m_myRectTrans.parent as RectTransform;

			this.m_containtsRootTransLink = this.m_containtsRoot.GetComponent<RectTransform>();

			// Places the label and sets its visibility once before it starts running.
			_updatePos();

			//イベント終了時にＮＧになる場合があるので
			//コールバックを登録する前に走行状態にしてしまう
			this.m_runningState		= ERunningState.Running;
		}
		yield break;
	}

	void
	Update()
	{
		if( this.m_runningState != ERunningState.Running )
		{
			return;
		}
		
		// The owner player is looked up again every frame until one exists; until then no state
		// display updates.
		if( m_ownerBattlePlayerLink == null )
		{
			m_ownerBattlePlayerLink	= AcBattlePlayerManager.GetBattlePlayerOwner();
			if( m_ownerBattlePlayerLink == null )
			{
				return;
			}
		}

		// The icon and warning are recoloured only when the land's group actually changes.
		if( this.m_lastGroupId != this.m_stageLandLink.GroupId )
		{
			this.m_lastGroupId = this.m_stageLandLink.GroupId;
			
			var iconColor = AcBattleUtility.GetTeamColor(this.m_stageLandLink.GroupId);
			this.m_imgIcon.color = iconColor;
			this.m_imgArrow.color = iconColor;
			
			// Warningの色
			Color warningColor = AcBattleUtility.GetTeamColor((int)AcBattleUtility.GetGroupIdInverse((EGroupId)this.m_stageLandLink.GroupId));
			{
				// The warning colour is the team colour of the inverse group, not of the land's
				// own group.
				this.m_txtWarning.color = warningColor;
				this.m_imgEnterdWarningEffect.color = warningColor;
			}
		}

		// The warning needs both a capture in progress and a land that belongs to a non-neutral
		// group.
		if( this.m_stageLandLink.IsCapturingArea == true &&
		    this.m_stageLandLink.GroupId != (int)EGroupId.Neutral )
		{
			// The warning is reactivated when it is hidden or when a different group starts
			// capturing; the capturing group is recorded here.
			if( this.m_txtWarning.gameObject.activeSelf == false ||
			    this.m_lastCaptureingGorupId != this.m_stageLandLink.CapturingGroupId )
			{
				this.m_lastCaptureingGorupId = this.m_stageLandLink.CapturingGroupId;
				LcUtility.SetIsGameObjectActive( this.m_txtWarning.gameObject , true );
			}

			//自分のチームでない場合
			if (this.m_stageLandLink.CapturingGroupId != this.m_ownerBattlePlayerLink.GroupId)
			{
				LcUtility.SetIsGameObjectActive(this.m_goEnteredWaringEffect, true);
			}
		}
		else
		{
			LcUtility.SetIsGameObjectActive( this.m_txtWarning.gameObject , false );
			
			LcUtility.SetIsGameObjectActive(this.m_goEnteredWaringEffect, false);
		}
    
		// The fill is the remaining time over the full cooldown; for example, 3 over a cooldown
		// time of 10 gives 0.3. The tween plays only on the change from hidden to shown.
		if (0 < this.m_stageLandLink.CooldownTimer)
		{
			if (this.m_imgCooldownTimer.gameObject.activeSelf == false)
			{
				this.m_twgrpEnableCoolDown.Play(true);
				this.m_imgCooldownTimer.gameObject.SetActive(true);
			}
			float time = this.m_stageLandLink.CooldownTimer / Singleton<AcBattleParam>.Instance.CAPTURE_BARRIER_COOLDOWN_TIME;
          
			m_imgCooldownTimer.fillAmount = time;
		}
		else
		{
			LcUtility.SetIsGameObjectActive(this.m_imgCooldownTimer.gameObject, false);
		}

		// The boot image follows IsIncraseArea, and its tween plays once each time the image
		// appears.
		if( this.m_stageLandLink.IsIncraseArea == true )
		{
			if( this.m_imgBoot.gameObject.activeSelf == false )
			{
				this.m_twgrpEnableBarrier.Play(true);
				this.m_imgBoot.gameObject.SetActive(true);
			}
		}
		else
		{
			LcUtility.SetIsGameObjectActive( this.m_imgBoot.gameObject , false );
		}
	}
	
	/// <summary>
	/// Runs after Update, so the label is placed and scaled from this frame's camera and hero
	/// positions.
	/// </summary>
	void
	LateUpdate()
	{
		EBattleCameraMode	cameraMode	= AcBattleController.GetCameraMode();
		// While Waiting: mode None changes nothing. Stage switches to the battle camera once the
		// countdown has started and the scene manager reports closed. Any other mode switches at
		// once.
		if( this.m_battleStartWaitState == EBattleStartWaitState.Waiting ) 
		{
			if( cameraMode == EBattleCameraMode.None )
			{
				//カメラ設定前なので何もしない
			}
			else if( cameraMode == EBattleCameraMode.Stage )
			{
				//ステージモードです(バトル開始前)
				// カウントダウンが始まっていない場合なにもしない
				// カウントダウンが始まっていた場合はバトルカメラを使用する
				if( AcBattleController.IsCountdown == true )
				{
					//カウントダウン開始している場合
					//ステージボーナスのムービー終了している場合はデフォルトカメラを選択する
					//[[デフォルトカメラ]]
					if ( Singleton<AcSceneManager>.Instance.IsClosed() == true )
					{
						this.m_currentCameraLink			= this.m_battleCameraLink;
						this.m_currentCameraTransformLink	= this.m_battleCameraTransformLink;
						this.m_battleStartWaitState	= EBattleStartWaitState.Complete;
					}
				}
			}
			else
			{
				this.m_currentCameraLink			= this.m_battleCameraLink;
				this.m_currentCameraTransformLink	= this.m_battleCameraTransformLink;
				this.m_battleStartWaitState	= EBattleStartWaitState.Complete;
			}
		}
		// The label is not placed until the setup coroutine has cached the content root.
		if( this.m_stageLandLink == null || this.m_containtsRootTransLink == null )
		{
			return;
		}
		// The label is placed every frame, even before the owner player is known.
		_updatePos();

		// Distance scaling needs the owner player and their hero control.
		if( m_ownerBattlePlayerLink == null )
		{
			return;
		}
		
		if( m_ownerBattlePlayerLink.HeroControlLink == null )
		{
			return;
		}
		
		if( this.m_stageLandLink == null )
		{
			return;
		}

		// Outside overhead mode, the scale follows distance every frame; in overhead mode it is
		// fixed.
		bool	isOverheadMode	= cameraMode == EBattleCameraMode.Overhead;

		if( isOverheadMode == false )
		{
			// Only horizontal distance counts, because the Y difference is zeroed.
			Vector3	distXZ	= m_stageLandLink.trans.position - m_ownerBattlePlayerLink.HeroLink.trans.position;
			distXZ.y        = 0.0f;
			float	dist	= distXZ.magnitude;

			if( dist <= 0.0f )
			{
				this.m_containtsRootTransLink.localScale = Vector3.one;
			}
			// The scale is threshold/distance clamped to [m_minScale, 1]. With threshold 10 and
			// minimum 0.3: distance 5 gives 1, 20 gives 0.5, and 50 gives 0.2, raised to 0.3.
			float	scale	= Mathf.Clamp( m_scalingThreshold / dist , m_minScale , 1.0f );
			this.m_containtsRootTransLink.localScale	= new Vector3( scale , scale , scale );
			// Recording the mode makes a later switch to overhead apply the overhead scale once.
			this.m_lastCameraMode	= cameraMode;
		}
		else
		{
			// The overhead scale is written only on the frame the mode changes into overhead.
			if( cameraMode == this.m_lastCameraMode )
			{
				return;

			}

			this.m_containtsRootTransLink.localScale	= this.m_scaleOverhead;
			this.m_lastCameraMode						= cameraMode;
		}
	}

	/// <summary>
	/// Returns visibility and writes the projected depth into the inherited m_sortPosZ. In overhead
	/// mode the offset is added in GUI space; in other modes it is added in world space before
	/// projection.
	/// </summary>
	private bool _updatePos()
	{
		bool isVisible = false;

		EBattleCameraMode	cameraMode		= AcBattleController.GetCameraMode();
		bool				isOverheadMode	= cameraMode == EBattleCameraMode.Overhead;
		if( isOverheadMode == true )
		{
			var posOHGui	= AcBattleUtility.ConvertWorldToGuiPosition(this.m_stageLandLink.trans.position,ref isVisible,ref this.m_sortPosZ,this.m_parentRectTrans,null,this.m_currentCameraLink );
			this.m_containtsRootTransLink.localPosition	= (Vector3)posOHGui + this.m_posOffsetOverhead;
		}
		else
		{
			this.m_containtsRootTransLink.localPosition	= AcBattleUtility.ConvertWorldToGuiPosition( this.m_stageLandLink.trans.position + this.m_posOffsetPlayer, ref isVisible,ref this.m_sortPosZ,this.m_parentRectTrans,null,this.m_currentCameraLink );
		}

		// The distance cutoff is checked only when the projection reports visible; for example,
		// with m_invisibleAll at 50, a land 60 units from the camera on XZ is hidden.
		if( isVisible )
		{
			var	xzDist	= this.m_stageLandLink.trans.position - this.m_currentCameraTransformLink.position ;
			xzDist.y	= 0.0f;

			if( this.m_invisibleAll < xzDist.magnitude )
			{
				isVisible	= false;
			}
		}

		// Only the content root is hidden, so the label's Update and LateUpdate keep running.
		LcUtility.SetIsGameObjectActive( this.m_containtsRoot , isVisible );

		return isVisible;
	}
}
