using UnityEngine;

/// <summary>
/// Fades out a UI effect's particle systems: StartFadeOut stops their emission and lowers the
/// alpha of their start colour to zero over the given seconds, then stops them. The object itself
/// is not destroyed.
/// </summary>
public class AcUIFxParticleSystemFadeout : MonoBehaviour
{
	private ParticleSystem[] m_systems;
	private Color[] m_colorMin;
	private Color[] m_colorMax;
	private float m_duration;
	private float m_elapsed;
	private bool m_isFading;

	public void StartFadeOut(float aDuration)
	{
		m_systems = GetComponentsInChildren<ParticleSystem>(true);
		m_colorMin = new Color[m_systems.Length];
		m_colorMax = new Color[m_systems.Length];
		for (int i = 0; i < m_systems.Length; i++)
		{
			var main = m_systems[i].main;
			m_colorMin[i] = main.startColor.colorMin;
			m_colorMax[i] = main.startColor.colorMax;
			var emission = m_systems[i].emission;
			emission.enabled = false;
		}
		m_duration = aDuration;
		m_elapsed = 0f;
		m_isFading = true;
		_updateAlpha();
	}

	private void Update()
	{
		if (!m_isFading)
		{
			return;
		}
		m_elapsed += Time.deltaTime;
		_updateAlpha();
	}

	private void _updateAlpha()
	{
		float rate = m_duration > 0f ? Mathf.Clamp01(1f - m_elapsed / m_duration) : 0f;
		for (int i = 0; i < m_systems.Length; i++)
		{
			if (m_systems[i] == null)
			{
				continue;
			}
			Color min = m_colorMin[i];
			Color max = m_colorMax[i];
			min.a *= rate;
			max.a *= rate;
			var main = m_systems[i].main;
			main.startColor = new ParticleSystem.MinMaxGradient { colorMin = min, colorMax = max };
			if (rate <= 0f)
			{
				m_systems[i].Stop(false);
			}
		}
		if (rate <= 0f)
		{
			m_isFading = false;
		}
	}
}
