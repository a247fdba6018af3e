using UnityEngine;

/// <summary>
/// Moves the effect towards a battle object (its hit position) or a point at Speed per second;
/// without a target it keeps going at FallbackSpeed (local axes). On arrival the particle
/// emitters can be switched off.
/// </summary>
public class AcBattleFxMoveToTarget : MonoBehaviour
{
	public float Speed = 10f;
	public Vector3 FallbackSpeed = Vector3.zero;
	public bool IsParticleSystemEmitOffWhenArrival;

	private AcBattleObject m_targetObject;
	private Vector3 m_targetPosition;
	private bool m_hasTarget;
	private bool m_isArrived;

	public void SetTarget(AcBattleObject aTarget)
	{
		m_targetObject = aTarget;
		m_hasTarget = aTarget != null;
		m_isArrived = false;
	}

	public void SetTarget(Vector3 aPosition)
	{
		m_targetObject = null;
		m_targetPosition = aPosition;
		m_hasTarget = true;
		m_isArrived = false;
	}

	private void Update()
	{
		float dt = Time.deltaTime;
		if (!m_hasTarget)
		{
			transform.Translate(FallbackSpeed * dt, Space.Self);
			return;
		}
		if (m_isArrived)
		{
			return;
		}
		if (m_targetObject != null)
		{
			m_targetPosition = m_targetObject.GetHitPosition();
		}
		transform.position = Vector3.MoveTowards(transform.position, m_targetPosition, Speed * dt);
		if ((transform.position - m_targetPosition).sqrMagnitude < 0.0001f)
		{
			m_isArrived = true;
			if (IsParticleSystemEmitOffWhenArrival)
			{
				ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
				for (int i = 0; i < systems.Length; i++)
				{
					systems[i].Stop();
				}
			}
		}
	}
}
