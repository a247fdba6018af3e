/*
 * Aims a camera from an anchor transform at a battle object. It eases the pivot onto the anchor,
 * turns toward the object's mid-height within per-setting angle limits, and narrows the field of
 * view with distance. SetTarget supplies the object, the anchor setting and a look offset.
 * FollowTarget does nothing while either is null, and OnDisable clears both, so enabling the
 * camera again needs another SetTarget. OnEnable restarts FOV easing from the camera's current
 * value and configures the optional jitter component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

public class AcLiveCamera : AcLateUpdateCamera
{
	[SerializeField]
	protected Reaktion.JitterMotion	m_shaker;
	private	AcStageLiveCameraSetting	m_setting = null;
	private AcBattleObject				m_target = null;
	private Vector3						m_offsetLookPos = Vector3.zero;
	private float						m_fov = 80.0f;
	private float						m_preFov;
	private	Quaternion					m_TargetRot = Quaternion.identity;
	private	Vector2						m_rollSpeed = Vector2.zero;
	private	List<Vector3>				m_wallList = new List<Vector3>();
	[SerializeField]
	private float						m_interPos = 2.0f;
	[SerializeField]
	private float						m_interRot = 8.0f;
	[SerializeField]
	private float						m_interFov = 0.5f;
	[SerializeField]
	private float						m_RollAccel = 0.25f;
	[SerializeField]
	private float						m_shakePosFreq = 0.4f;
	[SerializeField]
	private float						m_shakeRotFreq = 0.8f;
	[SerializeField]
	private float						m_shakePosAmount = 0.04f;
	[SerializeField]
	private float						m_shakeRotAmount = 0.2f;

	// Dragイベント(ドラッグ)処理
	public void OnBeginDrag( PointerEventData dragInfo ) {
	}

	// Dragイベント(ドラッグ)処理
	public void OnDragging( PointerEventData dragInfo ) {
		if( AcConfigParam.IsCameraReverseLR ) {
			m_rollSpeed += -dragInfo.delta * m_RollAccel;
		} else {
			m_rollSpeed += dragInfo.delta * m_RollAccel;
		}
	}

	// Dragイベント(ドラッグ)処理
	public void OnEndDrag( PointerEventData dragInfo ) {
	}

	/// <summary>
	/// A null object or setting leaves the previous target in place. With interpolation off, the
	/// pivot jumps straight to the anchor and the computed rotation.
	/// </summary>
	public void SetTarget( AcBattleObject aTarget, AcStageLiveCameraSetting aSetting, ref Vector3 aOffset, bool aIsEnableInter )
	{
		if( aTarget == null || aSetting == null ) {
			return;
		}
		SetTarget( aSetting.trans );
		m_setting		= aSetting;
		m_target		= aTarget;
		m_offsetLookPos	= aOffset;
		UpdateTargetRot();
		// 補間無効=インスタントに呼ぶ
		if( !aIsEnableInter ) {
			Pivot.position	= Target.position;
			Pivot.rotation	= m_TargetRot;
		}
	}

	public void SetLookOffsetPos( ref Vector3 aOffset )
	{
		m_offsetLookPos = aOffset;
	}

	// カメラのFollow
	protected override void FollowTarget()
	{
		// deltaTimeを使ってるから、isStopUpdate処理はなし
		// 自身のtimeScaleを追加しているので、unscaled
		float		deltaTime = AcGameTimer.System.unscaledDeltaTime;

		// ポーズ中なら処理しない
		if( deltaTime > 0.0f && m_Target != null && m_target != null && m_setting != null ) {

			Pivot.position	= AcGameUtility.CalcInterpolation( Pivot.position, Target.position, m_interPos, deltaTime );

			// Recomputed on every call because both the object and the anchor may move.
			UpdateTargetRot();
			Pivot.rotation	= AcGameUtility.CalcInterpolation( Pivot.rotation, m_TargetRot, m_interRot, deltaTime );

			UpdateTargetFov();
			m_preFov		= AcGameUtility.CalcInterpolation( m_preFov, m_fov, m_interFov, deltaTime );
			cam.fieldOfView = m_preFov;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	void OnEnable()
	{
		m_preFov = m_fov = cam.fieldOfView;

		if( m_shaker != null ) {
			m_shaker.enabled = true;
			m_shaker.positionFrequency = m_shakePosFreq;
			m_shaker.positionAmount = m_shakePosAmount;
			m_shaker.rotationFrequency = m_shakeRotFreq;
			m_shaker.rotationAmount = m_shakeRotAmount;
		}
	}

	void OnDisable()
	{
		m_target	= null;
		m_setting	= null;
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

	// 目標回転を更新する
	private void UpdateTargetRot()
	{
		Vector3		target_pos = m_target.trans.position + m_offsetLookPos;
		target_pos.y += m_target.Height * 0.5f;
		Vector3		dir = target_pos - Target.position;
		dir.Normalize();
		Quaternion	target_rot = Quaternion.LookRotation( dir );
		// あまり回らないように制限をかける
		Vector3		target_euler = target_rot.eulerAngles;
		Vector3		now_euler = Target.eulerAngles;
		// Differences are wrapped into -180..180 before clamping, so the limit holds across the
		// 0/360 seam. E.g. anchor yaw 0 and desired yaw 350 give -10, which a limit of 30 keeps; a
		// desired 90 is clamped to 30. Limits are relative to the anchor's angles, not the
		// pivot's.
		target_euler.x = Mathf.DeltaAngle( now_euler.x, target_euler.x );
		target_euler.y = Mathf.DeltaAngle( now_euler.y, target_euler.y );
		LiveCameraSetting		settings = m_setting.setting;	// 構造体がコピーになる予防
		target_euler.x = Mathf.Clamp( target_euler.x, -settings.limitRotX, settings.limitRotX );
		target_euler.y = Mathf.Clamp( target_euler.y, -settings.limitRotY, settings.limitRotY );
		target_euler.x += now_euler.x;
		target_euler.y += now_euler.y;
		m_TargetRot.eulerAngles	= target_euler;
	}

	// 目標Fovを更新する
	private void UpdateTargetFov()
	{
		Vector3		target_pos = m_target.trans.position;
		target_pos.y += m_target.Height * 0.5f;
		Vector3		diff = target_pos - Target.position;
		float		dist = diff.magnitude;
		LiveCameraSetting		settings = m_setting.setting;	// 構造体がコピーになる予防
		// Distance is mapped to 0..1 between min_dist and max_dist and clamped. The FOV then runs
		// from max_fov when near to min_fov when far; e.g. min 5, max 25 and distance 15 give 0.5,
		// halfway. The look offset is not used here.
		float		range = (dist - settings.min_dist) / (settings.max_dist - settings.min_dist);
		range = Mathf.Clamp01( range );
		m_fov = Mathf.Lerp( settings.max_fov, settings.min_fov, range );
	}

}
