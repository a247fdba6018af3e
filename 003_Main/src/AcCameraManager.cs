/*
 * Runs the battle cameras. The player, overhead, free, tutorial and live cameras share one pivot,
 * m_PlayerCameraPivotTrans, whose placement comes from m_playerTarget. The cut-in camera has its
 * own pivot and CameraInfo. Each Set*Camera method enables one camera, disables the others and
 * sets the mode used to route drag and stick input. It also sets the anchor that LateUpdate uses
 * to place the pivot. Anchors ending in Inter move the pivot toward their goal each frame and
 * switch to the plain anchor once within INTER_END_DIST. Camera clips are added to an Animation
 * when played and removed when stopped, or when LateUpdate sees that playback has ended.
 */
using Reaktion;
using UnityEngine;
using UnityEngine.EventSystems;

public class AcCameraManager : MonoBehaviour
{
	/// <summary>
	/// Selects how UpdatePlayerCamera places a pivot: World holds it at the origin, Target holds it
	/// at the midpoint of the targets, and Overhead holds it at m_OverheadPos. The Inter variants
	/// move toward the same goals step by step. FreeCamera and LiveCamera match no case, so the
	/// pivot is left where it is.
	/// </summary>
	private enum Anchor
	{
		None,
		World,
		WorldInter,
		Target,
		TargetInter,
		Overhead,
		OverheadInter,
		FreeCamera,
		LiveCamera
	}

	/// <summary>
	/// State for one pivot, with one instance for the player pivot and one for the cut-in pivot.
	/// preTargetPivotPos holds last frame's target midpoint so that TargetInter can carry the pivot
	/// along with the targets' movement. While a clip plays, isIgnoreAnimation makes
	/// UpdatePlayerCamera zero animTrans's local position and rotation.
	/// </summary>
	private class CameraInfo
	{
		public AcCameraManager.Anchor anchor;

		public Transform owner;

		public Transform target1;

		public Transform target2;

		public Transform animTrans;

		public bool isPlayAnimation;

		public bool isIgnoreAnimation;

		public Vector3 preTargetPivotPos = Vector3.zero;
	}

	[SerializeField]
	private AcPlayerCamera m_PlayerCamera;

	[SerializeField]
	private Transform m_PlayerCameraPivotTrans;

	[SerializeField]
	private Animation m_PlayerCameraAnimation;

	[SerializeField]
	private AcOverheadCamera m_OverheadCamera;

	[SerializeField]
	private AcCutinPlayerCamera m_CutinCamera;

	[SerializeField]
	private Transform m_CutinCameraPivotTrans;

	[SerializeField]
	private Animation m_CutinCameraAnimation;

	[SerializeField]
	private AcFreeCamera m_FreeCamera;

	[SerializeField]
	private Transform m_FreeCameraBodyTrans;

	[SerializeField]
	private AcTutorialCamera m_TutorialCamera;

	[SerializeField]
	private AcLiveCamera m_LiveCamera;

	/// <summary>
	/// Decides which camera receives drag, flip and stick input.
	/// </summary>
	private EBattleCameraMode m_cameraMode;

	private AcCameraManager.CameraInfo m_playerTarget = new AcCameraManager.CameraInfo();

	private AcCameraManager.CameraInfo m_cutinTarget = new AcCameraManager.CameraInfo();

	/// <summary>
	/// Cached from the overhead camera in SetOverheadCamera and used as the goal of the Overhead
	/// and OverheadInter anchors.
	/// </summary>
	private Vector3 m_OverheadPos = Vector3.zero;

	/// <summary>
	/// Rate passed to AcGameUtility.CalcInterpolation for every Inter anchor. It is a single field
	/// for both CameraInfo instances, so the last call that sets it applies to both pivots.
	/// </summary>
	private float m_interPos = 1f;

	/// <summary>
	/// World distance below which an Inter anchor switches to its plain form.
	/// </summary>
	private readonly float INTER_END_DIST = 0.05f;

