using UnityEngine;

/// <summary>
/// A moving floor (a skill's field) that carries the heroes of its target group: along its
/// forward axis, or towards its centre.
/// </summary>
public class AcBeltConveyor : MonoBehaviour
{
	public enum ScrollDirection
	{
		Forward,
		Center,
	}

	public ScrollDirection m_scrollDirection = ScrollDirection.Forward;
	public float m_moveSpeed = 1f;
	/// <summary>The group carried; None carries everybody.</summary>
	public EGroupId targetGroupId = EGroupId.None;

	private battle.PULL_PRIORITY m_priority;

	public battle.PULL_PRIORITY priority { get { return m_priority; } }

	public void SetPrioity(battle.PULL_PRIORITY aPriority)
	{
		m_priority = aPriority;
	}

	public bool IsTargetGroupId(EGroupId aGroupId)
	{
		return targetGroupId == EGroupId.None || targetGroupId == aGroupId;
	}

	/// <summary>The movement per second given to something standing at aPosition.</summary>
	public Vector3 GetScrollVec(Vector3 aPosition)
	{
		if (m_scrollDirection == ScrollDirection.Center)
		{
			Vector3 toCenter = transform.position - aPosition;
			toCenter.y = 0f;
			return toCenter.sqrMagnitude > 0.0001f ? toCenter.normalized * m_moveSpeed : Vector3.zero;
		}
		return transform.forward * m_moveSpeed;
	}
}
