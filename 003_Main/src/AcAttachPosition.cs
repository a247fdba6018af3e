using System;
using UnityEngine;

/// <summary>Axes along which AcAttachPosition follows its follow transform.</summary>
[Flags]
public enum FollowFlag
{
	X = 1 << 0,
	Y = 1 << 1,
	Z = 1 << 2,
	XZ = X | Z,
}

/// <summary>How AcAttachPosition follows a second transform (e.g. a bone) over the attach point.</summary>
[Serializable]
public class FollowParam
{
	public Transform followTransform;
	public float followInter = 8f;
	public FollowFlag flag = FollowFlag.XZ;
	public bool isIgnoreTimeScale;
}

/// <summary>
/// Keeps this object at AttachTransform's position plus OffsetPosition (turned by
/// RotationTransform's rotation, if set) every frame; with a follow transform the flagged axes
/// move towards it by FollowParam.followInter per second. With IsAutoDisable the object is
/// switched off when the attach transform is gone or inactive.
/// </summary>
public class AcAttachPosition : MonoBehaviour
{
	public Transform AttachTransform;
	public Transform RotationTransform;
	public Vector3 OffsetPosition = Vector3.zero;
	public bool IsAutoDisable;

	private FollowParam m_followParam = new FollowParam();
	private float m_followY;
	private bool m_isFollowYSet;

	public FollowParam FollowParam { get { return m_followParam; } }

	/// <summary>Keeps the current height while following (Y is not flagged).</summary>
	public void InitFollowY()
	{
		m_followY = transform.position.y;
		m_isFollowYSet = true;
	}

	private void LateUpdate()
	{
		if (AttachTransform == null || !AttachTransform.gameObject.activeInHierarchy)
		{
			if (IsAutoDisable)
			{
				gameObject.SetActive(false);
			}
			return;
		}
		Quaternion rotation = RotationTransform != null ? RotationTransform.rotation : Quaternion.identity;
		Vector3 position = AttachTransform.position + rotation * OffsetPosition;
		if (RotationTransform != null)
		{
			transform.rotation = rotation;
		}
		if (m_followParam.followTransform != null)
		{
			float dt = m_followParam.isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = Mathf.Clamp01(m_followParam.followInter * dt);
			Vector3 current = transform.position;
			Vector3 target = m_followParam.followTransform.position;
			if ((m_followParam.flag & FollowFlag.X) != 0) { position.x = Mathf.Lerp(current.x, target.x, t); }
			if ((m_followParam.flag & FollowFlag.Y) != 0) { position.y = Mathf.Lerp(current.y, target.y, t); }
			else if (m_isFollowYSet) { position.y = m_followY; }
			if ((m_followParam.flag & FollowFlag.Z) != 0) { position.z = Mathf.Lerp(current.z, target.z, t); }
		}
		transform.position = position;
	}
}