	public AcPlayerCamera PlayerCamera
	{
		get
		{
			return this.m_PlayerCamera;
		}
	}

	public Transform PlayerCameraTrans
	{
		get
		{
			return this.m_PlayerCamera.trans;
		}
	}

	public Transform AnimationCameraTrans
	{
		get
		{
			return this.m_PlayerCamera.AnimationTransform;
		}
	}

	public Transform PlayerCameraBaseTrans
	{
		get
		{
			return this.m_PlayerCamera.CameraTransform;
		}
	}

	public Quaternion PlayerCameraTargetRotation
	{
		get
		{
			return this.m_PlayerCamera.GetTargetRotation();
		}
		set
		{
			this.m_PlayerCamera.SetTargetRotation(value);
		}
	}

	public AcMasterDataHeroCameraRecord PlayerCameraParam
	{
		get
		{
			// Returns null instead of throwing when the player camera reference is unset or
			// destroyed.
			return (!(this.m_PlayerCamera != null)) ? null : this.m_PlayerCamera.GetCameraParam();
		}
	}

	public EBattleCameraMode CameraMode
	{
		get
		{
			return this.m_cameraMode;
		}
		set
		{
			this.m_cameraMode = value;
		}
	}

	public Transform PlayerOwner
	{
		get
		{
			return this.m_playerTarget.owner;
		}
	}

	public Transform TargetTrans1
	{
		get
		{
			return this.m_playerTarget.target1;
		}
	}

	public Transform TargetTrans2
	{
		get
		{
			return this.m_playerTarget.target2;
		}
	}

	public Transform CutinOwner
	{
		get
		{
			return this.m_cutinTarget.owner;
		}
	}

	public Transform CutinTargetTrans1
	{
		get
		{
			return this.m_cutinTarget.target1;
		}
	}

	public Transform CutinTargetTrans2
	{
		get
		{
			return this.m_cutinTarget.target2;
		}
	}

	public bool IsPlayDead
	{
		get
		{
			return this.m_PlayerCamera.IsPlayDead;
		}
	}

	/// <summary>
	/// Held until the next SetPlayerCameraParam call that passes a hero; that call plays the clip
	/// and clears it.
	/// </summary>
	public AnimationClip ReserveAnimetionClip
	{
		get;
		set;
	}

	/// <summary>
	/// Only cameras that are currently enabled are reset.
	/// </summary>
	public void ResetPos()
	{
		if (this.m_PlayerCamera.enabled)
		{
			this.m_PlayerCamera.ResetPos();
		}
		if (this.m_TutorialCamera.enabled)
		{
			this.m_TutorialCamera.ResetPos();
		}
	}

	public void SetPlayerCamera(Transform aOwner, Transform aTarget, Transform aTarget2)
	{
		// The overhead camera gets the same target so it can place itself later. The targets are
		// stored before the parameterless overload runs, because SetAnchorTargetInter reads
		// target1 and target2.
		this.m_PlayerCamera.SetTarget(aTarget);
		this.m_OverheadCamera.SetTarget(aTarget);
		this.m_playerTarget.owner = aOwner;
		this.m_playerTarget.target1 = aTarget;
		this.m_playerTarget.target2 = aTarget2;
		this.SetPlayerCamera();
	}

