// Stand-in for uTools (the uGUI tween add-on): the tweens and what each one moves (alpha, scale,
// position, rotation, anchored position, colour, a counting number text).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
	/// <summary>Fades a CanvasGroup (or, without one, the Graphic) on its object.</summary>
	public class uTweenAlpha : uTweener
	{
		public float from = 1f;
		public float to = 1f;
		public CanvasGroup _canvasGroup;
		[NonSerialized] private Graphic m_graphic;
		[NonSerialized] private bool m_cached;

		/// <summary>The alpha shown now.</summary>
		public float alpha
		{
			get
			{
				Cache();
				if (_canvasGroup != null) return _canvasGroup.alpha;
				if (m_graphic != null) return m_graphic.color.a;
				return 1f;
			}
			set
			{
				Cache();
				if (_canvasGroup != null)
				{
					_canvasGroup.alpha = value;
				}
				else if (m_graphic != null)
				{
					Color c = m_graphic.color;
					c.a = value;
					m_graphic.color = c;
				}
			}
		}

		public float value
		{
			get { return alpha; }
			set { alpha = value; }
		}

		private void Cache()
		{
			if (m_cached) return;
			m_cached = true;
			if (_canvasGroup == null) _canvasGroup = GetComponent<CanvasGroup>();
			if (_canvasGroup == null) m_graphic = GetComponent<Graphic>();
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			alpha = from + (to - from) * factor;
		}

		public static uTweenAlpha Begin(GameObject go, float duration, float delay, float from, float to)
		{
			uTweenAlpha tween = BeginOn<uTweenAlpha>(go, duration, delay);
			tween.from = from;
			tween.to = to;
			tween.RePlayCustom(PlayDirection.Forward);
			return tween;
		}
	}

	/// <summary>Scales its transform.</summary>
	public class uTweenScale : uTweener
	{
		public Vector3 from = Vector3.one;
		public Vector3 to = Vector3.one;

		public Vector3 value
		{
			get { return transform.localScale; }
			set { transform.localScale = value; }
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			value = from + (to - from) * factor;
		}
	}

	/// <summary>Scales its transform and reports each eased factor through OnUpdateExt.</summary>
	public class uTweenScaleExt : uTweenScale
	{
		public UnityEvent<float> OnUpdateExt = new UnityEvent<float>();

		protected override void OnUpdate(float factor, bool isFinished)
		{
			base.OnUpdate(factor, isFinished);
			OnUpdateExt.Invoke(factor);
		}
	}

	/// <summary>Moves its transform's local position.</summary>
	public class uTweenPosition : uTweener
	{
		public Vector3 from;
		public Vector3 to;

		public Vector3 value
		{
			get { return transform.localPosition; }
			set { transform.localPosition = value; }
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			value = from + (to - from) * factor;
		}
	}

	/// <summary>Turns its transform through local euler angles.</summary>
	public class uTweenRotation : uTweener
	{
		public Vector3 from;
		public Vector3 to;

		public Vector3 value
		{
			get { return transform.localEulerAngles; }
			set { transform.localEulerAngles = value; }
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			value = from + (to - from) * factor;
		}

		public static uTweenRotation Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay)
		{
			uTweenRotation tween = BeginOn<uTweenRotation>(go, duration, delay);
			tween.from = from;
			tween.to = to;
			tween.RePlayCustom(PlayDirection.Forward);
			return tween;
		}
	}

	/// <summary>Moves its RectTransform's anchored position.</summary>
	public class uTweenAnchoredPosition : uTweener
	{
		public Vector2 from;
		public Vector2 to;

		private RectTransform Rect
		{
			get { return transform as RectTransform; }
		}

		public Vector2 value
		{
			get { return Rect != null ? Rect.anchoredPosition : (Vector2)transform.localPosition; }
			set
			{
				if (Rect != null) Rect.anchoredPosition = value;
				else transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z);
			}
		}

		/// <summary>Makes the position shown now the start of the run.</summary>
		public void SetCurrentValueToStart()
		{
			from = value;
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			value = from + (to - from) * factor;
		}

		public static uTweenAnchoredPosition Begin(GameObject go, Vector2 from, Vector2 to, float duration, float delay)
		{
			uTweenAnchoredPosition tween = BeginOn<uTweenAnchoredPosition>(go, duration, delay);
			tween.from = from;
			tween.to = to;
			tween.RePlayCustom(PlayDirection.Forward);
			return tween;
		}
	}

	/// <summary>Moves its anchored position by from/to offsets measured from where it stood when InitRelativePos ran.</summary>
	public class uTweenRelativeAnchoredPosition : uTweener
	{
		public Vector2 from;
		public Vector2 to;
		private Vector2 m_origin;

		public Vector2 value
		{
			get
			{
				RectTransform rect = transform as RectTransform;
				return rect != null ? rect.anchoredPosition : (Vector2)transform.localPosition;
			}
			set
			{
				RectTransform rect = transform as RectTransform;
				if (rect != null) rect.anchoredPosition = value;
				else transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z);
			}
		}

		public void InitRelativePos()
		{
			m_origin = value;
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			value = m_origin + from + (to - from) * factor;
		}
	}

	/// <summary>Colours the Graphic on its object.</summary>
	public class uTweenColor : uTweener
	{
		public Color from = Color.white;
		public Color to = Color.white;

		public Color value
		{
			get
			{
				Graphic g = GetComponent<Graphic>();
				return g != null ? g.color : Color.white;
			}
			set
			{
				Graphic g = GetComponent<Graphic>();
				if (g != null) g.color = value;
			}
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			value = Color.LerpUnclamped(from, to, factor);
		}
	}

	/// <summary>Counts a number shown in a Text from `from` to `to`.</summary>
	[RequireComponent(typeof(Text))]
	public class uTweenText : uTweener
	{
		public float from;
		public float to;
		[NonSerialized] private Text m_text;

		/// <summary>The Text on this object that shows the number.</summary>
		public Text cacheText
		{
			get
			{
				if (m_text == null) m_text = GetComponent<Text>();
				return m_text;
			}
		}

		public float value { get; private set; }

		protected override void OnUpdate(float factor, bool isFinished)
		{
			value = from + (to - from) * factor;
			if (cacheText != null)
			{
				cacheText.text = Mathf.RoundToInt(value).ToString();
			}
		}
	}
}
