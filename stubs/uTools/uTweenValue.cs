// Stand-in for uTools (the uGUI tween add-on): a tween of a plain number, published through
// ReactiveValue (UniRx) for the game to apply where it likes.
using System;
using UnityEngine;
using UniRx;

namespace uTools
{
	public class uTweenValue : uTweener
	{
		public float from;
		public float to = 1f;
		private ReactiveProperty<float> m_reactiveValue;

		/// <summary>The value now; subscribers get it at once and on every change.</summary>
		public ReactiveProperty<float> ReactiveValue
		{
			get
			{
				if (m_reactiveValue == null) m_reactiveValue = new ReactiveProperty<float>(from);
				return m_reactiveValue;
			}
		}

		public float value
		{
			get { return ReactiveValue.Value; }
			set { ReactiveValue.Value = value; }
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			value = from + (to - from) * factor;
		}
	}
}