	public void SetPlayerCamera()
	{
		this.m_OverheadCamera.enabled = false;
		this.m_FreeCamera.enabled = false;
		this.m_TutorialCamera.enabled = false;
		this.m_LiveCamera.enabled = false;
		// Coming back from free or live mode, the pivot has not been following the target. It is
		// moved back from the camera Pivot by the configured offset, rotated by the Pivot's
		// rotation, and the Pivot's world position is written back afterwards so that it ends
		// where it was. The TargetInter blend then starts from there.
		if (this.m_playerTarget.anchor == AcCameraManager.Anchor.FreeCamera || this.m_playerTarget.anchor == AcCameraManager.Anchor.LiveCamera)
		{
			AcMasterDataHeroCameraRecord cameraParam = this.m_PlayerCamera.GetCameraParam();
			Vector3 position = this.m_PlayerCamera.Pivot.position;
			Vector3 position2 = position - this.m_PlayerCamera.Pivot.rotation * new Vector3(cameraParam.OffsetX, cameraParam.OffsetY, cameraParam.OffsetZ);
			this.m_PlayerCameraPivotTrans.position = position2;
			this.m_PlayerCamera.Pivot.position = position;
		}
		// Unless the pivot already follows the target, this starts a TargetInter blend at the
		// overhead camera's out-rate. SetAnchorTargetInter does nothing when target1 is null, so
		// the anchor is then left unchanged.
		if (this.m_playerTarget.anchor != AcCameraManager.Anchor.TargetInter && this.m_playerTarget.anchor != AcCameraManager.Anchor.Target)
		{
			this.SetAnchorTargetInter(this.m_playerTarget, this.m_OverheadCamera.GetInterPosOut());
		}
		this.m_PlayerCamera.enabled = true;
		this.m_cameraMode = EBattleCameraMode.Player;
		// Lets camera clips move the player camera again after the modes that suppress them.
		this.m_playerTarget.isIgnoreAnimation = false;
	}

	public void SetPlayerCameraParam(AcMasterDataHeroCameraRecord aCameraParam, AcBattleHeroControl aHero)
	{
		// A running animation is force-stopped first, then any reserved clip is started, and only
		// then is the new parameter applied.
		this.StopPlayerCameraAnimationForce();
		if (this.ReserveAnimetionClip != null && aHero != null)
		{
			this.PlayPlayerCameraAnimation(this.ReserveAnimetionClip, aHero, null, 0f);
			this.ReserveAnimetionClip = null;
		}
		this.m_PlayerCamera.SetCameraParam(aCameraParam);
	}

	public void SetPlayerFinishCameraParam(AcMasterDataHeroCameraRecord aCameraParam, float aTime)
	{
		this.m_PlayerCamera.SetFinishCameraParam(aCameraParam, aTime);
	}

	public void ForceEndFinishCamera()
	{
		this.m_PlayerCamera.ForceEndFinishCamera();
	}

	public void PlayPlayerCameraAnimation(AnimationClip clip, AcBattleHeroControl aTargetHeroControl, AnimationClip event_clip = null, float aBeginTime = 0f)
	{
		// A null clip is ignored and the isPlayAnimation flag stays unchanged.
		if (clip == null)
		{
			return;
		}
		this.m_playerTarget.isPlayAnimation = true;
		this.m_PlayerCameraAnimation.AddClip(clip, clip.name);
		this.m_PlayerCameraAnimation.clip = clip;
		// With an event clip, that clip is placed on layer 1 and both clips start at aBeginTime
		// (0.5 puts both states at 0.5 s). Play(StopAll) starts the default main clip. Play(event
		// name) then uses the default same-layer stop, so the layer-0 main clip keeps running.
		if (event_clip != null)
		{
			this.m_PlayerCameraAnimation.AddClip(event_clip, event_clip.name);
			this.m_PlayerCameraAnimation[event_clip.name].layer = 1;
			AnimationState animationState = this.m_PlayerCameraAnimation[clip.name];
			animationState.time = aBeginTime;
			this.m_PlayerCameraAnimation.Play(PlayMode.StopAll);
			AnimationState animationState2 = this.m_PlayerCameraAnimation[event_clip.name];
			animationState2.time = aBeginTime;
			this.m_PlayerCameraAnimation.Play(event_clip.name);
		}
		else
		{
			AnimationState animationState3 = this.m_PlayerCameraAnimation[clip.name];
			animationState3.time = aBeginTime;
			this.m_PlayerCameraAnimation.Play(PlayMode.StopAll);
		}
		// Hands the Animation and the main clip's name to the player camera.
		this.m_PlayerCamera.PlayCameraAnimation(aTargetHeroControl, this.m_PlayerCameraAnimation, clip.name);
	}

