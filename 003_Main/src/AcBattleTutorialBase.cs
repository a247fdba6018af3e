/*
 * A singleton tutorial base that says whether skipping is allowed and sends a serializable camera
 * setting to AcBattleController.
 */
using System;

using UnityEngine;

public class AcBattleTutorialBase : Singleton<AcBattleTutorialBase>
{
	[Serializable]
	public class CameraParam
	{
		public Transform target;
		public float fov = 30f;
		public float posInter = 4f;
		public float rotInter = 4f;
		public float fovInter = 3f;
		public float anchorPosInter = 4f;
	}

	/// <summary>
	/// Returns true here; subclasses override it to block skipping.
	/// </summary>
	public virtual bool CanSkip()
	{
		return true;
	}
	protected void SetTutorialCamera(CameraParam param)
	{
		// Passes every CameraParam field through unchanged, in declaration order after the target.
		AcBattleController.SetTutorialCamera(param.target, param.fov, param.posInter, param.rotInter, param.fovInter, param.anchorPosInter);
	}
}
