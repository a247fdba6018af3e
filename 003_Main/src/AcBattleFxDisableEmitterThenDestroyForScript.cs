using UnityEngine;

/// <summary>Stops the effect's particle emitters, then destroys it once its particles have died out.</summary>
public class AcBattleFxDisableEmitterThenDestroyForScript : MonoBehaviour
{
	public float DestroyDelay = 1f;

	private bool m_isDestroying;
	private float m_timer;

	public void StartDestroy()
	{
		if (m_isDestroying)
		{
			return;
		}
		m_isDestroying = true;
		m_timer = DestroyDelay;
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < systems.Length; i++)
		{
			systems[i].Stop();
		}
	}

	private void Update()
	{
		if (!m_isDestroying)
		{
			return;
		}
		m_timer -= Time.deltaTime;
		if (m_timer <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
