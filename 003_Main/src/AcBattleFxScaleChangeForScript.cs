/*
 * Drives the object's local scale from From to To by advancing a clamped time each frame in the
 * direction set by Forward or Backward, stopping at either end.
 */
using UnityEngine;

/// <summary>Scales the effect between From and To over Duration, forwards or backwards, when a script says so.</summary>
public class AcBattleFxScaleChangeForScript : MonoBehaviour
{
	public Vector3 From = Vector3.zero;
	public Vector3 To = Vector3.one;
	public float Duration = 0.3f;

	private float m_time;
	/// <summary>
	/// 1 runs forward, -1 runs backward, 0 leaves Update idle.
	/// </summary>
	private int m_direction;

	public void Forward(bool aIsReset)
	{
		if (aIsReset) { SetCurrentTime(0f); }
		m_direction = 1;
	}

	public void Backward(bool aIsReset)
	{
		if (aIsReset) { SetCurrentTime(Duration); }
		m_direction = -1;
	}

	public void SetCurrentTime(float aTime)
	{
		m_time = Mathf.Clamp(aTime, 0f, Duration);
		_apply();
	}

	private void Update()
	{
		if (m_direction == 0)
		{
			return;
		}
		m_time = Mathf.Clamp(m_time + m_direction * Time.deltaTime, 0f, Duration);
		_apply();
		// Backward from time 0 clamps and stops on the first frame.
		if (m_time <= 0f || m_time >= Duration)
		{
			m_direction = 0;
		}
	}

	private void _apply()
	{
		// A zero Duration jumps straight to To.
		transform.localScale = Vector3.Lerp(From, To, Duration > 0f ? m_time / Duration : 1f);
	}
}
