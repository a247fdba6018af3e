/*
 * Tutorial follow camera driven from the late update. Each step moves the pivot toward the target
 * using unscaled delta time. The pivot turns from its start rotation to the target's rotation in
 * step with how much of the starting distance it has covered, and the FOV eases toward a target
 * value. SetTarget records the starting distance and rotation, and disabling the component clears
 * the target.
 */
using UnityEngine;

public class AcTutorialCamera : AcLateUpdateCamera
{
	/// <summary>
	/// Pivot-to-target distance captured in SetTarget. It is 0 with no target, and then the
	/// rotation uses rate-based easing instead of distance-based blending.
	/// </summary>
	float m_targetDist;
	Quaternion m_beginRot;
	float m_posInter	= 4.0f;
	float m_rotInter	= 8.0f;
	float m_targetFov = 60;
	float m_fovInter = 3;


	//-------------------------------------------------
	/// <summary>
	/// ターゲットを設定する
	/// </summary>
	public void SetTarget( Transform aTarget ,float aFov )
	{
		base.SetTarget( aTarget );
		m_targetFov = aFov;
		
		if ( Target != null )
		{
			m_targetDist = Vector3.Distance( Pivot.position, Target.position );
		}
		else
		{
			m_targetDist = 0;
		}

		// Captured even with a null target; it is the rotation that distance blending starts from.
		m_beginRot = Pivot.rotation;
	}

	// ----------------------------------------
	public float GetPosInter()
	{
		return m_posInter;
	}
	
	//-------------------------------------------------
	/// <summary>
	/// 位置の補完値を設定する
	/// </summary>
	public void SetPosInter( float aInter )
	{
		m_posInter = aInter;
	}


	//-------------------------------------------------
	/// <summary>
	/// 向きの補完値を設定する
	/// </summary>
	public void SetRotInter( float aInter )
	{
		m_rotInter = aInter;
	}
	//-------------------------------------------------
	/// <summary>
	/// FOVの値を設定する
	/// </summary>
	public void SetFovInter( float aInter )
	{
		m_fovInter = aInter;
	}

	//-------------------------------------------------
	/// <summary>
	/// ターゲットを追いかける
	/// </summary>
	protected override void FollowTarget()
	{
		// A zero or negative time step skips the whole update, including FOV.
		float dt = AcGameTimer.System.unscaledDeltaTime;
		if ( dt <= 0.0f || Target == null )
		{	// 処理しない
			return ;
		}

		Pivot.position = AcGameUtility.CalcInterpolation( Pivot.position, Target.position, m_posInter, dt, 0.0f );

		if( m_targetDist  > Mathf.Epsilon )
		{
			//距離で比例させる
			var dist = Vector3.Distance( Pivot.position, Target.position );
			// t is the remaining distance divided by the starting distance, and Quaternion.Lerp
			// clamps it to 0..1. For example, with a start of 10 and 5 remaining, the rotation is
			// halfway between the target's rotation and the start rotation.
			Pivot.rotation = Quaternion.Lerp(Target.rotation ,m_beginRot,dist / m_targetDist );
		}else
		{
			// Used when the target started at or almost at the pivot, where dividing by the
			// distance cannot work.
			Pivot.rotation = AcGameUtility.CalcInterpolation( Pivot.rotation, Target.rotation, m_rotInter, dt );
		}
		UpdateFov( dt );
	}

	//-------------------------------------------------
	/// <summary>
	/// FOVの更新
	/// </summary>
	void UpdateFov( float dt )
	{
		// m_fovInter is the easing rate toward m_targetFov, used like the position and rotation
		// rates.
		cam.fieldOfView = AcGameUtility.CalcInterpolation( cam.fieldOfView , m_targetFov , m_fovInter , dt );
	}
	
	//-------------------------------------------------
	/// <summary>
	/// 瞬時に追尾対象の位置へカメラの位置をリセットする
	/// </summary>
	public void ResetPos()
	{
		if ( Target != null )
		{
			Pivot.position = Target.position;
			Pivot.rotation = Target.rotation;
		}

		// The FOV snaps to the target value even when no target is set.
		cam.fieldOfView = m_targetFov;
	}

	//-------------------------------------------------
	/// <summary>
	/// 追尾対象を解除する
	/// </summary>
	void OnDisable()
	{
		// Also resets the start distance to 0 and the start rotation to the pivot's current one.
		SetTarget( null );
	}
}
