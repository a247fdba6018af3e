using System;
using UniRx;
using UnityEngine;

/// <summary>
/// An effect that plays an "in" motion when it appears and one of several "out" motions when it
/// leaves (local position and scale moved from/to over a duration). An optional out timer plays
/// the out motion by itself after a time. When the out motion ends the object is destroyed, made
/// inactive or kept, as set.
/// </summary>
public class AcBattleFxInOutEffect : MonoBehaviour, IInOutEffectHandler
{
	[Serializable]
	public class FxVector
	{
		public bool IsEnabled;
		public Vector3 From;
		public Vector3 To;
	}

	[Serializable]
	public class FxEffect
	{
		public float Duration = 0.25f;
		public FxVector Position = new FxVector();
		public FxVector Scale = new FxVector();
	}

	/// <summary>Plays the out motion once Time has passed since the in motion began.</summary>
	[Serializable]
	public class FxOutTimer
	{
		public bool IsEnabled;
		public float Time;
		private float m_elapsed;

		public void Reset()
		{
			m_elapsed = 0f;
		}

		/// <summary>True once, when the time is up.</summary>
		public bool Update(float aDeltaTime)
		{
			if (!IsEnabled || m_elapsed >= Time)
			{
				return false;
			}
			m_elapsed += aDeltaTime;
			return m_elapsed >= Time;
		}
	}

	private enum EState
	{
		None,
		In,
		Stay,
		Out,
		End,
	}

	public FxEffect InEffect = new FxEffect();
	public FxEffect[] OutEffects = new FxEffect[] { new FxEffect() };
	public FxOutTimer OutTimer = new FxOutTimer();
	public bool DestroyWhenOut = true;
	public bool InactivateInsteadDestroyWhenOut = false;
	public bool PlayInWhenEnabled = true;
	public Vector3 InitialScale = Vector3.one;

	private EState m_state = EState.None;
	private FxEffect m_current;
	private float m_time;
	private Subject<Unit> m_onInEffectEnd = new Subject<Unit>();
	private Subject<Unit> m_onOutEffectEnd = new Subject<Unit>();

	public UniRx.IObservable<Unit> OnInEffectEnd { get { return m_onInEffectEnd; } }
	public UniRx.IObservable<Unit> OnOutEffectEnd { get { return m_onOutEffectEnd; } }

	private void OnEnable()
	{
		if (PlayInWhenEnabled)
		{
			PlayIn(true);
		}
	}

	/// <summary>Starts the in motion (aReset: from its beginning, else from the current time).</summary>
	public void PlayIn(bool aReset = true)
	{
		if (aReset || m_state != EState.In)
		{
			m_time = 0f;
		}
		m_state = EState.In;
		m_current = InEffect;
		if (OutTimer != null)
		{
			OutTimer.Reset();
		}
		_apply();
	}

	/// <summary>Starts out motion aOutEffectIndex (aReset: even if already leaving).</summary>
	public void PlayOut(bool aReset = false, int aOutEffectIndex = 0)
	{
		if (m_state == EState.End || (!aReset && m_state == EState.Out))
		{
			return;
		}
		m_state = EState.Out;
		m_time = 0f;
		m_current = (OutEffects != null && OutEffects.Length > 0) ? OutEffects[Mathf.Clamp(aOutEffectIndex, 0, OutEffects.Length - 1)] : null;
		_apply();
	}

	public void SetCurrentTime(float aTime, bool aIsApply)
	{
		m_time = aTime;
		if (aIsApply)
		{
			_apply();
		}
	}

	private void Update()
	{
		float dt = Time.deltaTime;
		switch (m_state)
		{
			case EState.In:
				m_time += dt;
				_apply();
				if (m_current == null || m_time >= m_current.Duration)
				{
					m_state = EState.Stay;
					m_onInEffectEnd.OnNext(Unit.Default);
				}
				break;
			case EState.Out:
				m_time += dt;
				_apply();
				if (m_current == null || m_time >= m_current.Duration)
				{
					_end();
				}
				return;
		}
		if ((m_state == EState.In || m_state == EState.Stay) && OutTimer != null && OutTimer.Update(dt))
		{
			PlayOut(false, 0);
		}
	}

	private void _apply()
	{
		if (m_current == null)
		{
			return;
		}
		float t = m_current.Duration > 0f ? Mathf.Clamp01(m_time / m_current.Duration) : 1f;
		if (m_current.Position.IsEnabled)
		{
			transform.localPosition = Vector3.Lerp(m_current.Position.From, m_current.Position.To, t);
		}
		if (m_current.Scale.IsEnabled)
		{
			transform.localScale = Vector3.Scale(InitialScale, Vector3.Lerp(m_current.Scale.From, m_current.Scale.To, t));
		}
		else
		{
			transform.localScale = InitialScale;
		}
	}

	private void _end()
	{
		m_state = EState.End;
		m_onOutEffectEnd.OnNext(Unit.Default);
		if (!DestroyWhenOut)
		{
			return;
		}
		if (InactivateInsteadDestroyWhenOut)
		{
			gameObject.SetActive(false);
			m_state = EState.None;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
