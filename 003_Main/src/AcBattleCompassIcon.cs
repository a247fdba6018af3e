/*
 * Positions and fades one UI icon that tracks a battle object, either on a circular compass map or
 * above the object in screen space. A SetInfo method binds the target and callback and picks the
 * sprite, then each frame the owner calls UpdateCompassPosition or UpdateOverheadPosition. The
 * compass path maps the target's world XZ onto the compass through the pivot's rate, offset,
 * rotation and parent scale, clamps it to the rim, shrinks it there, and eases position, scale and
 * alpha. The interpolation flag set by the overhead path makes the compass path ease back instead
 * of hiding or fading in abruptly. Touch input is forwarded to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using battle;

/// <summary>
/// バトル：戦場図上の表示用アイコン.
/// </summary>
public class AcBattleCompassIcon : MonoBehaviour
{
	//===========================================================================
	// インスペクタ.
	//===========================================================================
	[SerializeField]
	private Image m_Icon = null;

	/// <summary>
	/// Tinted with the team color and hidden by SetInfoLand; no other method here shows it.
	/// </summary>
	[SerializeField]
	private Image m_IconDead = null;

	[SerializeField]
	private Button m_button = null;

	[SerializeField]
	private LcGraphicCast m_graphicCast = null;

	/// <summary>
	/// Land and relay icons pick from this list by the last digit of their id.
	/// </summary>
	[SerializeField]
	private Sprite[] m_SpriteList = null;

	//===========================================================================
	// FIELD.
	//===========================================================================
	//------------------------------------------------------------
	// 標準.
	//------------------------------------------------------------
	/// <summary>
	/// 追尾先オブジェクト.
	/// </summary>
	private AcBattleObject m_targetObj = null;

	/// <summary>
	/// ターゲットを非表示にするかのフラグ.
	/// </summary>
	private bool m_isHideTarget = false;

	/// <summary>
	/// RectTransform のキャッシュ.
	/// </summary>
	private RectTransform m_trans = null;

	/// <summary>
	/// アイコンID.常にいるプレイヤーは キャラクターID、その他は対象ID.
	/// </summary>
	private int m_iconId = 0;

	/// <summary>
	/// 通知用コールバック.
	/// </summary>
	private IBattleCompassIconCallback m_callback = null;

	/// <summary>
	/// 前フレームのHP.
	/// </summary>
	private int m_preHp = 0;

	//------------------------------------------------------------
	// マップ表示関係.
	//------------------------------------------------------------
	/// <summary>
	/// 最大距離.
	///
	/// Max の大きさになる距離.
	/// </summary>
	[SerializeField]
	private float m_maxDistance = 50f;

	/// <summary>
	/// 最小距離.
	///
	/// Min の大きさになる距離.
	/// </summary>
	[SerializeField]
	private float m_minDistance = 10f;

	/// <summary>
	/// 最大サイズ.
	/// </summary>
	[SerializeField]
	private float m_maxScale = 1f;

	/// <summary>
	/// 最小サイズ.
	/// </summary>
	[SerializeField]
	private float m_minScale = 0.75f;

	/// <summary>
	/// サイズの補間割合.
	/// </summary>
	[SerializeField]
	private float m_scaleInter = 3f;

	/// <summary>
	/// オーバーヘッド表示時の大きさ.
	/// </summary>
	[SerializeField]
	private float m_overheadScale = 0.75f;

	/// <summary>
	/// オーバーヘッド表示時のオフセット位置.
	/// </summary>
	[SerializeField]
	private Vector3 m_overheadOffset = new Vector3(0f,0f,0f);

	/// <summary>
	/// 基本の大きさ.
	/// </summary>
	private float m_baseScale = 1f;

	/// <summary>
	/// オフセット位置.
	/// </summary>
	private Vector3 m_offsetPos = Vector3.zero;

	/// <summary>
	/// マップ表示の位置補間割合.
	/// </summary>
	private float m_interPosCompass = 8f;

	/// <summary>
	/// オーバーヘッド表示の位置補間割合.
	/// </summary>
	private float m_interPosOverhead = 8f;

	/// <summary>
	/// 補間の途中であるかのフラグ.
	/// </summary>
	private bool m_isInterpolation = false;

	//===========================================================================
	// プロパティ.
	//===========================================================================
	//------------------------------------------------------------
	// マップ表示関係.
	//------------------------------------------------------------
	/// <summary>
	/// ターゲットを隠すかどうか.
	/// </summary>
	public bool IsHideTarget
	{
		get { return m_isHideTarget; }
		set { m_isHideTarget = value; }
	}

	/// <summary>
	/// 羅針盤の中央からターゲットまでのローカルな座標.
	/// </summary>
	public Vector3 PivotLocalTargetPos{ get; set; }

	/// <summary>
	/// 羅針盤の中央からターゲットまでのローカルな方向.
	/// </summary>
	public Vector3 PivotLocalTargetDir{ get; set; }

	/// <summary>
	/// 羅針盤の中心からの距離.（二次元空間なのでXZ）
	/// </summary>
	public float PivotDistance{ get; set; }

	/// <summary>
	/// 基本の大きさ.
	/// </summary>
	public float BaseScale
	{
		get{ return m_baseScale; }
		set{ m_baseScale = value; }
	}

	/// <summary>
	/// オフセット位置.
	/// </summary>
	public Vector3 OffsetPos
	{
		get{ return m_offsetPos; }
		set{ m_offsetPos = value; }
	}

	/// <summary>
	/// ソフトブロック差し込みで適用される、押し出しベクトル.
	/// </summary>
	public Vector2 OffsetForce{ get; set; }

	/// <summary>
	/// 補間の途中かどうか.
	/// </summary>
	public bool IsInterpolation
	{
		get{ return m_isInterpolation; }
	}

	/// <summary>
	/// マップ表示位置の補間割合.
	/// </summary>
	public float InterPosCompass
	{
		get{ return m_interPosCompass; }
		set{ m_interPosCompass = value; }
	}

	/// <summary>
	/// オーバーヘッド表示位置の補間割合.
	/// </summary>
	public float InterPosOverhead
	{
		get{ return m_interPosOverhead; }
		set{ m_interPosOverhead = value; }
	}

	/// <summary>
	/// 最大の距離.
	/// </summary>
	public float MaxDistance
	{
		get{ return m_maxDistance; }
	}

	/// <summary>
	/// 最小の距離.
	/// </summary>
	public float MinDistance
	{
		get{ return m_minDistance; }
	}

	//------------------------------------------------------------
	// 標準.
	//------------------------------------------------------------
	/// <summary>
	/// 前フレームのHP.
	/// </summary>
	public int PreHp
	{
		get{ return m_preHp; }
	}

	/// <summary>
	/// ターゲットのID.
	/// </summary>
	public int TargetId
	{
		// Reads through the target, so it needs one bound by SetInfoHero, SetInfoLand or
		// SetInfoRelay; SetInfoCursor binds none. GroupId and Type behave the same way.
		get{ return m_targetObj.Id; }
	}

	/// <summary>
	/// ターゲットのグループID.
	/// </summary>
	public int GroupId
	{
		get{ return m_targetObj.GroupId; }
	}

	/// <summary>
	/// ターゲット.
	/// </summary>
	public AcBattleObject Target
	{
		get{ return m_targetObj; }
	}

	/// <summary>
	/// バトルオブジェクトの種別.
	/// </summary>
	public TARGET_TYPE Type
	{
		get{ return m_targetObj.Type; }
	}

	/// <summary>
	/// RectTransform.
	/// </summary>
	public RectTransform rectTransform
	{
		get{ return m_trans; }
	}
	
	//===========================================================================
	// メソッド.
	//===========================================================================
	//------------------------------------------------------------
	// 設定・取得.
	//------------------------------------------------------------
	/// <summary>
	/// プレイヤー情報設定.
	/// </summary>
	public void SetInfoHero(structure.Player aPlayer , AcBattleObject aTarget , IBattleCompassIconCallback aCallback )
	{
		// When the hero has no master record, the method returns before binding anything, leaving
		// the icon's previous target and callback in place.
		AcMasterDataHeroRecord record = AcMasterDataHero.GetById( aPlayer.heroInfo.heroId );
		if ( record == null ){
			return;
		}

		m_targetObj		= aTarget;
		m_callback		= aCallback;
		m_preHp			= m_targetObj.Hp;
		m_iconId		= aPlayer.heroInfo.heroId;

		m_Icon.gameObject.SetActive( true );
		string iconName	= AcTextUtility.GetHeroIconName( aPlayer.heroInfo.heroId , aTarget.GroupId );

		// The sprite arrives asynchronously and is assigned in Loaded. AddTo ties the subscription
		// to this component, so it ends when the GameObject is destroyed.
		LcAssetBundleLoaderEx
			.LoadAssetAsObservable<Sprite>( iconName , true )
			.Subscribe( ( Sprite obj )=>{
				Loaded( obj );
			}).AddTo( this );
	}

	private void Loaded( Object obj )
	{
		m_Icon.sprite	= obj as Sprite;
	}

	/// <summary>
	/// 陸地情報設定.
	/// </summary>
	public void SetInfoLand( AcBattleObject aTarget , IBattleCompassIconCallback aCallback )
	{
		m_targetObj		= aTarget;
		m_callback		= aCallback;
		m_preHp			= m_targetObj.Hp;
		m_iconId		= aTarget.Id;



		m_Icon.gameObject.SetActive( true );

		// The last digit of the id selects the sprite: id 23 gives 23 % 10 - 1 = 2, and with four
		// sprites 2 % 4 picks entry 2.
		int index		= ( m_iconId % 10 ) - 1;

		// Land icons are tinted with the team color here; relay icons get theirs in
		// UpdateCompassPosition, which retints both types every frame.
		Color color		= AcBattleUtility.GetTeamColor( aTarget );

		m_Icon.sprite	= m_SpriteList[ index % m_SpriteList.Length ];
		m_Icon.color	= color;
		m_IconDead.color	= color;
		m_IconDead.gameObject.SetActive( false );
	}

	/// <summary>
	/// 中継地点.
	/// </summary>
	public void SetInfoRelay( AcBattleObject aTarget , IBattleCompassIconCallback aCallback )
	{
		m_targetObj		= aTarget;
		m_callback		= aCallback;
		m_preHp			= m_targetObj.Hp;
		m_iconId		= aTarget.Id;


		m_Icon.gameObject.SetActive( true );

		int index		= ( m_iconId % 10 ) - 1;
		m_Icon.sprite	= m_SpriteList[ index % m_SpriteList.Length ];
	}

	/// <summary>
	/// カーソル表示.
	/// </summary>
	public void SetInfoCursor( int aGroupId )
	{
		// Cursor icons get no callback and no target, so click and touch events on them do
		// nothing.
		m_callback		= null;
		m_iconId		= aGroupId;

		m_Icon.color	= AcBattleUtility.GetTeamColor( aGroupId );
	}

	/// <summary>
	/// 選択中.
	/// </summary>
	public void SetSelected()
	{
	}

	/// <summary>
	/// 未選択.
	/// </summary>
	public void SetNonSelected()
	{
	}

	/// <summary>
	/// プレイヤーの味方時の表示.
	/// </summary>
	public void SetSelectedIcon( AcBattleCompassIcon aTarget )
	{
		// 親を変更.
		rectTransform.SetParent( aTarget.rectTransform , false );

		// ローカルな値にリセットする.
		rectTransform.localPosition		= Vector3.zero;
		// The icon is reset to sit exactly on the new parent icon, with no leftover offset,
		// rotation or scale.
		rectTransform.localRotation		= Quaternion.identity;
		rectTransform.localScale		= Vector3.one;
	}

	/// <summary>
	/// タッチ無効化.
	/// </summary>
	public void DisableTouch()
	{
		// Both components are optional inspector references, hence the null checks; EnableTouch
		// mirrors this method.
		if ( m_button != null ) {
			m_button.enabled	= false;
		}

		if ( m_graphicCast != null ) {
			m_graphicCast.enabled	= false;
		}
	}

	/// <summary>
	/// タッチ有効化.
	/// </summary>
	public void EnableTouch()
	{
		if ( m_button != null ) {
			m_button.enabled	= true;
		}

		if ( m_graphicCast != null ) {
			m_graphicCast.enabled	= true;
		}
	}

	/// <summary>
	/// 透明度設定.
	/// </summary>
	public void SetAlpha( float aAlpha )
	{
		// Only the main icon's alpha changes; the dead icon keeps its own color.
		Color color = m_Icon.color;
		color.a		= aAlpha;
		m_Icon.color = color;
	}

	/// <summary>
	/// 透明度取得.
	/// </summary>
	public float GetAlpha()
	{
		return m_Icon.color.a;
	}

	//------------------------------------------------------------
	// コールバック.
	//------------------------------------------------------------
	/// <summary>
	/// アイコンのクリックイベント.
	/// </summary>
	public void OnClickIcon()
	{
		if ( m_callback != null ) {
			m_callback.OnClickIcon( this );
		}
	}

	/// <summary>
	/// アイコンのタッチ開始.
	/// </summary>
	public void OnTouchBegin()
	{
		if ( m_callback != null ) {
			m_callback.OnTouchBeginIcon( this );
		}
	}

	/// <summary>
	/// アイコンのタッチ解除.
	/// </summary>
	public void OnTouchEnd()
	{
		if ( m_callback != null ) {
			m_callback.OnTouchEndIcon( this );
		}
	}

	/// <summary>
	/// マップ内表示の位置更新.
	/// </summary>
	public void UpdateCompassPosition( float aRadius , ref AcBattleCompass.pivot aPivot , float dt , bool aIgnoreHide )
	{
		// With no target, the icon is hidden at once and any interpolation ends.
		if ( m_targetObj == null ) {

			// 非表示にする.
			this.gameObject.SetActive(false);
		
			// 補間処理終了.
			m_isInterpolation			= false;
			return;
		}

		// PreHp is refreshed on every call before the dead and hidden checks, so it tracks the
		// target's HP even while the icon is hidden.
		m_preHp					= m_targetObj.Hp;

		// 生きていない場合は
		if ( m_targetObj.Type == TARGET_TYPE.PLAYER && m_targetObj.Hp <= 0 ) {
			// 非表示にする.
			this.gameObject.SetActive(false);
		
			// 補間処理終了.
			m_isInterpolation			= false;
			return;
		}

		// フォグに隠れた際の処理
		if ( m_targetObj.IsHide() || m_isHideTarget ) {
			// When the target is fogged or forced hidden, an icon just back from overhead mode
			// fades toward zero alpha and keeps positioning until alpha reaches Epsilon. Otherwise
			// the icon is hidden at once and the method stops. Passing aIgnoreHide skips all of
			// this and draws the icon normally.
			if ( aIgnoreHide == false ) {

				// 透明度を対象から外す.
				Color nextColor		= m_Icon.color;

				if ( m_isInterpolation == true ) {
					nextColor.a		= AcGameUtility.CalcInterpolation( nextColor.a , 0 , 8 , dt );
					if ( nextColor.a <= Mathf.Epsilon ) {
						// 補間処理終了.
						m_isInterpolation	= false;
					}
				}
				else {
					nextColor.a		= 0;

					// 非表示にする.
					this.gameObject.SetActive( false );
				}
				
				m_Icon.color		= nextColor;

				// フォグの下にいる場合はこれ以上の処理を行わない。
				if ( m_isInterpolation == false ) {
					return;
				}
			}
		}

		// 陸地、中継地点の場合は常に補間を行う.
		if ( m_targetObj.Type == TARGET_TYPE.LAND ||
			 m_targetObj.Type == TARGET_TYPE.RELAYPOINT
		) {
			// Land and relay icons are retinted with the current team color every frame, so an
			// ownership change shows, and are eased to full alpha at rate 8.
			Color preCol		= m_Icon.color;

			float nextAlpha		= preCol.a;
			Color teamColor		= AcBattleUtility.GetTeamColor( m_targetObj );

			nextAlpha			= AcGameUtility.CalcInterpolation( nextAlpha , 1 , 8 , dt );

			teamColor.a			= nextAlpha;
			m_Icon.color		= teamColor;;
		}
		else {
			// Other types fade in only after interpolation ends; until then the alpha left by the
			// overhead path or the fade-out branch stays as it is.
			if ( m_isInterpolation == false ) {
				Color nextColor	= m_Icon.color;

				nextColor.a		= AcGameUtility.CalcInterpolation( nextColor.a , 1 , 8 , dt );
				m_Icon.color		= nextColor;
			}
		}

		// 羅針盤内に収まっているかのフラグ.
		bool isInside				= true;

		// ターゲットオブジェクトのワールド座標を取得.
		Vector3 targetWorldPos		= m_targetObj.trans.position;

		// 中心から対象に向かう方向を、マップ全体の比率に合わせて変動させた座標を取得.
		Vector2 targetCompassPos	= Vector2.zero;
		// World XZ becomes compass XY: it is scaled by the pivot rate, shifted by the pivot pos,
		// rotated about Z by the pivot rot, then scaled by the parent scale. For example, world
		// (100, y, 40) with rate (0.5, 0.5) and pos (0, 0) gives (50, 20) before rotation.
		targetCompassPos.x			= targetWorldPos.x * aPivot.rate.x;
		targetCompassPos.y			= targetWorldPos.z * aPivot.rate.y;

		// 中心を返還する場合
		targetCompassPos.x			+= aPivot.pos.x;
		targetCompassPos.y			+= aPivot.pos.y;

		// 羅針盤を回転させた座標を算出.
		targetCompassPos			= Quaternion.Euler( 0f , 0f , aPivot.rot ) * targetCompassPos;

		// ローカルスケールに変換のズレを調整.
		targetCompassPos.x			*= aPivot.parent_scale.x;
		targetCompassPos.y			*= aPivot.parent_scale.y;

		// 羅針盤外にはみ出ないように補正する(縦横で)
		float x	= PivotLocalTargetDir.x * aRadius;
		// The rim point lies along the target direction, and the target is moved there only when
		// it is beyond the rim on both axes. For example, radius 100, direction (0.6, 0.8) and
		// scale 1 give the rim point (60, 80): a target at (150, 200) moves there and is marked
		// outside, while (30, 200) stays where it is.
		float y	= aRadius * aPivot.parent_scale.y * PivotLocalTargetDir.z;

		if ( Mathf.Abs( x ) < Mathf.Abs( targetCompassPos.x )
			 && Mathf.Abs( y ) < Mathf.Abs( targetCompassPos.y ) ) {

			targetCompassPos.x		= x;
			targetCompassPos.y		= y;

			// 端に表示されるため、大きさを小さくする.
			isInside				= false;
		}

		// オーバーヘッドと違って羅針盤のローカルな座標を調整するため Z は除外する。
		Vector3 nextCompassPos		= new Vector3( targetCompassPos.x , targetCompassPos.y );

		// Icons on the rim use m_minScale of the base scale and icons inside use m_maxScale; with
		// the defaults and base 1 that is 0.75 against 1.
		float nextScale			= m_baseScale;

		if ( isInside ) {
			nextScale		*= m_maxScale;
		}
		else {
			nextScale		*= m_minScale;
		}

		// A visible icon eases its scale and anchored position toward the goal, and the
		// interpolation flag clears once it is within 10 units of the goal.
		if ( this.gameObject.activeSelf == true ) {

			// 補間を行う.
			nextScale		= AcGameUtility.CalcInterpolation( m_trans.localScale.x ,
															   nextScale ,
															   m_scaleInter ,
															   dt );

			m_trans.localScale	= new Vector3( nextScale , nextScale , 1 );

			Vector2 interVec	= AcGameUtility.CalcInterpolation(
													m_trans.anchoredPosition ,
													m_offsetPos + nextCompassPos,
													m_interPosCompass, dt );

			m_trans.anchoredPosition			= interVec;

			// 補間完了状態.
			if ( Vector2.Distance( interVec , m_offsetPos + nextCompassPos) < 10f) {
				m_isInterpolation		= false;
			}
		}
		else {
			// 目標までワープする.
			this.gameObject.SetActive( true );
			// An icon that was inactive is activated and snapped straight to its goal, so it never
			// slides in from a stale position.
			m_trans.anchoredPosition			= m_offsetPos + nextCompassPos;
			m_trans.localScale		= new Vector3( nextScale , nextScale , 1 );

			// 補間完了状態.
			m_isInterpolation		= false;
		}
	}

	/// <summary>
	/// オーバーヘッドアイコンの位置を更新.
	/// </summary>
	public void UpdateOverheadPosition( float dt )
	{
		// 対象のワールド座標を取得する。
		Vector3 targetScreenPos		= AcBattleController.WorldToScreenPos( this.Target.trans.position ) + m_overheadOffset;
		// Overhead mode follows the target's screen position plus m_overheadOffset and keeps the
		// transform's current Z, so only X and Y move.
		Vector3 preTargetScreenPos	= m_trans.position;

		// Z は一応 transform と同じにしておく.
		targetScreenPos.z			= preTargetScreenPos.z;

		m_trans.position			= AcGameUtility.CalcInterpolation( preTargetScreenPos , targetScreenPos , m_interPosOverhead , dt );

		// サイズ指定。
		float nextScale		= m_baseScale * m_overheadScale;

		// Scale eases at rate 8 toward base × m_overheadScale, which is 1 × 0.75 with the
		// defaults.
		nextScale			= AcGameUtility.CalcInterpolation( m_trans.localScale.x ,
															   nextScale ,
															   8 ,
															   dt );

		m_trans.localScale	= new Vector3( nextScale , nextScale , 1 );

		// 陸地の場合は、透明度指定。
		if ( this.Target.Type == TARGET_TYPE.LAND ) {
			// 透明度を対象から外す.
			Color nextColor		= m_Icon.color;

			// Land icons fade out at rate 4 while shown over their target.
			nextColor.a			= AcGameUtility.CalcInterpolation( nextColor.a , 0 , 4 , dt );
			m_Icon.color		= nextColor;
		}
		else {
			// 透明度を対象から外す.
			Color nextColor		= m_Icon.color;

			// All other types fade in at rate 8. The interpolation flag set next makes a later
			// UpdateCompassPosition fade a hidden target out gradually and hold off its own
			// fade-in until the icon is back within 10 units of its goal.
			nextColor.a			= AcGameUtility.CalcInterpolation( nextColor.a , 1 , 8 , dt );
			m_Icon.color		= nextColor;
		}

		// 補間中.
		m_isInterpolation		= true;
	}

	//------------------------------------------------------------
	// Unity フォロー.
	//------------------------------------------------------------
	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		// m_trans is used by the update and selection methods, so they rely on Awake having run
		// first.
		m_trans = GetComponent<RectTransform>();
	}
}
