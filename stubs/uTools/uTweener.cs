// Stand-in for uTools (the uGUI tween add-on): the tween base. A tween moves its factor from 0 to 1
// (Forward) or 1 to 0 (Reverse) over `duration` seconds of game time after `delay`, eases it with
// `easeType`, applies it to its target each frame (Update) and, when a one-shot run ends, turns
// itself off and fires onFinished. PingPong bounces between the ends.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace uTools
{
	public enum PlayDirection
	{
		Reverse = -1,
		Backward = -1,
		Forward = 1,
	}

	public enum LoopStyle
	{
		Once,
		PingPong,
	}

	public abstract class uTweener : MonoBehaviour
	{
		/// <summary>The loop styles under the tween's own name (uTweener.LoopStyle.Once).</summary>
		public static class LoopStyle
		{
			public const uTools.LoopStyle Once = uTools.LoopStyle.Once;
		}

		/// <summary>The loop styles under their other name (uTweener.Style.Once).</summary>
		public static class Style
		{
			public const uTools.LoopStyle Once = uTools.LoopStyle.Once;
		}

		public EaseType easeType = EaseType.linear;
		public uTools.LoopStyle loopStyle = uTools.LoopStyle.Once;
		public float delay = 0f;
		public float duration = 1f;
		/// <summary>A number the game sorts its tweens by (which card rarity plays which tween).</summary>
		public int tweenGroup = 0;
		public UnityEvent onFinished = new UnityEvent();

		private float m_factor;
		private int m_direction = 1;
		private float m_delayLeft;

		/// <summary>The un-eased position of the run, 0 (start) to 1 (end).</summary>
		public float factor
		{
			get { return m_factor; }
			set { m_factor = Mathf.Clamp01(value); }
		}

		public bool IsPlayForward()
		{
			return m_direction > 0;
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			float delta = Time.deltaTime;
			if (m_delayLeft > 0f)
			{
				m_delayLeft -= delta;
				if (m_delayLeft > 0f)
				{
					return;
				}
				delta = -m_delayLeft;
				m_delayLeft = 0f;
			}

			float step = duration > 0f ? delta / duration : 1f;
			float next = m_factor + step * m_direction;
			bool finished = false;
			switch (loopStyle)
			{
				case uTools.LoopStyle.PingPong:
					if (next > 1f) { next = 2f - next; m_direction = -m_direction; }
					else if (next < 0f) { next = -next; m_direction = -m_direction; }
					next = Mathf.Clamp01(next);
					break;
				default:
					if (next >= 1f && m_direction > 0) { next = 1f; finished = true; }
					else if (next <= 0f && m_direction < 0) { next = 0f; finished = true; }
					break;
			}
			m_factor = next;
			Sample(m_factor, finished);
			if (finished)
			{
				enabled = false;
				onFinished.Invoke();
			}
		}

		/// <summary>Applies the eased value for this factor to the target.</summary>
		public void Sample(float factor, bool isFinished)
		{
			m_factor = Mathf.Clamp01(factor);
			OnUpdate(EaseManager.EasingFromType(0f, 1f, m_factor, easeType), isFinished);
		}

		/// <summary>Writes the value for the eased factor (0 = from, 1 = to) to the target.</summary>
		protected abstract void OnUpdate(float factor, bool isFinished);

		/// <summary>Plays on from where the tween stands, in that direction.</summary>
		public void Play(PlayDirection dir)
		{
			m_direction = (int)dir < 0 ? -1 : 1;
			enabled = true;
		}

		/// <summary>Starts again from the start of that direction (with its delay).</summary>
		public void RePlay(PlayDirection dir)
		{
			ResetToBeginning(dir);
			Play(dir);
		}

		/// <summary>Starts again from the start of that direction, showing the start value at once.</summary>
		public void RePlayCustom(PlayDirection dir = PlayDirection.Forward)
		{
			ResetToBeginning(dir);
			Sample(m_factor, false);
			Play(dir);
		}

		public void RePlayForward()
		{
			RePlay(PlayDirection.Forward);
		}

		public void RePlayReverse()
		{
			RePlay(PlayDirection.Reverse);
		}

		/// <summary>Starts forward again, showing the from value at once.</summary>
		public void RePlayForwardAndSampleFrom()
		{
			RePlayCustom(PlayDirection.Forward);
		}

		/// <summary>Jumps to the end of that direction: the end value is shown, the tween stops and onFinished fires.</summary>
		public void SkipCustom(PlayDirection dir)
		{
			m_direction = (int)dir < 0 ? -1 : 1;
			m_delayLeft = 0f;
			Sample(m_direction > 0 ? 1f : 0f, true);
			enabled = false;
			onFinished.Invoke();
		}

		/// <summary>Plays back toward the start once it has left it, else forward.</summary>
		public void Toggle()
		{
			Play(m_factor > 0f ? PlayDirection.Reverse : PlayDirection.Forward);
		}

		/// <summary>Puts the run back to the start of its current direction, with its delay.</summary>
		public void ResetTimeBeforePlay()
		{
			ResetToBeginning(m_direction > 0 ? PlayDirection.Forward : PlayDirection.Reverse);
		}

		/// <summary>Stops where it stands.</summary>
		public void Stop()
		{
			enabled = false;
		}

		private void ResetToBeginning(PlayDirection dir)
		{
			m_direction = (int)dir < 0 ? -1 : 1;
			m_factor = m_direction > 0 ? 0f : 1f;
			m_delayLeft = delay;
		}

		/// <summary>The tween of type T on the object (added when missing), set up to run forward from now.</summary>
		protected static T BeginOn<T>(GameObject go, float duration, float delay) where T : uTweener
		{
			T tween = go.GetComponent<T>();
			if (tween == null)
			{
				tween = go.AddComponent<T>();
			}
			tween.duration = duration;
			tween.delay = delay;
			tween.loopStyle = uTools.LoopStyle.Once;
			return tween;
		}
	}
}