	public void StopPlayerCameraAnimation()
	{
		this.StopCameraAnimation(this.m_PlayerCameraAnimation, this.m_playerTarget, this.m_PlayerCamera);
	}

	private void StopCameraAnimation(Animation aAnimation, AcCameraManager.CameraInfo aTarget, AcPlayerCameraBase aCamera)
	{
		// Does nothing unless a clip was started through this manager.
		if (!aTarget.isPlayAnimation)
		{
			return;
		}
		aAnimation.Stop();
		foreach (AnimationState item in aAnimation)
		{
			aAnimation.RemoveClip(item.clip.name);
		}
		aAnimation.clip = null;
		aTarget.isPlayAnimation = false;
		// The last animated pose is passed to the camera before animTrans is reset to the identity
		// local transform; in the reverse order the pose would already be cleared.
		aCamera.SetAnimationLastPos(aTarget.animTrans);
		aTarget.animTrans.localPosition = Vector3.zero;
		aTarget.animTrans.localRotation = Quaternion.identity;
		aTarget.animTrans.localScale = Vector3.one;
		aCamera.ExitCameraAnimation();
	}

	public void StopPlayerCameraAnimationForce()
	{
		// Stops only when the player camera reports that a Maya camera animation is active.
		if (!this.m_PlayerCamera.IsMayaCameraAnimation())
		{
			return;
		}
		this.StopCameraAnimation(this.m_PlayerCameraAnimation, this.m_playerTarget, this.m_PlayerCamera);
	}

	public void EnablePositionInterpolation(float aInt)
	{
		// Restarts the target blend only when the player pivot is on Target or TargetInter; other
		// anchors are unaffected. preTargetPivotPos is resampled so the new blend starts without a
		// jump.
		switch (this.m_playerTarget.anchor)
		{
		case AcCameraManager.Anchor.Target:
			this.SetAnchorTargetInter(this.m_playerTarget, aInt);
			break;
		case AcCameraManager.Anchor.TargetInter:
			this.SetAnchorTargetInter(this.m_playerTarget, aInt);
			break;
		}
	}

	public void DisablePositionInterpolation()
	{
		// Ends any running blend, so the next LateUpdate puts the pivot straight at its goal.
		switch (this.m_playerTarget.anchor)
		{
		case AcCameraManager.Anchor.WorldInter:
			this.m_playerTarget.anchor = AcCameraManager.Anchor.World;
			break;
		case AcCameraManager.Anchor.TargetInter:
			this.m_playerTarget.anchor = AcCameraManager.Anchor.Target;
			break;
		case AcCameraManager.Anchor.OverheadInter:
			this.m_playerTarget.anchor = AcCameraManager.Anchor.Overhead;
			break;
		}
	}

	public void RotatePlayerCamera(float aRot)
	{
		this.m_PlayerCamera.RotateCamera(aRot);
	}

	public Vector3 WorldToScreenPos(ref Vector3 aPos)
	{
		// Always projects with the player camera's Camera, whatever the current mode.
		return this.m_PlayerCamera.cam.WorldToScreenPoint(aPos);
	}

