using UnityEngine;

/// <summary>
/// One stocked-card effect circling the hero: shown or hidden as cards are stocked; the
/// animation time (0..1 of its loop) is read and set to space the stocked cards evenly.
/// </summary>
public class AcBattleFxCardStock : MonoBehaviour
{
	public float LoopTime = 2f;

	private float m_time;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public float GetAnimationTime()
	{
		return m_time;
	}

	public void SetAnimationTime(float aTime)
	{
		m_time = Mathf.Repeat(aTime, 1f);
		_apply();
	}

	private void Update()
	{
		if (LoopTime > 0f)
		{
			m_time = Mathf.Repeat(m_time + Time.deltaTime / LoopTime, 1f);
			_apply();
		}
	}

	private void _apply()
	{
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
		{
			animator.Play(0, 0, m_time);
		}
	}
}
