// --------------------------------------------------------------------------------------
// AcFreeCamera
// ラグを使って一定の場所に追従する
// --------------------------------------------------------------------------------------

using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;

/// <summary>
/// Drives the followed target through its Rigidbody from stick input and drag rolls, then eases the
/// pivot and field of view toward it.
/// </summary>
public class AcFreeCamera : AcLateUpdateCamera
{

	private	Rigidbody					m_rigid;
	[SerializeField]
	private float						m_defaultFov = 80.0f;
	[SerializeField]
	private float						m_interPosIn = 16.0f;
	[SerializeField]
	private float						m_interPosOut = 8.0f;
	[SerializeField]
	private float						m_interRot = 24.0f;
	[SerializeField]
	private float						m_interFov = 16.0f;
	[SerializeField]
	private float						m_RollAccel = 0.25f;
	[SerializeField]
	private float						m_RollInter = 12.0f;
	[SerializeField]
	private float						m_MoveAccel = 128.0f;
	[SerializeField]
	private float						m_MoveSpeedMax = 128.0f;
	[SerializeField]
	private float						m_MoveBrake = 128.0f;
	[SerializeField]
	private float						m_MoveFric = 0.90f;
	private	float						m_fov = 80.0f;
	private	float						m_preFov;
	private Vector3						m_TargetOffset = Vector3.zero;
	private Vector3						m_inputDir = Vector3.zero;
	private	Vector3						m_moveSpeed = Vector3.zero;
	private	Vector2						m_rollSpeed = Vector2.zero;
	/// <summary>
	/// Holds contact normals gathered by OnCollisionStay. FixedUpdate clears it, so MoveWallSlide
	/// sees only contacts reported since the latest physics step.
	/// </summary>
	private	List<Vector3>				m_wallList = new List<Vector3>();

	/// <summary>
	/// FollowTarget reads the stored direction as acceleration on every call until it is replaced,
	/// so passing a zero vector lets friction and braking stop the target.
	/// </summary>
	public void SetStickInput( ref Vector3 aDir, bool aIsDash, int aRotInt ) {
		m_inputDir	= aDir;
	}

	// Dragイベント(ドラッグ)処理
	public void OnBeginDrag( PointerEventData dragInfo ) {
	}

	// Dragイベント(ドラッグ)処理
	public void OnDragging( PointerEventData dragInfo ) {
		if( AcConfigParam.IsCameraReverseLR ) {
			// Drag deltas add up into a pending rotation in degrees; e.g. a 40-pixel horizontal
			// drag with an accel of 0.25 adds 10. The reverse setting negates both axes.
			m_rollSpeed += -dragInfo.delta * m_RollAccel;
		} else {
			m_rollSpeed += dragInfo.delta * m_RollAccel;
		}
	}

	// Dragイベント(ドラッグ)処理
	public void OnEndDrag( PointerEventData dragInfo ) {
	}

	// 追従するオブジェクトをセットする
	public void SetTargetTransform( Transform aTarget )
	{
		SetTarget( aTarget );

		// FollowTarget rotates and moves the target only through this cached Rigidbody once roll
		// or movement is non-zero.
		m_rigid		= aTarget.gameObject.GetComponent<Rigidbody>();
		m_TargetOffset = Vector3.zero;
	}

	// ターゲットの位置座標を取得( y=0 )
	public Vector3 GetOverheadPos()
	{
		Vector3		val = Target.position;
		val.y = 0.0f;
		return val;
	}

	public float GetInterPosIn() {
		return m_interPosIn;
	}
	public float GetInterPosOut() {
		return m_interPosOut;
	}