	public void SetOverheadCamera(Transform aTarget, int aGroupId)
	{
		this.m_PlayerCamera.enabled = false;
		this.m_FreeCamera.enabled = false;
		this.m_TutorialCamera.enabled = false;
		this.m_LiveCamera.enabled = false;
		this.m_OverheadCamera.SetTargetTransform(aTarget, aGroupId);
		this.m_OverheadCamera.enabled = true;
		this.m_OverheadPos = this.m_OverheadCamera.GetOverheadPos();
		// Coming from free or live mode, the pivot is moved to the camera's current position
		// raised to the overhead height. For example, camera (3,8,-2) with overhead y 20 gives
		// pivot (3,20,-2). The camera's world position is then restored. OverheadInter moves on
		// from there.
		if (this.m_playerTarget.anchor == AcCameraManager.Anchor.FreeCamera || this.m_playerTarget.anchor == AcCameraManager.Anchor.LiveCamera)
		{
			Vector3 position = this.m_PlayerCamera.trans.position;
			Vector3 position2 = position;
			position2.y = this.m_OverheadPos.y;
			this.m_PlayerCameraPivotTrans.position = position2;
			this.m_PlayerCamera.trans.position = position;
		}
		this.m_playerTarget.anchor = AcCameraManager.Anchor.OverheadInter;
		this.m_interPos = this.m_OverheadCamera.GetInterPosIn();
		this.m_cameraMode = EBattleCameraMode.Overhead;
		// Camera clips cannot move the camera in overhead mode, and PlayerOwner returns null until
		// a new owner is set.
		this.m_playerTarget.isIgnoreAnimation = true;
		this.m_playerTarget.owner = null;
	}

	public void SetCutinCamera(Transform aOwner, Transform aTarget, Transform aTarget2)
	{
		this.m_CutinCamera.SetTarget(aTarget);
		// Activating the cut-in pivot object is what makes LateUpdate start updating it.
		if (!this.m_CutinCameraPivotTrans.gameObject.activeSelf)
		{
			this.m_CutinCameraPivotTrans.gameObject.SetActive(true);
		}
		this.m_CutinCamera.enabled = true;
		// Set straight to Target, so the cut-in pivot jumps to the targets with no blend.
		this.m_cutinTarget.anchor = AcCameraManager.Anchor.Target;
		this.m_cutinTarget.owner = aOwner;
		this.m_cutinTarget.target1 = aTarget;
		this.m_cutinTarget.target2 = aTarget2;
		this.m_cutinTarget.isIgnoreAnimation = false;
	}

	public void SetCutinCameraParam(AcMasterDataHeroCameraRecord aCameraParam)
	{
		this.m_CutinCamera.SetCameraParam(aCameraParam);
	}

	public void EndCutinCamera()
	{
		this.m_cutinTarget.owner = null;
		this.m_cutinTarget.target1 = null;
		this.m_cutinTarget.target2 = null;
		this.m_CutinCamera.enabled = false;
		// Deactivating the pivot stops LateUpdate from updating the cut-in pivot.
		this.m_CutinCameraPivotTrans.gameObject.SetActive(false);
	}

	public void PlayCutinCameraAnimation(AnimationClip clip)
	{
		if (clip == null)
		{
			return;
		}
		this.m_cutinTarget.isPlayAnimation = true;
		this.m_CutinCameraAnimation.AddClip(clip, clip.name);
		this.m_CutinCameraAnimation.clip = clip;
		// Rewind makes each play start from time zero. Unlike the player version, the camera is
		// not told about the clip.
		this.m_CutinCameraAnimation.Rewind();
		this.m_CutinCameraAnimation.Play(PlayMode.StopAll);
	}

	public void StopCutinCameraAnimation()
	{
		this.StopCameraAnimation(this.m_CutinCameraAnimation, this.m_cutinTarget, this.m_CutinCamera);
	}

	public void SetFreeCamera()
	{
		this.m_PlayerCamera.enabled = false;
		this.m_OverheadCamera.enabled = false;
		this.m_FreeCamera.enabled = true;
		this.m_TutorialCamera.enabled = false;
		this.m_LiveCamera.enabled = false;
		this.m_playerTarget.anchor = AcCameraManager.Anchor.FreeCamera;
		this.m_interPos = this.m_FreeCamera.GetInterPosIn();
		this.m_cameraMode = EBattleCameraMode.Free;
		this.m_playerTarget.isIgnoreAnimation = true;
		this.m_playerTarget.owner = null;
	}

