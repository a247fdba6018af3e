using UnityEngine;

/// <summary>Plays the effect's particles at the hero's animation speed (hit stop, slow and freeze).</summary>
public class AcBattleFxFitParticleSpeedToHero : MonoBehaviour
{
	private AcBattleHero m_hero;
	private ParticleSystem[] m_systems;

	public void SetBattleHero(AcBattleHero aHero)
	{
		m_hero = aHero;
		m_systems = GetComponentsInChildren<ParticleSystem>(true);
	}

	private void Update()
	{
		if (m_hero == null || m_systems == null)
		{
			return;
		}
		for (int i = 0; i < m_systems.Length; i++)
		{
			ParticleSystem.MainModule main = m_systems[i].main;
			main.simulationSpeed = m_hero.animSpeed;
		}
	}
}