	// カメラのFollow
	protected override void FollowTarget()
	{
		// deltaTimeを使ってるから、isStopUpdate処理はなし
		// 自身のtimeScaleを追加しているので、unscaled
		float		deltaTime = AcGameTimer.System.unscaledDeltaTime;

		// ポーズ中なら処理しない
		if( deltaTime <= 0.0f || m_Target == null ) {
			return;
		}

		// ロール反映の計算
		if( m_rollSpeed.sqrMagnitude > (Mathf.Epsilon) ) {
			// Only the part of the pending rotation that decays this call is applied, and the rest
			// carries over. The turned total is therefore the accumulated amount minus what still
			// remains; e.g. with 10 pending it approaches 10.
			Vector2		preRollSpeed = AcGameUtility.CalcInterpolation( m_rollSpeed, Vector2.zero, m_RollInter, deltaTime );
			// ロールベクトルを作る
			Vector3		up = Target.up;
			// Yaw uses world up, or world down when the target is upside down, so a horizontal
			// drag turns the same screen way either way. Pitch uses the target's own left axis.
			Vector3		rollVec = up.y > 0.0f ? Vector3.up : Vector3.down;
			Quaternion	roll = Quaternion.AngleAxis( m_rollSpeed.x - preRollSpeed.x, rollVec );
			roll *= Quaternion.AngleAxis( m_rollSpeed.y - preRollSpeed.y, Target.rotation * Vector3.left );
			m_rigid.MoveRotation( roll * Target.rotation );
			// The pivot gets the same roll at once, so the view turns with the drag rather than
			// lagging behind the target's new rotation.
			Pivot.rotation = roll * Pivot.rotation;
			// 減衰
			m_rollSpeed = preRollSpeed;
		}

		// 移動
		float		inputMagnitude = m_inputDir.sqrMagnitude;
		if( inputMagnitude > (Mathf.Epsilon) || m_moveSpeed.sqrMagnitude > (Mathf.Epsilon) )
		{
			// 摩擦
			m_moveSpeed *= m_MoveFric;
			if( inputMagnitude > (Mathf.Epsilon) ) {
				m_moveSpeed += m_inputDir * (m_MoveAccel * deltaTime);
				// 速度制限
				float		speed = m_moveSpeed.magnitude;
				if( speed > (m_MoveSpeedMax + Mathf.Epsilon) ) {
					// Friction scales the speed once per call. Above the cap, the speed is then
					// trimmed by the brake rate but not below the cap; e.g. 140 with a brake of
					// 128 over 0.05 s drops to 133.6.
					speed = Mathf.Max( m_MoveSpeedMax, speed - m_MoveBrake * deltaTime );
					m_moveSpeed = m_moveSpeed.normalized * speed;
				}
			} else {
				float		speed = m_moveSpeed.magnitude;
				if( speed > Mathf.Epsilon ) {
					// Without input, the speed loses the brake rate per second and stops at zero
					// instead of reversing.
					speed = Mathf.Max( 0.0f, speed - m_MoveBrake * deltaTime );
					m_moveSpeed = m_moveSpeed.normalized * speed;
				}
			}
			// m_moveSpeed is passed by ref, so the part pushing into a recorded contact is dropped
			// from the stored speed as well as from the velocity written below. That keeps it from
			// building up against a wall.
			MoveWallSlide( ref m_moveSpeed, deltaTime );
			m_rigid.velocity = m_moveSpeed;
		}

		Pivot.position	= AcGameUtility.CalcInterpolation( Pivot.position, Target.position + m_TargetOffset, m_interPosIn, deltaTime );
		
		Pivot.rotation	= AcGameUtility.CalcInterpolation( Pivot.rotation, Target.rotation, m_interRot, deltaTime );
		
		m_preFov		= AcGameUtility.CalcInterpolation( m_preFov, m_fov, m_interFov, deltaTime );
		cam.fieldOfView = m_preFov;

	}

	protected override void Awake() {
		base.Awake();
	}

	void OnEnable()
	{
		m_fov = m_defaultFov;
		m_preFov = m_fov = cam.fieldOfView;

		if( Target != null ) {
			Target.gameObject.SetActive( true );
		}

		if( Target != null ) {
			// The target is moved to the camera's own position and angles, so movement starts from
			// the current view.
			Target.position = trans.position;
			Vector3 angle = trans.eulerAngles;
			Target.eulerAngles = angle;
		}
	}

	void OnDisable()
	{
		if( Target != null ) {
			Target.gameObject.SetActive( false );
		}
	}

	private void OnCollisionStay( Collision aOther )
	{
		int		cont_max = aOther.contacts.Length;
		for( int i=0 ; i<cont_max ; i++ ) {
			Vector3		normal = aOther.contacts[i].normal;
			m_wallList.Add( normal );
		}
	}

	private void FixedUpdate() {
		m_wallList.Clear();
	}

	private void MoveWallSlide( ref Vector3 move, float dt )
	{
		if( move.sqrMagnitude > Mathf.Epsilon ) {
			// 移動と当たってるフラグの作る
			Vector3		moveDir = move.normalized;
			Vector3		vec = Vector3.zero;
			int			max = m_wallList.Count;
			for( int i=0 ; i<max ; i++ ) {
				Vector3		normal = m_wallList[i];
				// Normals facing along or across the move are skipped, so only contacts that the
				// move pushes into are removed.
				if( Vector3.Dot( normal, moveDir ) > -Mathf.Epsilon ) {
					continue;
				}
				// Removes the move's component into the wall; e.g. move (0,0,-4) against normal
				// (0,0,1) adds (0,0,4). Each contact uses the move left by earlier contacts, so a
				// repeated normal removes nothing more.
				move -= normal * Vector3.Dot( move, normal );
			}
			move += vec;
		}
	}
}
