/*
 * Calls the subclass's FollowTarget in LateUpdate, after the frame's Update calls.
 */
using UnityEngine;

public abstract class AcLateUpdateCamera : AcCameraBase
{
	private void LateUpdate()
	{
		FollowTarget();
    }
}
