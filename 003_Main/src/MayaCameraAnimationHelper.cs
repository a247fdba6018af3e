/*
 * Pushes the public near clip, far clip and FOV fields to TargetCamera, but only when a field
 * changed since it was last applied, so animation keyed on these fields drives the camera. The
 * last-applied values are seeded in awake, so the camera is only written once a field moves away
 * from its awake value.
 */
using UnityEngine;

public class MayaCameraAnimationHelper : LcMonoBehaviour
{
	public Camera TargetCamera;

	public float NearClipPlane = 0.3f;
	public float FarClipPlane = 10000.0f;
	public float FieldOfView = 60.0f;
	
	private float mLastNearClipPlane = 0.3f;
	private float mLastFarClipPlane = 10000.0f;
	private float mLastFieldOfView = 60.0f;
	
	protected override void _onAwake()
	{
		base._onAwake();
		
		mLastNearClipPlane = NearClipPlane;
		mLastFarClipPlane = FarClipPlane;
		mLastFieldOfView = FieldOfView;
	}
	
	void Update()
	{
		// Exact float comparison, so any change, however small, is written to the camera.
		if( mLastNearClipPlane != NearClipPlane )
		{
			TargetCamera.nearClipPlane = NearClipPlane;
			mLastNearClipPlane = NearClipPlane;
		}
		
		if( mLastFarClipPlane != FarClipPlane )
		{
			TargetCamera.farClipPlane = FarClipPlane;
			mLastFarClipPlane = FarClipPlane;
		}
		
		if( mLastFieldOfView != FieldOfView )
		{
			TargetCamera.fieldOfView = FieldOfView;
			mLastFieldOfView = FieldOfView;
		}
	}
	
	
}
