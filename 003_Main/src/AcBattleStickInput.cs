/*
 * Turns a drag on the battle touch area into a snapped movement or dash direction on every frame,
 * animates the on-screen stick, and passes the result to a registered callback. Update picks one
 * of three modes: dash while long-pressing, move while dragging, or no input. In dash and move
 * modes, the drag vector is rotated by a pivot rotation, flattened to the XZ plane when IsXZOnly
 * is set, and snapped by ConvertStickResolutionDir to one of 2 × m_stickResolution directions.
 * Update does nothing past the bottom-menu repositioning until SetInputCallback has supplied a
 * callback, and SetPivotTransform must be called before any dash or move input, because both paths
 * read the pivot's rotation. Each mode only sets target values; CalcInterpolation then eases the
 * visuals toward them using unscaled time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AcBattleStickInput : MonoBehaviour
{
	[SerializeField]
	private AcBattleStickDragArea m_dragArea;									// ドラッグエリア
	[SerializeField]
	private RectTransform m_transReactionRing;									// リアクションリング
	[SerializeField]
	private AcBattleCompassOperation m_operationWindow;							// 操作方法ウィンドウ
	[SerializeField]
	private uTools.uTweener m_hideTweener;
	[SerializeField]
	private RectTransform			m_StickRoot				= null;				// スティックのルート
	[SerializeField]
	private RectTransform			m_PlayerPivotCircleHead	= null;				// スティックの頭
	[SerializeField]
	private RectTransform			m_PlayerPivotLine		= null;				// スティックのライン
	[SerializeField]
	private RectTransform			m_PlayerPivotCircleTail	= null;				// スティックの尻尾
	[SerializeField]
	private List<Image>				m_PlayerPivotImageList	= null;				// スティックの色が変わるパーツのリスト

	[SerializeField]
	private CanvasGroup				m_StickCanvasGroup	= null;					// スティックのキャンバスグループ
	[SerializeField]
	private Color					m_beginColor;									// 初期カラー
	[SerializeField]
	private Color					m_endColor;										// ジャストカラー
	/// <summary>
	/// Used here only as the line-length threshold at which the stick colour moves toward
	/// m_endColor.
	/// </summary>
	[SerializeField]
	private float m_maxMoveDragDist = 400;										// 移動に使用する最大ドラッグ距離
	/// <summary>
	/// In dash mode the horizontal drag is clamped to ±this value, and the vertical part is derived
	/// so that the dash vector always has exactly this length.
	/// </summary>
	[SerializeField]
	private float m_maxDashDragDist = 60;										// ダッシュ操作に使用する最大ドラッグ距離
	[SerializeField]
	private float m_maxReactionRingMoveDist = 120;								// リアクションリングの移動に使用する最大ドラッグ距離
	/// <summary>
	/// Number of snap steps per 180 degrees; the resulting direction ids run from 0 to 2 ×
	/// m_stickResolution − 1, for example 0 to 127 at 64.
	/// </summary>
	[SerializeField]
	private int m_stickResolution = 64;											// スティックの入力解像度
	[SerializeField]
	private float m_interStickFade = 8;											// 表示非表示の補完速度
	/// <summary>
	/// In move mode, while the drag stays within this many degrees of straight up, the pivot
	/// rotation captured at first input is kept rather than re-read, so the direction frame stays
	/// fixed.
	/// </summary>
	[SerializeField]
	private float m_inputDirFixedRange = 70;									// 入力方向の固定角度
	[SerializeField]
	private float m_colorChangeInter = 8;										// 色の遷移速度
	private StickInputCallback m_inputCallback;
	/// <summary>
	/// When true, directions lose their Y component and are rebuilt from the snapped angle. When
	/// false, only the direction id is snapped and the vector is just normalized.
	/// </summary>
	private bool m_isXZOnly = true;
	/// <summary>
	/// Move mode's captured pivot rotation; dash mode reads the pivot's live rotation instead.
	/// </summary>
	private Quaternion m_inputPivotRot = Quaternion.identity;					// スティックの入力基準方向
	private Transform m_transRotationPivot;
	private bool m_isActiveTargetAI = false;
	/// <summary>
	/// True while a move direction beyond the drag detect distance is active; clearing it forces
	/// the pivot rotation to be captured again on the next input.
	/// </summary>
	private bool m_isInputDir = false;
	private Vector3 m_initialPos = Vector3.zero;
	private bool m_isIgnoreMoveInput = false;
	private float m_stickColorRate = 0;

	private RectTransform	m_trans = null;										// 自分のrect transform
	/// <summary>
	/// Starts at 0, so a saved offset level of 0 never triggers the first reposition.
	/// </summary>
	private int m_preBottomUIOffset = 0;										// bottom ui offset level previous value
	//=========================================================================
	public bool IsDragging			{ get { return m_dragArea.IsDragging || m_dragArea.IsPressing; } }
	public bool IsPressing			{ get { return m_dragArea.IsPressing; } }
	public bool IsPressed			{ get { return m_dragArea.IsPressed; } }
	public bool IsTapped			{ get { return m_dragArea.IsTapped; } }
	public bool IsLongPressing		{ get { return m_dragArea.IsLongPressing; } }
	public int TouchId				{ get { return m_dragArea.TouchId; } }			//! タッチID(ドラッグがされてなければ-1が返る)
	public bool IsXZOnly			{ get { return m_isXZOnly; } set { m_isXZOnly = value; } }
	//! ダッシュ入力を無視するか
	public bool IsIgnoreDashInput	{ get { return m_dragArea.IsIgnoreLongPress; } set { m_dragArea.IsIgnoreLongPress = value; } }
	//! スティック移動入力を無視するか
	public bool IsIgnoreMoveInput	{ get { return m_isIgnoreMoveInput; } set { m_isIgnoreMoveInput = value; } }
	//! N ボタン入力を無視するか(ダッシュも無視)
	public bool IsIgnoreInput		{ get { return m_dragArea.IsIgnoreInput; } set { m_dragArea.IsIgnoreInput = value; } }
	//! AIがPLAYER専用を操作している状態か？
	public void SetIsActiveTargetAI( bool aIsActive ) { m_isActiveTargetAI = aIsActive; }
	public bool IsActiveTargetAI() { return m_isActiveTargetAI; }

	//-------------------------------------------------------------------------
	// ドラッグ入力領域を有効or無効にする
	public void EnableInputArea( bool aIsEnable = true )
	{
		m_dragArea.IsIgnoreInputArea = aIsEnable;
		if ( !aIsEnable )
		{
			// Disabling also cancels any input in progress on the drag area.
			m_dragArea.CancelInput();
		}
	}

	//-------------------------------------------------------------------------
	// ドラッグ入力領域を無効にする
	public void DisableInputArea()
	{
		EnableInputArea( false );
	}

	//-------------------------------------------------------------------------
	// 表示
	public void Show( bool aIsShow = true )
	{
		// The tween runs forward to show the stick and in reverse to hide it.
		m_hideTweener.Play( aIsShow ? uTools.PlayDirection.Forward : uTools.PlayDirection.Reverse );
	}

	//-------------------------------------------------------------------------
	// 非表示
	public void Hide()
	{
		Show( false );
	}

	//-------------------------------------------------------------------------
	// 入力キャンセル
	public void CancelInput()
	{
		m_dragArea.CancelInput();
	}

	//-------------------------------------------------------------------------
	// スティックの入力操作のコールバックを設定
	public void SetInputCallback( StickInputCallback aCallback )
	{
		m_inputCallback = aCallback;
	}

	//-------------------------------------------------------------------------
	// 移動方向の計算に使用するピボットのTransformを設定
	public void SetPivotTransform( Transform aRotationPivot )
	{
		m_transRotationPivot = aRotationPivot;
	}

	//-------------------------------------------------------------------------
	void Awake()
	{
		// 自分のRTを取得
		m_trans = gameObject.GetComponent<RectTransform>();
		if ( m_trans != null )
		{
			// The base position; bottom-menu offsets are added to this value rather than to the
			// current one, so they never accumulate.
			m_initialPos = m_trans.anchoredPosition;
		}
	}

	//-------------------------------------------------------------------------
	void Start()
	{
		// ベースのカラーを設定させておく
		for ( int i = 0; i < m_PlayerPivotImageList.Count; ++i )
		{
			m_PlayerPivotImageList[i].color = m_beginColor;
		}
	}

	//-------------------------------------------------------------------------
	void Update()
	{
		// マスターデータが読み込み終了した状態で、ボトムメニューのオフセットが更新されていたら
		if ( Singleton<AcMasterDataAll>.IsValid )
		{
			if ( Singleton<AcMasterDataAll>.Instance.IsReady() )
			{
				// Repositions only after master data is ready and only when the offset level has
				// changed. Y becomes the initial Y plus the current offset value.
				if ( m_preBottomUIOffset != AcConfigParam.BottomMenuOffsetLevel )
				{
					// 位置設定
					float offset = AcConfigParam.BottomMenuOffsetValue;
					Vector3 pos = m_trans.anchoredPosition;
					pos.y = m_initialPos.y + offset;
					m_trans.anchoredPosition = pos;
					m_preBottomUIOffset = AcConfigParam.BottomMenuOffsetLevel;
				}
			}
		}

		// Without a callback, everything below is skipped, including the stick animation.
		if ( m_inputCallback == null )
		{
			return;
		}

		// Uses unscaled time, so the stick keeps animating regardless of any game time scale.
		float       dt         = AcGameTimer.System.unscaledDeltaTime;
		bool		isDash      = m_dragArea.IsLongPressing;				// ダッシュコマンドかどうか
		if ( m_isActiveTargetAI )					// AIが専用を使用している場合
		{
			// While AI drives the player, the dash state comes from the player manager instead of
			// the touch long-press.
			isDash = AcBattlePlayerManager.IsBattlePlayerOwnerDash();		// ダッシュコマンド完了フラグは直接値を拾ってくる
		}

		// ダッシュコマンド発動中は「専用を使用する」の表示は常に出さない
		// ダッシュコマンドを入力した場合は「専用を使用する」の表示はその間だけは出さない
		// ダッシュ操作が強制的に無効な瞬間が実質なさそうなので除外を入れる
		if ( isDash || m_dragArea.IsDragging || IsIgnoreDashInput || IsIgnoreInput )
		{
			// Priority of the operation text: hidden during dash, drag or ignored input; then
			// hidden in replay or spectate; then the capture text while capturing; otherwise the
			// dash text.
			m_operationWindow.HideText();
		}
		else if ( AcBattleController.IsReplayOrSpectate() )					// リプレイ時は表示させない
		{
			m_operationWindow.HideText();
		}
		else if( AcBattleController.IsManualPlayerCapturing() )
		{
			//ダッシュは専用がないので入力で取る
			m_operationWindow.ShowInputCaptureText();
		}
		else
		{
			m_operationWindow.ShowInputDashText();
		}

		Vector3 dir		= Vector3.zero;		// 入力されていなければ向きなし
		int		dirId	= -1;				// 入力されていなければ向きIDなし
		// These defaults describe the no-input case: the line shrinks to zero length, the head
		// returns to the origin at full scale, and the ring returns to the centre at speed 16.
		float   interReactionRingPos
						= 16;				// リアクションリングのDST_POSの追従速度
		float	interPivotLineScale
						= 8;				// ピボットライン・Circle(Head)の補間速度
		float	finalPivotLineScale
						= 0;				// ピボットラインの長さの最終値
		float   finalReactionRingPos
						= 0;				// リアクションリングのDST_POSの最終位置
		float	finalPivotCircleHeadScaleRate
						= 1;				// ピボットCircle(Head)の最終Scale値の倍率(0-1)
		Vector3 finalPivotCircleHeadPos
						= Vector3.zero;		// ピボットCircle(Head)の最終位置(座標系はスティックピボットに対して)

		// 回転軸による補正前の方向
		if (isDash && !m_isActiveTargetAI && AcBattleController.IsGameRunning
			&& !IsIgnoreDashInput && !IsIgnoreInput)
		{
			// Dash mode applies only to human input while the game is running and neither dash nor
			// all input is ignored; otherwise a long press falls through to move mode.
			Vector2 dragDist	= m_dragArea.DragDist;

			// ダッシュ操作の場合
			float dragX	= (float)( dragDist.x / m_transReactionRing.lossyScale.x );
			float dragY	= (float)( dragDist.y / m_transReactionRing.lossyScale.y );
			dragX	= Mathf.Clamp( (float)dragX, -m_maxDashDragDist, m_maxDashDragDist );
			// Y is placed on the dash circle, so the vertical drag itself is ignored. With a
			// maximum of 60 and dragX 36, dragY = √(3600 − 1296) = 48.
			dragY	= Mathf.Sqrt( Mathf.Max( 0, m_maxDashDragDist * m_maxDashDragDist - dragX * dragX ) );
			float eulerZ	= Vector2.Angle( Vector2.up, new Vector2( dragX, dragY ) );	// 角度
			// 0度軸からどっち方向なのかを補正
			if ( dragX > 0 )
			{
				eulerZ	= -eulerZ;
			}
			m_PlayerPivotLine.localEulerAngles = new Vector3( 0, 0, eulerZ );	// 角度補正

			// リアクションリングの移動処理
			if ( !AcBattleController.IsManualPlayerCapturing() )
			{
				// The ring follows the horizontal drag, clamped to ±m_maxReactionRingMoveDist, at
				// the slower speed 8. While the player is capturing it stays at its default
				// target.
				finalReactionRingPos	= Mathf.Clamp( (float)dragDist.x / m_transReactionRing.lossyScale.x, -m_maxReactionRingMoveDist, m_maxReactionRingMoveDist );
				interReactionRingPos	= 8;
			}

			finalPivotLineScale						= 0;		// 方向矢印ラインは消す
			finalPivotCircleHeadScaleRate			= 0;		// CircleはScaleを0にする.
			// Dash reads the pivot's current rotation on every frame rather than the rotation
			// captured in move mode.
			Quaternion invPivotInput				= m_transRotationPivot.rotation;
			Vector3 worldDirFromPivot				= new Vector3( dragX, 0, dragY );
			CalcPivotInputDir( ref worldDirFromPivot, ref invPivotInput );	// 片側に傾いて固定されてしまわないように調製
			dirId									= ConvertStickResolutionDir( ref worldDirFromPivot );
			dir										= worldDirFromPivot;
		}
		else if ( m_dragArea.IsDragging && !m_isActiveTargetAI && AcBattleController.IsGameRunning
			&& !IsIgnoreMoveInput && !IsIgnoreInput)
		{
			// 移動操作の場合
			Vector2 dragDist		= m_dragArea.DragDist;

			// スティックを回す
			float eulerZ	= Vector2.Angle( Vector2.up, dragDist );	// 角度
			// 0度軸からどっち方向なのかを補正
			if ( dragDist.x > 0 )
			{
				eulerZ	= -eulerZ;
			}
			m_PlayerPivotLine.localEulerAngles = new Vector3( 0, 0, eulerZ );	// 角度補正

			// 先頭のCircleの位置を求める
			finalPivotCircleHeadPos	= new Vector2( (float)dragDist.x / m_PlayerPivotCircleHead.lossyScale.x, (float)dragDist.y / m_PlayerPivotCircleHead.lossyScale.y );

			// 先頭CircleのScaleを動かす
			finalPivotCircleHeadScaleRate	= 1;		// CircleのScaleは1にしておく

			// ラインのスケールを動かす
			float moveDist = finalPivotCircleHeadPos.magnitude;
			// The line's target length is the head's distance from the stick origin in the head's
			// scaled units.
			finalPivotLineScale				= moveDist;
			interPivotLineScale				= 0;

			// Drags shorter than the detect distance move the visuals but send a zero direction
			// and id −1.
			if ( dragDist.magnitude > m_dragArea.DragDetectDist )
			{
				// 解像度での方向を算出
				Vector3 worldDirFromPivot	= new Vector3( dragDist.x, 0, dragDist.y );

				// 角度が動かなければ方向を更新しない
				if ( !m_isInputDir ||		// 方向が入力されていない時は無条件で更新
					Vector3.Dot( worldDirFromPivot.normalized, Vector3.forward ) < Mathf.Cos( m_inputDirFixedRange * Mathf.Deg2Rad ) )	// 前方方向に対して 2*inputDirFixedRange度 の間ならば固定
				{
					// The pivot rotation is captured at first input and again each time the drag
					// swings more than m_inputDirFixedRange degrees away from straight up.
					m_inputPivotRot = m_transRotationPivot.rotation;
					m_isInputDir = true;
				}

				// Uses the captured rotation rather than the pivot's live one.
				CalcPivotInputDir( ref worldDirFromPivot, ref m_inputPivotRot );
				dirId						= ConvertStickResolutionDir( ref worldDirFromPivot );
				dir							= worldDirFromPivot;
			}
			else
			{
				// Reset so that the next drag past the detect distance captures a fresh pivot
				// rotation.
				m_isInputDir = false;
			}
		}
		else
		{
			m_isInputDir = false;
		}

		// プレイヤーが操作していない場合はスティック非表示
		float canvasGroupAlpha	= 0;
		if ( m_dragArea.IsPressing )
		{
			// While the finger is down, the stick is drawn at the point where the drag began and
			// fades in; otherwise it fades toward 0.
			m_StickRoot.position	= m_dragArea.DragBeginPos;
			canvasGroupAlpha		= 1;
		}
		m_StickCanvasGroup.alpha	= AcGameUtility.CalcInterpolation( m_StickCanvasGroup.alpha, canvasGroupAlpha, m_interStickFade, dt );

		// Stick系補完処理
		Vector2 lineSize	= m_PlayerPivotLine.sizeDelta;	// y だけ補完すれば良いので一次変数にする
		// Only the line's height is eased; its width stays as set.
		lineSize.y			= AcGameUtility.CalcInterpolation( lineSize.y, finalPivotLineScale, interPivotLineScale, dt );
		m_PlayerPivotLine.sizeDelta	= lineSize;

		Vector3 finalCircleHeadPos	= m_PlayerPivotCircleHead.anchoredPosition;	// 座標の補間は先に補間計算
		finalCircleHeadPos			= AcGameUtility.CalcInterpolation( finalCircleHeadPos, finalPivotCircleHeadPos, interPivotLineScale, dt );
		m_PlayerPivotCircleHead.anchoredPosition	= finalCircleHeadPos;			// 補間された値に更新

		Vector3 tmpScale	= m_PlayerPivotCircleHead.localScale;		// 元のスケール値取得
		// One scale value, taken from the head's X scale, is eased and applied uniformly to the
		// head, line and tail.
		float rate			= AcGameUtility.CalcInterpolation( tmpScale.x, finalPivotCircleHeadScaleRate, interPivotLineScale, dt );
		tmpScale.Set( rate, rate, rate );
		m_PlayerPivotCircleHead.localScale	= tmpScale;		// 元のスケール値取得, 補間, 設定
		m_PlayerPivotLine.localScale		= tmpScale;
		m_PlayerPivotCircleTail.localScale	= tmpScale;

		// 円の挙動
		Vector2 reactionRingPos	= m_transReactionRing.anchoredPosition;
		// Only the ring's X position moves; Y is left untouched.
		reactionRingPos.x		= AcGameUtility.CalcInterpolation( reactionRingPos.x, finalReactionRingPos, interReactionRingPos, dt );
		m_transReactionRing.anchoredPosition	= reactionRingPos;

		// スティックの色変更
		float colorBuf		= m_stickColorRate;		// 色の補間に使用するレート値のバッファ
		// The colour rate eases toward 1 while the line's target length is at least
		// m_maxMoveDragDist, and toward 0 otherwise.
		if ( finalPivotLineScale >= m_maxMoveDragDist )
		{
			m_stickColorRate	= AcGameUtility.CalcInterpolation( m_stickColorRate, 1.0f, m_colorChangeInter, dt );
		}
		else
		{
			m_stickColorRate	= AcGameUtility.CalcInterpolation( m_stickColorRate, 0.0f, m_colorChangeInter, dt );
		}
		// The image colours are written only on frames where the rate actually changed.
		if ( Mathf.Abs( m_stickColorRate - colorBuf ) > Mathf.Epsilon )
		{
			Color stickColor	= Color.Lerp( m_beginColor, m_endColor, m_stickColorRate );
			// レートに変化があった場合に色の設定をする
			for ( int i = 0; i < m_PlayerPivotImageList.Count; ++i )
			{
				m_PlayerPivotImageList[i].color = stickColor;
			}
		}

		// Called on every frame, with a zero direction and id −1 when there is no valid input.
		m_inputCallback( ref dir, isDash, dirId );
	}

	//-------------------------------------------------------------------------
	/*
	 * スティックに入力する角度方向をXZ平面だけの投影行列にする
	 * 回転軸: Ｙ
	 */
	void CalcPivotInputDir( ref Vector3 aDir, ref Quaternion aPivotRot )
	{
		// スティックの端っこ座標系を回転させるのにtransform.rotationを使用できない理由は！
		// インターフェース設計で、AIにもプレイヤーにもtransformを渡す事はできないからね！
		aDir	= aPivotRot * aDir;

		// XZ平面の投影行列を作る
		if ( m_isXZOnly )
		{
			// The drag vector has already been rotated by the pivot rotation rather than by this
			// transform's own. Dropping Y and renormalizing keeps a tilted pivot from giving the
			// direction a vertical component.
			aDir.y		= 0;
		}

		// 正規化しなおす
		aDir.Normalize();
	}

	//-------------------------------------------------------------------------
	int ConvertStickResolutionDir( ref Vector3 aDir )
	{
		// 0〜180度で取得する
		float eulerY	= Vector3.Angle( Vector3.forward, aDir );
		// 0度軸からどっち方向なのかを補正
		if ( aDir.x > 0 )
		{
			eulerY	= -eulerY;
		}

		// The signed angle from forward is positive on the −X side. For a direction of (−1, 0, 0)
		// the angle is 90, so dirId = (int)(64 × 0.5 + 0.5) = 32, and the snapped angle below is
		// 90 degrees.
		int dirId	= (int)( m_stickResolution * ( eulerY / 180 ) + 0.5f );
		// The snapped angle in radians, computed from the signed id before it is wrapped.
		float resolusionRot	= (float)dirId / (float)m_stickResolution * 180 * Mathf.Deg2Rad;
		if ( dirId < 0 )
		{
			// Negative ids, on the +X side, are wrapped to non-negative values; for example −1
			// becomes 127 at a resolution of 64.
			dirId	+= m_stickResolution * 2;
		}

		// 解像度を考慮したXZプレーンの正規化方向を設定する
		if ( m_isXZOnly )
		{
			// Rebuilds a unit vector from the snapped angle: 90 degrees gives x = sin(−90°) = −1
			// and z = cos(90°) = 0.
			aDir.x	= Mathf.Sin( -resolusionRot );
			aDir.y	= 0;
			aDir.z	= Mathf.Cos( resolusionRot );
		}

		// 正規化しなおす
		aDir.Normalize();

		return dirId;
	}
}
