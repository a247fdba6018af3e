using System;
using UnityEngine;

/// <summary>
/// Scales a target between From and To over Duration, forwards or backwards; the callback gets
/// the given transform when the tween ends.
/// </summary>
public class AcTweenScale : MonoBehaviour
{
	public Transform Target;
	public Vector3 From = Vector3.zero;
	public Vector3 To = Vector3.one;
	public float Duration = 0.5f;

	private float m_time;
	private bool m_isPlay;
	private Action<Transform> m_callback;
	private Transform m_callbackArg;

	public bool IsForward { get; set; } = true;
	public bool IsPlay { get { return m_isPlay; } }
	public bool IsComplete { get; set; } = true;

	public void Play(Transform aTarget, Vector3 aFrom, Vector3 aTo, float aDuration, bool aIsForward, Action<Transform> aCallback, Transform aCallbackArg)
	{
		Target = aTarget;
		From = aFrom;
		To = aTo;
		Duration = aDuration;
		Play(aIsForward, aCallback, aCallbackArg);
	}

	/// <summary>Plays towards To (forward) or From, from the current point of the tween.</summary>
	public void Play(bool aIsForward, Action<Transform> aCallback, Transform aCallbackArg)
	{
		if (Target == null)
		{
			Target = transform;
		}
		IsForward = aIsForward;
		m_callback = aCallback;
		m_callbackArg = aCallbackArg;
		m_isPlay = true;
		IsComplete = false;
	}

	private void Update()
	{
		if (!m_isPlay)
		{
			return;
		}
		float step = Duration > 0f ? Time.deltaTime / Duration : 1f;
		m_time = Mathf.Clamp01(m_time + (IsForward ? step : -step));
		Target.localScale = Vector3.Lerp(From, To, m_time);
		if ((IsForward && m_time >= 1f) || (!IsForward && m_time <= 0f))
		{
			m_isPlay = false;
			IsComplete = true;
			if (m_callback != null)
			{
				m_callback(m_callbackArg);
			}
		}
	}
}