	/// <summary>
	/// Reuses the FreeCamera anchor, so the pivot is left in place. Tutorial is not a mode the
	/// input handlers route, so drag and stick input do nothing here.
	/// </summary>
	public void SetTutorialCamera(Transform aTarget, float aFov, float aPosInter, float aRotInter, float aFovInter, float aAnchorPosInter)
	{
		this.m_PlayerCamera.enabled = false;
		this.m_OverheadCamera.enabled = false;
		this.m_FreeCamera.enabled = false;
		this.m_TutorialCamera.enabled = true;
		this.m_LiveCamera.enabled = false;
		this.m_playerTarget.anchor = AcCameraManager.Anchor.FreeCamera;
		this.m_interPos = aAnchorPosInter;
		this.m_cameraMode = EBattleCameraMode.Tutorial;
		this.m_playerTarget.isIgnoreAnimation = true;
		this.m_TutorialCamera.SetTarget(aTarget, aFov);
		this.m_TutorialCamera.SetPosInter(aPosInter);
		this.m_TutorialCamera.SetRotInter(aRotInter);
		this.m_TutorialCamera.SetFovInter(aFovInter);
		this.m_playerTarget.owner = null;
	}

	public void SetLiveCamera(AcBattleObject aTarget, AcStageLiveCameraSetting aSetting, ref Vector3 aOffset, bool aIsEnableInter)
	{
		this.m_PlayerCamera.enabled = false;
		this.m_OverheadCamera.enabled = false;
		this.m_FreeCamera.enabled = false;
		this.m_TutorialCamera.enabled = false;
		this.m_LiveCamera.SetTarget(aTarget, aSetting, ref aOffset, aIsEnableInter);
		this.m_LiveCamera.enabled = true;
		this.m_cameraMode = EBattleCameraMode.Live;
		// m_interPos is left unchanged in live mode.
		this.m_playerTarget.anchor = AcCameraManager.Anchor.LiveCamera;
		this.m_playerTarget.isIgnoreAnimation = true;
		this.m_playerTarget.owner = null;
	}

	public void SetLiveCameraLookOffset(ref Vector3 aOffset)
	{
		this.m_LiveCamera.SetLookOffsetPos(ref aOffset);
	}

	public void PlayHit()
	{
		this.m_PlayerCamera.PlayHit();
	}

	public void PlayDamage()
	{
		this.m_PlayerCamera.PlayDamage();
	}

	public void LookDir(ref Vector3 aDir)
	{
		this.m_PlayerCamera.LookDir(ref aDir);
	}

	public void PlayKill()
	{
		this.m_PlayerCamera.PlayKill();
	}

	public void PlayDead()
	{
		this.m_PlayerCamera.PlayDead();
	}

	public void EndDead()
	{
		this.m_PlayerCamera.EndDead();
	}

	public void LookAtTargetPlayerCameraImmediate(Transform aTarget)
	{
		this.m_PlayerCamera.LookAtTargetPlayerCameraImmediate(aTarget);
	}

	public void RevertPreCameraParamPlayerCamera()
	{
		this.m_PlayerCamera.RevertPreCameraParam();
	}

	public JitterMotion GetPlayerJitterMotion()
	{
		return this.m_PlayerCamera.GetJitterMotion();
	}

	public void RevertPlayerCameraJitterMotionShakeDefaultParam()
	{
		this.m_PlayerCamera.RevertCameraJitterMotionShakeDefaultParam();
	}

	public void PlayCameraShake(float aDelay, float aDuration, float aFadeOutDuration, float aPower, bool aIsAutoDeath)
	{
		this.m_PlayerCamera.PlayCameraShake(aDelay, aDuration, aFadeOutDuration, aPower, aIsAutoDeath);
	}

	public void DestroyCameraShake(AcCameraShake aCameraShake)
	{
		this.m_PlayerCamera.DestroyCameraShake(aCameraShake);
	}

