/*
 * Draws a hero's blob shadow as a UI image that follows a chosen bone. Once the hero reports
 * ready, a coroutine resolves the bone transform. Each LateUpdate then either lays the shadow flat
 * under a grounded hero, or raycasts down from the bone to place and shrink it while the hero is
 * airborne.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AcBattleHeroShadow : MonoBehaviour {
	[SerializeField]
	private AcBattleHero m_parentHero;
	[SerializeField]
	private HumanBodyBones m_attachBone = HumanBodyBones.Spine;
	[SerializeField]
	private Image m_image;
	[SerializeField]
	private const float m_maxDist = 8f;
	[SerializeField]
	private float m_minScale = 0.1f;

	private Transform m_attachTrans;
	private Transform m_trans;
	private float m_baseScale = 1f;
	private int m_layerMask;

	void Awake()
	{
		m_trans = transform;
		m_baseScale = m_trans.localScale.x;
		// Raycasts hit only the Default layer.
		m_layerMask = 1 << LayerMask.NameToLayer( "Default" );

		if ( m_image == null ) {
			m_image = gameObject.GetComponent<Image>();
		}
	}

	void Start () {
		if ( m_parentHero == null || m_image == null ) {
			enabled = false;
			return;
		}

		// Start and OnEnable both restart the wait by name, so only one wait coroutine runs at a
		// time.
		StopCoroutine( "WaitInit" );
		StartCoroutine( "WaitInit" );
	}

	void OnEnable()
	{
		if ( m_parentHero == null || m_image == null ) {
			enabled = false;
			return;
		}

		StopCoroutine( "WaitInit" );
		StartCoroutine( "WaitInit" );
	}

	private IEnumerator WaitInit()
	{
		// Polls once per frame. Until it finishes, m_attachTrans stays null and LateUpdate places
		// no shadow.
		while ( !m_parentHero.IsReady() ) {
			yield return null;
		}
		m_attachTrans = m_parentHero.HeroAnimation.AnimatorLink.GetBoneTransform( m_attachBone );
		if ( m_attachTrans == null ) {
			m_attachTrans = m_parentHero.trans;
		}
	}

	void LateUpdate () {
		if ( m_parentHero == null )
			return;
		if ( m_parentHero.Hp <= 0 || m_parentHero.gameObject.activeSelf == false ){
			m_image.enabled = false;
			return;
		}

		if ( m_parentHero.IsGround() && m_attachTrans != null )
		{
			Vector3 tPos = m_attachTrans.position - m_parentHero.trans.position;
			// The world Z of the offset becomes local Y and depth is zeroed, so the offset lies
			// flat in the image's local plane.
			tPos.y = tPos.z;
			tPos.z = 0f;
			m_image.enabled = true;
			m_trans.localPosition = tPos;
			m_trans.localRotation = Quaternion.FromToRotation( m_parentHero.GetGroundNormal(), Vector3.up );
			m_trans.localScale = Vector3.one * m_baseScale;
			return;
		}

		if ( m_attachTrans != null ) {

			Vector3 tStart = m_attachTrans.position;
			tStart.y = m_parentHero.trans.position.y + 0.1f;

			RaycastHit tRaycastHit;
			if ( Physics.Raycast(
				tStart,
				Vector3.down,
				out tRaycastHit,
				m_maxDist + 0.1f,
				m_layerMask,
				QueryTriggerInteraction.Ignore
			) ) {
				m_image.enabled = true;

				float tDist = tRaycastHit.distance;
				// Scale shrinks linearly with drop height. With base 1, minimum 0.1 and a hit
				// distance of 4.1, t is (4.1 − 0.1) / 8 = 0.5, giving a scale of 0.55.
				float tScale = Mathf.Lerp( m_baseScale, m_minScale, Mathf.Max( 0f, tDist - 0.1f ) / m_maxDist );

				m_trans.localPosition = new Vector3( 0f, 0f, tDist );
				m_trans.localRotation = Quaternion.FromToRotation( tRaycastHit.normal, Vector3.up );
				m_trans.localScale = new Vector3( tScale, tScale, tScale );
			} else {
				m_image.enabled = false;
			}
		}
	}
}
