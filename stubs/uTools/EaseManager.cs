// Stand-in for uTools (the uGUI tween add-on): easing curves.
using System;
using UnityEngine;

namespace uTools
{
	public enum EaseType
	{
		none,
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeOutQuart,
		easeOutQuint,
		easeOutExpo,
		easeInCirc,
		easeOutCirc,
	}

	public static class EaseManager
	{
		/// <summary>The value between start and end at time t (0..1) along the curve of that type.</summary>
		public static float EasingFromType(float start, float end, float t, EaseType type)
		{
			t = Mathf.Clamp01(t);
			float d = end - start;
			switch (type)
			{
				case EaseType.easeInQuad:
					return start + d * t * t;
				case EaseType.easeOutQuad:
					return start - d * t * (t - 2f);
				case EaseType.easeInOutQuad:
					if (t < 0.5f) return start + d * 2f * t * t;
					return start + d * (-2f * t * t + 4f * t - 1f);
				case EaseType.easeInCubic:
					return start + d * t * t * t;
				case EaseType.easeOutCubic:
				{
					float u = t - 1f;
					return start + d * (u * u * u + 1f);
				}
				case EaseType.easeOutQuart:
				{
					float u = t - 1f;
					return start - d * (u * u * u * u - 1f);
				}
				case EaseType.easeOutQuint:
				{
					float u = t - 1f;
					return start + d * (u * u * u * u * u + 1f);
				}
				case EaseType.easeOutExpo:
					return t >= 1f ? end : start + d * (1f - (float)Math.Pow(2.0, -10.0 * t));
				case EaseType.easeInCirc:
					return start - d * ((float)Math.Sqrt(1.0 - t * t) - 1f);
				case EaseType.easeOutCirc:
				{
					float u = t - 1f;
					return start + d * (float)Math.Sqrt(1.0 - u * u);
				}
				default:
					return start + d * t;
			}
		}
	}
}