	public void DestroyCameraShakeAll()
	{
		this.m_PlayerCamera.DestroyCameraShakeAll();
	}

	/// <summary>
	/// Drag input goes only to the player, free or live camera, whichever matches the current mode;
	/// other modes ignore it.
	/// </summary>
	public void OnBeginDrag(PointerEventData dragInfo)
	{
		switch (this.m_cameraMode)
		{
		case EBattleCameraMode.Player:
			this.m_PlayerCamera.OnBeginDrag(dragInfo);
			break;
		case EBattleCameraMode.Free:
			this.m_FreeCamera.OnBeginDrag(dragInfo);
			break;
		case EBattleCameraMode.Live:
			this.m_LiveCamera.OnBeginDrag(dragInfo);
			break;
		}
	}

	public void OnDragging(PointerEventData dragInfo)
	{
		switch (this.m_cameraMode)
		{
		case EBattleCameraMode.Player:
			this.m_PlayerCamera.OnDragging(dragInfo);
			break;
		case EBattleCameraMode.Free:
			this.m_FreeCamera.OnDragging(dragInfo);
			break;
		case EBattleCameraMode.Live:
			this.m_LiveCamera.OnDragging(dragInfo);
			break;
		}
	}

	public void OnEndDrag(PointerEventData dragInfo)
	{
		switch (this.m_cameraMode)
		{
		case EBattleCameraMode.Player:
			this.m_PlayerCamera.OnEndDrag(dragInfo);
			break;
		case EBattleCameraMode.Free:
			this.m_FreeCamera.OnEndDrag(dragInfo);
			break;
		case EBattleCameraMode.Live:
			this.m_LiveCamera.OnEndDrag(dragInfo);
			break;
		}
	}

	public void OnInputFlipDown()
	{
		switch (this.m_cameraMode)
		{
		case EBattleCameraMode.Player:
			this.m_PlayerCamera.OnInputFlipDown();
			break;
		}
	}

	public void OnInputStick(ref Vector3 aDir, bool aIsDash, int aRotInt)
	{
		// Stick input only steers the free camera.
		EBattleCameraMode cameraMode = this.m_cameraMode;
		if (cameraMode != EBattleCameraMode.Free)
		{
			return;
		}
		this.m_FreeCamera.SetStickInput(ref aDir, aIsDash, aRotInt);
	}

	private void Awake()
	{
		// Caches the animation transforms that StopCameraAnimation and UpdatePlayerCamera reset.
		this.m_playerTarget.animTrans = this.m_PlayerCameraAnimation.transform;
		this.m_cutinTarget.animTrans = this.m_CutinCameraAnimation.transform;
		this.m_FreeCamera.SetTargetTransform(this.m_FreeCameraBodyTrans);
		this.ReserveAnimetionClip = null;
	}

	private void Start()
	{
		// Hands the cut-in Camera to LODSwitcher; OnDestroy clears it again.
		LODSwitcher.subCamera = this.m_CutinCamera.cam;
	}

	private void OnDestroy()
	{
		LODSwitcher.subCamera = null;
	}

	/// <summary>
	/// Runs after Update, so the targets are read at the positions set this frame. The cut-in pivot
	/// is updated only while its object is active.
	/// </summary>
	private void LateUpdate()
	{
		this.UpdatePlayerCamera(this.m_PlayerCameraPivotTrans, this.m_playerTarget, this.m_PlayerCamera, this.m_PlayerCameraAnimation);
		if (this.m_CutinCameraPivotTrans.gameObject.activeSelf)
		{
			this.UpdatePlayerCamera(this.m_CutinCameraPivotTrans, this.m_cutinTarget, this.m_CutinCamera, this.m_CutinCameraAnimation);
		}
	}

