/*
 * Shows a hero's search-range circle and a pointer toward its current target on a canvas that
 * follows a pivot transform. Callers set the pivot, the target and its radius, the range size, and
 * whether an enemy is inside the range. LateUpdate turns these into position, rotation, line
 * length and color each frame. Start moves the object up from its immediate parent and clears its
 * local rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using uTools;

public class AcBattleHeroTargetUI : MonoBehaviour {
	[SerializeField]
	private RectTransform m_uiTransTargetPivot;
	[SerializeField]
	private RectTransform m_uiTransTargetDist;
	[SerializeField]
	private RectTransform m_uiTransSearchRange;
	[SerializeField]
	private float m_uiShadowOffsetY = 0.03f;
	[SerializeField]
	private float m_uiSearchRangeTexSpace = 1.3f;
	[SerializeField]
	private float m_uiTargetArrowDistOffset = -0.4f;
	[SerializeField]
	private Image[] m_uiImageTargets;
	[SerializeField]
	private uTweener m_targetTweener;	// シェブロンの動作
	private Transform m_trans;
	private Transform m_transPivot;
	private Transform m_transTarget;
	private float m_targetRadius;
	private float m_searchAreaRadius;
	private float m_searchAreaOffset;
	private bool m_isEnableSearchRange = true;
	private bool m_isEnemyInSearchArea;
	private bool m_isPreEnemyInSearchArea = true;
	
	public bool IsEnableSearchAreaUI {
		get { return m_isEnableSearchRange; }
	}
	
	public void EnableSearchAreaUI( bool aIsEnable = true )
	{
		m_uiTransSearchRange.gameObject.SetActive( aIsEnable );
		m_isEnableSearchRange = aIsEnable;
	}
	
	public void DisableSearchAreaUI()
	{
		EnableSearchAreaUI( false );
	}

	public void SetIsEnemyInSearchArea( bool isIn )
	{
		m_isEnemyInSearchArea = isIn;
	}

	public float SearchRangeAreaUIRadius {
		get { return m_searchAreaRadius; }
	}
	
	public float SearchRangeAreaUIOffset {
		get { return m_searchAreaOffset; }
	}
	
	public void SetSearchRangeUISize( float aRange, float aOffset )
	{
		m_searchAreaRadius = aRange;
		m_searchAreaOffset = aOffset;
		// Width and height are the diameter plus a texture margin: a range of 3 with the default
		// margin of 1.3 gives 7.3.
		m_uiTransSearchRange.sizeDelta = new Vector2( aRange * 2f + m_uiSearchRangeTexSpace, aRange * 2f + m_uiSearchRangeTexSpace );
	}

	public void SetPivot( Transform aTrans )
	{
		m_transPivot = aTrans;
	}

	public void SetTarget( Transform aTrans, float aRadius )
	{
		m_transTarget = aTrans;
		m_targetRadius = aRadius;
	}

	//------------------------------------------------------
	private void Reset()
	{
		// Fills the serialized references by child path. The image list gathers the range image
		// and every image under Target, all of which LateUpdate recolors.
		var tTexImages = new List<Image>();
		var tMyTrans = this.transform;
		var tImageAttackTrans = tMyTrans.FindChild( "Canvas/ImageAttack" );
		if( tImageAttackTrans != null ){
			m_uiTransSearchRange = tImageAttackTrans.gameObject.GetComponent<RectTransform>();
			var tImageAttack = tImageAttackTrans.gameObject.GetComponent<Image>();
			if( tImageAttack != null ) {
				tTexImages.Add( tImageAttack );
			}
		}
		var tTargetPivotTrans = tMyTrans.FindChild( "Canvas/Target" );
		if( tTargetPivotTrans != null ){
			m_uiTransTargetPivot = tTargetPivotTrans.gameObject.GetComponent<RectTransform>();
			var tTargetImages = tTargetPivotTrans.gameObject.GetComponentsInChildren<Image>();
			if( tTargetImages != null
			 &&   tTargetImages.Length > 0 ) {
				tTexImages.AddRange( tTargetImages );
			}
		}

		var tTargetLine = tMyTrans.FindChild( "Canvas/Target/ImageLine" );
		if( tTargetLine != null )
		{
			m_uiTransTargetDist = tTargetLine.gameObject.GetComponent<RectTransform>();
			m_targetTweener = tTargetLine.gameObject.GetComponent<uTweener>();
		}
		m_uiImageTargets = tTexImages.ToArray();
	}

	void Awake () {
		m_trans = transform;
	}

	void Start ()
	{
		m_uiTransTargetPivot.gameObject.SetActive( false );

		if( m_trans.parent != null )
		{
			if( m_trans.parent.parent != null )
			{
				// Moves up one level, or to the scene root when there is no grandparent, keeping
				// the world position.
				m_trans.SetParent( m_trans.parent.parent, true );
			}else
			{
				m_trans.SetParent( null, true );
			}
		}
		m_trans.localRotation = Quaternion.identity;
	}

	void LateUpdate ()
	{
		if( m_transPivot == null ) return;
		// Colors change only when the in-area flag differs from the last applied one. The previous
		// flag starts true and the current flag starts false, so the first frame applies the
		// normal color.
		if ( m_isEnemyInSearchArea ^ m_isPreEnemyInSearchArea ){
			Color tColor = Color.white;
			if ( m_isEnemyInSearchArea ) {
				tColor = AcColorDefine.GetTargetUIEngageColor();
			} else {
				tColor = AcColorDefine.GetTargetUINormalColor();
			}
			int tMaxUiImages = m_uiImageTargets.Length;
			for ( var i = 0; i < tMaxUiImages; i++ ) {
				m_uiImageTargets[i].color = tColor;
			}
			m_isPreEnemyInSearchArea = m_isEnemyInSearchArea;
		}

		// 座標設定
		Vector3 tPosition = m_transPivot.position;
		tPosition.y += m_uiShadowOffsetY;
		m_trans.position = tPosition;

		// The offset along the pivot's local X is rotated into world space, and its axes are then
		// remapped into the canvas's local frame.
		Vector3 tForward = ( m_transPivot.rotation * new Vector3( m_searchAreaOffset, 0f, 0f ) );
		Vector3 tVertical = new Vector3( -tForward.z, tForward.x, tForward.y );
		m_uiTransSearchRange.localPosition = tVertical;
		
		// ターゲット表示
		if( m_transTarget == null
		 || !m_transPivot.gameObject.activeSelf ){
			m_uiTransTargetPivot.gameObject.SetActive( false );
			return;
		}
		else {
			if( !m_uiTransTargetPivot.gameObject.activeSelf ){
				// The tween restarts each time the target pointer goes from hidden to shown.
				m_targetTweener.Play( PlayDirection.Forward );
				m_uiTransTargetPivot.gameObject.SetActive( true );
			}
		}

		// ターゲットとの距離、角度を計算
		Vector3 tTargetDist = m_transTarget.position - m_transPivot.position;
		tTargetDist.y = 0f;
		float tDist = tTargetDist.magnitude;
		tTargetDist /= tDist;

		float tAngle = Vector3.Angle( Vector3.forward, tTargetDist );
		// Vector3.Angle is unsigned, so a target on the +X side gets a negative angle and the
		// pointer rotates the other way.
		if( tTargetDist.x > 0f ){
			tAngle *= -1f;
		}
		m_uiTransTargetPivot.localEulerAngles = new Vector3( 0f, 0f, tAngle );

		Vector2 tLineSize = m_uiTransTargetDist.sizeDelta;
		// Line length: a distance of 5, a line start of 0.5, a target radius of 1 and the default
		// −0.4 offset give 3.1. Shorter distances clamp to 0.
		tLineSize.y = Mathf.Max( 0f, tDist - m_uiTransTargetDist.anchoredPosition.y - m_targetRadius + m_uiTargetArrowDistOffset );
		m_uiTransTargetDist.sizeDelta = tLineSize;
	}
}
