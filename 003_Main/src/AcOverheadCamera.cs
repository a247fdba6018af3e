// --------------------------------------------------------------------------------------
// AcOverheadCamera
// ラグを使って一定の場所に追従する
// --------------------------------------------------------------------------------------

using UnityEngine;

[ExecuteInEditMode]
public class AcOverheadCamera : AcLateUpdateCamera
{

	private Vector3						m_TargetOffset = Vector3.zero;
	[SerializeField]
	private float						m_fov = 120.0f;
	[SerializeField]
	private float						m_interPosIn = 16.0f;
	[SerializeField]
	private float						m_interPosOut = 8.0f;
	[SerializeField]
	private float						m_interRot = 24.0f;
	[SerializeField]
	private float						m_interFov = 16.0f;
	private float						m_preFov;
	private	Vector3						m_UpVec = Vector3.up;
	private	Vector3						m_ForwardVec = Vector3.forward;

	// 追従するオブジェクトをセットする
	public void SetTargetTransform( Transform aTarget, int aGroupId )
	{
		SetTarget( aTarget );

		// カメラのベクトルを作る
		m_ForwardVec = -Target.up;
		m_UpVec = Target.forward;
		// Playerだったら反転させる
		if( aGroupId == 2 ) {
			m_UpVec = Quaternion.Euler( 0.0f, 180.0f, 0.0f ) * m_UpVec;
		}
		// ターゲットオフセットを作る
		m_TargetOffset = -m_UpVec * 5.0f;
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

		Vector3		pos = Target.position;
		// Only the target's height is followed, because x and z are zeroed before adding the
		// offset. E.g. target (3,10,4) with offset (0,0,-5) aims the local position at (0,10,-5).
		pos.x = pos.z = 0.0f;
		Pivot.localPosition	= AcGameUtility.CalcInterpolation( Pivot.localPosition, pos + m_TargetOffset, m_interPosIn, deltaTime );
		
		Pivot.rotation	= AcGameUtility.CalcInterpolation( Pivot.rotation, Quaternion.LookRotation( m_ForwardVec, m_UpVec ), m_interRot, deltaTime );
		
		m_preFov		= AcGameUtility.CalcInterpolation( m_preFov, m_fov, m_interFov, deltaTime );
		cam.fieldOfView = m_preFov;

	}

	void OnEnable()
	{
		// FOV easing starts from the camera's current value and moves toward the serialized m_fov.
		m_preFov = cam.fieldOfView;
	}

}