	private void SetAnchorTargetInter(AcCameraManager.CameraInfo aInfo, float aInterPos)
	{
		// Without target1 this returns at once, leaving both the anchor and m_interPos unchanged.
		if (aInfo.target1 == null)
		{
			return;
		}
		aInfo.anchor = AcCameraManager.Anchor.TargetInter;
		Vector3 position = aInfo.target1.position;
		if (aInfo.target2 != null)
		{
			position = (position + aInfo.target2.position) / 2f;
		}
		// Seeded with the current midpoint so that the first TargetInter frame adds zero movement.
		aInfo.preTargetPivotPos = position;
		this.m_interPos = aInterPos;
	}

	private void UpdatePlayerCamera(Transform aPivot, AcCameraManager.CameraInfo aTarget, AcPlayerCameraBase aCamera, Animation aAnimation)
	{
		switch (aTarget.anchor)
		{
		case AcCameraManager.Anchor.World:
			aPivot.position = Vector3.zero;
			break;
		case AcCameraManager.Anchor.WorldInter:
			// Uses the game timer's unscaled delta time.
			aPivot.position = AcGameUtility.CalcInterpolation(aPivot.position, Vector3.zero, this.m_interPos, AcGameTimer.Game.unscaledDeltaTime, 0f);
			if (Vector3.Distance(aPivot.position, Vector3.zero) < this.INTER_END_DIST)
			{
				aTarget.anchor = AcCameraManager.Anchor.World;
			}
			break;
		case AcCameraManager.Anchor.Target:
			// When target1 is null the pivot stays where it is.
			if (aTarget.target1 != null)
			{
				Vector3 vector = aTarget.target1.position;
				if (aTarget.target2 != null)
				{
					vector = (vector + aTarget.target2.position) / 2f;
				}
				aPivot.position = vector;
				aTarget.preTargetPivotPos = vector;
			}
			break;
		case AcCameraManager.Anchor.TargetInter:
			if (aTarget.target1 != null)
			{
				Vector3 vector2 = aTarget.target1.position;
				if (aTarget.target2 != null)
				{
					vector2 = (vector2 + aTarget.target2.position) / 2f;
				}
				// The pivot first moves by the targets' movement since last frame, then moves
				// toward them. For example, if the midpoint moves from (0,0,0) to (1,0,0) while
				// the pivot is at (5,0,0), the pivot goes to (6,0,0) and then moves toward
				// (1,0,0).
				aPivot.position += vector2 - aTarget.preTargetPivotPos;
				aPivot.position = AcGameUtility.CalcInterpolation(aPivot.position, vector2, this.m_interPos, AcGameTimer.Game.unscaledDeltaTime, 0f);
				if (Vector3.Distance(aPivot.position, vector2) < this.INTER_END_DIST)
				{
					aTarget.anchor = AcCameraManager.Anchor.Target;
				}
				aTarget.preTargetPivotPos = vector2;
			}
			break;
		case AcCameraManager.Anchor.Overhead:
			aPivot.position = this.m_OverheadPos;
			break;
		case AcCameraManager.Anchor.OverheadInter:
			aPivot.position = AcGameUtility.CalcInterpolation(aPivot.position, this.m_OverheadPos, this.m_interPos, AcGameTimer.Game.unscaledDeltaTime, 0f);
			if (Vector3.Distance(aPivot.position, this.m_OverheadPos) < this.INTER_END_DIST)
			{
				aTarget.anchor = AcCameraManager.Anchor.Overhead;
			}
			break;
		}
		// A clip marked as playing whose Animation has stopped is cleaned up here, in the same way
		// as an explicit stop.
		if (aTarget.isPlayAnimation)
		{
			if (aTarget.isIgnoreAnimation)
			{
				aTarget.animTrans.localPosition = Vector3.zero;
				aTarget.animTrans.localRotation = Quaternion.identity;
			}
			if (!aAnimation.isPlaying)
			{
				this.StopCameraAnimation(aAnimation, aTarget, aCamera);
			}
		}
	}
}
