/*
 * Shows the range indicator for the skill the player is aiming, as a box, a filled circle or a
 * circle sector under an "Area" root. Open and OpenCircle push a request onto rangeItems, and
 * Close removes one; after each change only the most recent request is drawn. ShowNormal and
 * ShowCircle set the shared m_scale, m_pos and m_rot values, and _updateTransform copies them onto
 * the chosen image. Each frame, LateUpdate turns the root toward the player's target, but only for
 * directional shapes. The turn snaps on the first frame after opening and eases toward the target
 * on later frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AcBattleGuiSkillRange : LcMonoBehaviour
{
	//-----------------------------------------------------------
	// const
	//-----------------------------------------------------------
	private const float ROT_INTER = 8f;

	//-----------------------------------------------------------
	// variable
	//-----------------------------------------------------------
	private GameObject m_goRoot = null;
	/// <summary>
	/// Transform of the "Area" root; LateUpdate rotates it to aim the indicator, and ShowCircle
	/// resets its local rotation.
	/// </summary>
	private Transform m_tfRootLink = null;

	private GameObject m_goRangeCircleLink = null;
	private GameObject m_goRangeBoxLink = null;
	private Image m_imgRangeCircle = null;
	private Image m_imgRangeBox = null;
	private Transform m_transImgRangeCircle = null;
	private Transform m_transImgRangeBox = null;

	/// <summary>
	/// Scratch transform values; ShowNormal and ShowCircle must fill all three before calling
	/// _updateTransform, which copies them onto the image.
	/// </summary>
	private Vector3 m_scale = Vector3.zero;
	private Vector3 m_pos = Vector3.zero;
	private Vector3 m_rot = Vector3.zero;

	private AcBattlePlayer m_battlePlayerLink = null;
	/// <summary>
	/// Close makes LateUpdate return at once, Opening makes the next LateUpdate snap to the target
	/// rotation, and Open makes it ease.
	/// </summary>
	private AcBattleGuiSkillRange.EViewState m_viewState = AcBattleGuiSkillRange.EViewState.Close;
	private Vector3 m_targetPos = Vector3.zero;

	/// <summary>
	/// Shape of the indicator on screen; only 20 and 10 make LateUpdate aim, and ShowCircle writes
	/// 0.
	/// </summary>
	private int m_currentShapeId = 0;


	//-----------------------------------------------------------
	// static variable
	//-----------------------------------------------------------
	private struct SkillRangeItem
	{
		public int Id;
		public SkillRangeType Type;
		public int AreaShape;
		public float AreaRange;
		public float AreaParam2;
		public float AreaParam3;
		public Vector3 Position;

		public SkillRangeItem(int id, SkillRangeType type, int areaShape, float areaRange, float areaParam2, float areaParam3, Vector3 position)
		{
			this.Id = id;
			this.Type = type;
			this.AreaShape = areaShape;
			this.AreaRange = areaRange;
			this.AreaParam2 = areaParam2;
			this.AreaParam3 = areaParam3;
			this.Position = position;
		}
	}

	private enum EViewState
	{
		Close,

		Opening,

		Open
	}

	private enum SkillRangeType
	{
		Normal,
		Circle
	}

	/// <summary>
	/// Stack of requests holding at most one entry per id; the last entry is the one drawn.
	/// </summary>
	private List<SkillRangeItem> rangeItems = new List<SkillRangeItem>();

	private static string NAME_ROOT = "Area";
	private static string NAME_CIRCLE = "ImageCircle";
	private static string NAME_BOX = "ImageBox";

	//-----------------------------------------------------------
	// method
	//-----------------------------------------------------------
	public void SetBattlePlayer( AcBattlePlayer aBattlePlayer )
	{
		m_battlePlayerLink = aBattlePlayer;
	}

	public void Open( int id, AcSkillParamGrowth aSkill ) {
		if (aSkill == null) return;
		if (aSkill.SkillParamLink == null) return;
		Open(id, aSkill.SkillParamLink.area_shape, aSkill.AreaRange, aSkill.SkillParamLink.area_param2, aSkill.SkillParamLink.area_param3);
	}

	/// <summary>
	/// Any entry with the same id is removed before the new one is appended, so reopening an id
	/// moves it to the top instead of duplicating it.
	/// </summary>
	public void Open( int id, int area_shape, float area_range, float area_param2, float area_param3 )
	{
        if (IsRangeNotNeedSkill(id))
        {
            return;
		}

		for (int i = 0; i < rangeItems.Count; i++) {
			if (rangeItems[i].Id == id) {
				rangeItems.RemoveAt(i);
				break;
			}
		}

		SkillRangeItem skillRangeItem = new SkillRangeItem(id, SkillRangeType.Normal, area_shape, area_range, area_param2, area_param3, Vector3.zero);
		rangeItems.Add (skillRangeItem);

		ShowLastSkillRange ();
	}

    private bool IsRangeNotNeedSkill(int skillId)
    {
        //奥义技能时不显示范围
        if (skillId == 5130)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Shares rangeItems and the same id rule with Open, so a circle request replaces a normal
	/// request with the same id.
	/// </summary>
	public void OpenCircle( int id, float range, Vector3 positionInUICoordinate)
	{
		for (int i = 0; i < rangeItems.Count; i++) {
			if (rangeItems[i].Id == id) {
				rangeItems.RemoveAt(i);
				break;
			}
		}

		SkillRangeItem skillRangeItem = new SkillRangeItem(id, SkillRangeType.Circle, 0, range, 0, 0, positionInUICoordinate);
		rangeItems.Add (skillRangeItem);

		ShowLastSkillRange ();
	}

	/// <summary>
	/// Does nothing when the list is empty; hiding the indicator is left to Close.
	/// </summary>
	private void ShowLastSkillRange(){
		if (rangeItems.Count > 0) {
			SkillRangeItem skillRangeItem = rangeItems[rangeItems.Count - 1];
			switch (skillRangeItem.Type) {
			case SkillRangeType.Normal:
				ShowNormal (skillRangeItem.AreaShape, skillRangeItem.AreaRange, skillRangeItem.AreaParam2, skillRangeItem.AreaParam3);
				break;
			case SkillRangeType.Circle:
				ShowCircle (skillRangeItem.AreaRange, skillRangeItem.Position);
				break;
			}
		}
	}

	private void ShowNormal( int area_shape, float area_range, float area_param2, float area_param3 )
	{
		// Both images are disabled first so that only the one chosen by the shape stays visible.
		LcUtility.SetMonoBehaviourEnable( m_imgRangeBox, false );
		LcUtility.SetMonoBehaviourEnable( m_imgRangeCircle, false );

		//----------------------------------------
		// Setup
		//----------------------------------------
		m_scale = Vector3.one;
		m_pos = Vector3.zero;
		m_rot = Vector3.zero;
		switch ( area_shape )
		{
		case 20:
		case 110:
			// Box: width comes from area_param2 and length from area_range. It is shifted forward
			// by half its length, so with area_range 6 it sits at y 3 and spans 0 to 6 from the
			// root.
			m_scale.Set( area_param2, area_range, 1.0f );
			m_pos.y = area_range / 2.0f;
			_updateTransform( m_transImgRangeBox );
			LcUtility.SetMonoBehaviourEnable( m_imgRangeBox, true );
			break;
		case 30:
		case 120:
			// Full circle: the image is scaled to a diameter of twice the range, so range 4 gives
			// scale 8.
			float fTmpBox = area_range * 2.0f;
			m_scale.Set( fTmpBox, fTmpBox, fTmpBox );
			m_imgRangeCircle.fillAmount = 1.0f;
			_updateTransform( m_transImgRangeCircle );
			LcUtility.SetMonoBehaviourEnable( m_imgRangeCircle, true );
			break;
		case 10:
		case 100:
			float fTmpCircle = area_range * 2.0f;
			m_scale.Set( fTmpCircle, fTmpCircle, fTmpCircle );
			// Sector: with area_param2 90, the image is turned 45 degrees about z and its fill is
			// 90/360 = 0.25.
			m_rot.z = area_param2 / 2.0f;
			m_imgRangeCircle.fillAmount = area_param2 / 360.0f;
			_updateTransform( m_transImgRangeCircle );
			LcUtility.SetMonoBehaviourEnable( m_imgRangeCircle, true );
			break;
		}

		//----------------------------------------
		// Start
		//----------------------------------------
		LcUtility.SetIsGameObjectActive( m_goRoot, true );
		// ShowCircle sets this to 0, and LateUpdate reads it to
		// decide whether to aim.
		m_currentShapeId = area_shape;

		// An indicator that is already Open stays Open, so a shape change keeps easing from the
		// current rotation instead of snapping.
		if ( m_viewState != AcBattleGuiSkillRange.EViewState.Open ) {
			m_viewState = EViewState.Opening;
		}
	}

	/// <summary>
	/// Draws a full circle at a given UI position. The root's local rotation is reset and the shape
	/// id is set to 0, so LateUpdate does not aim it.
	/// </summary>
	private void ShowCircle( float range, Vector3 positionInUICoordinate )
	{
		float fTmpCircle = range * 2.0f;
		m_scale.Set( fTmpCircle, fTmpCircle, fTmpCircle );
		m_pos = positionInUICoordinate;
		m_rot = Vector3.zero;

		m_imgRangeCircle.fillAmount = 1.0f;

		m_tfRootLink.localRotation = Quaternion.identity;
		m_currentShapeId = 0;

		_updateTransform( m_transImgRangeCircle );
		LcUtility.SetMonoBehaviourEnable( m_imgRangeBox, false );
		LcUtility.SetMonoBehaviourEnable( m_imgRangeCircle, true );

		//----------------------------------------
		// Start
		//----------------------------------------
		LcUtility.SetIsGameObjectActive( m_goRoot, true );

		if ( m_viewState != AcBattleGuiSkillRange.EViewState.Open ) {
			m_viewState = EViewState.Opening;
		}
	}

	/// <summary>
	/// A negative id clears every request. Otherwise only the matching entry is removed, and if
	/// entries remain the new top is redrawn.
	/// </summary>
	public void Close( int id )
	{
		if (id < 0) rangeItems.Clear ();

		for (int i = 0; i < rangeItems.Count; i++) {
			if (rangeItems[i].Id == id) {
				rangeItems.RemoveAt(i);
				break;
			}
		}

		if (rangeItems.Count <= 0) {
			LcUtility.SetMonoBehaviourEnable( m_imgRangeBox, false );
			LcUtility.SetMonoBehaviourEnable( m_imgRangeCircle, false );
			LcUtility.SetIsGameObjectActive( m_goRoot, false );
			m_viewState = EViewState.Close;
		} else {
			ShowLastSkillRange ();
		}
	}

	/// <summary>
	/// Finds the root and the two images by child name, hides the root, caches their transforms and
	/// starts in the Close state.
	/// </summary>
	protected override void _onAwake()
	{
		base._onAwake();

		//----------------------------------------
		// setup
		//----------------------------------------
		m_goRoot = LcUtility.GetGameObjectByName( this.gameObject, NAME_ROOT );
		if ( m_goRoot != null )
		{
			LcUtility.SetIsGameObjectActive( m_goRoot, false );
		}
		m_tfRootLink = m_goRoot.transform;

		//----------------------------------------
		// setup
		//----------------------------------------
		_findRangeTarget( NAME_CIRCLE, ref m_goRangeCircleLink, ref m_imgRangeCircle );
		_findRangeTarget( NAME_BOX, ref m_goRangeBoxLink, ref m_imgRangeBox );

		//----------------------------------------
		// setup
		//----------------------------------------
		if ( m_imgRangeCircle != null )
		{
			m_transImgRangeCircle = m_imgRangeCircle.transform;
		}
		if ( m_imgRangeBox != null )
		{
			m_transImgRangeBox = m_imgRangeBox.transform;
		}

		//----------------------------------------
		// setup
		//----------------------------------------
		m_scale = Vector3.one;
		m_pos = Vector3.zero;
		m_rot = Vector3.zero;

		//----------------------------------------
		// setup
		//----------------------------------------
		m_viewState = AcBattleGuiSkillRange.EViewState.Close;
		m_targetPos = Vector3.zero;

		//----------------------------------------
		// setup
		//----------------------------------------
		m_currentShapeId = 0;
	}

	/// <summary>
	/// If no child has the name, both refs keep their previous values.
	/// </summary>
	private void _findRangeTarget( string aName, ref GameObject aGoLink, ref Image aImgLink )
	{
		//----------------------------------------
		// setup
		//----------------------------------------
		GameObject goTmp = LcUtility.GetGameObjectByName( this.gameObject, aName );
		if ( goTmp == null )
		{
			return;
		}
		aGoLink = goTmp;
		aImgLink = goTmp.GetComponent<Image>();
	}

	/// <summary>
	/// Applies the scratch scale, position and Euler rotation as local values of the given
	/// transform.
	/// </summary>
	private void _updateTransform( Transform aTrans )
	{
		aTrans.localScale = m_scale;
		aTrans.localPosition = m_pos;
		aTrans.localRotation =  Quaternion.Euler( m_rot );
	}

	/// <summary>
	/// Runs after other updates, so it aims from this frame's target positions. It prefers the
	/// skill target and falls back to the general target.
	/// </summary>
	private void LateUpdate()
	{
		if ( m_viewState == EViewState.Close )
		{
			return;
		}
		if ( m_battlePlayerLink == null )
		{
			return;
		}

		if ( _isDirectionalShape() == false )
		{
			return;
		}
		AcBattleObject targetBobj = m_battlePlayerLink.GetSkillTargetBattleObject();
		if ( targetBobj == null )
		{
			targetBobj = m_battlePlayerLink.GetTargetBattleObject();
		}
		Quaternion qFromToRot = Quaternion.identity;
		bool useLocalRotation = false;

		// When there is no target or the top skill has a fixed direction, the identity rotation is
		// used as a local rotation, so the area points along its parent's forward axis.
		if ( targetBobj == null || IsFixedDirectionSkill())
		{
			useLocalRotation = true;
		}
		else
		{
			m_targetPos = targetBobj.trans.position;
			// Flattening the target's height to the root's height keeps the look rotation
			// horizontal.
			m_targetPos.y = m_tfRootLink.position.y;
			qFromToRot = Quaternion.LookRotation( ( m_targetPos - m_tfRootLink.position ).normalized );
		}

		// The first aimed frame snaps and switches to Open; later frames ease using the system
		// timer's delta time.
		if ( m_viewState == EViewState.Opening )
		{
			if (useLocalRotation) {
				m_tfRootLink.localRotation = qFromToRot;
			} else {
				m_tfRootLink.rotation = qFromToRot;
			}
			m_viewState = EViewState.Open;
		}
		else
		{
			float fDt = AcGameTimer.System.deltaTime;
			if (useLocalRotation) {
				var oldRotation = m_tfRootLink.localRotation;
				m_tfRootLink.localRotation = AcGameUtility.CalcInterpolation( oldRotation, qFromToRot, ROT_INTER, fDt );
			} else {
				var oldRotation = m_tfRootLink.rotation;
				m_tfRootLink.rotation = AcGameUtility.CalcInterpolation( oldRotation, qFromToRot, ROT_INTER, fDt );
			}
		}
	}

	/// <summary>
	/// Checks only the id of the top request against the listed ids; an empty list gives false.
	/// </summary>
	private bool IsFixedDirectionSkill() {
		if (rangeItems != null && rangeItems.Count > 0) {
			SkillRangeItem skillRangeItem = rangeItems[rangeItems.Count - 1];
			switch (skillRangeItem.Id) {
				case 5000:
				case 5010:
				case 5020:
				case 5030:
				case 5040:
				case 5050:
				case 5060:
				case 5070:
				case 5080:
				case 5090:
				case 5100:
				case 5110:
				case 5120:
				case 5130:
				case 5140:
				case 5150:
				case 5160:
				case 5170:
				case 5180:
				case 5190:
				case 5200:
				case 5210:
				case 5220:
				case 5230:
				case 5240:
				case 5250:
				case 5260:
				case 5270:
				case 5280:
				case 5290:
				case 5300:
				case 5310:
				case 5320:
				case 5330:
				case 5340:
				case 5350:
				case 5360:
				case 5370:
				case 5380:
				case 5390:
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shapes 110 and 100 draw like 20 and 10 but are not aimed.
	/// </summary>
	private bool _isDirectionalShape()
	{
		return ( m_currentShapeId == 20 ||	// 矩形
				 m_currentShapeId == 10 );	// 扇形
	}
}
