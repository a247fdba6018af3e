// Stand-ins for small device plug-ins and UI add-ons: the clipboard (UniClipboard), the share sheet
// (SocialConnector), the radar-chart graphic (UnityEngine.UI.Extensions.RadarPolygon) and the old
// tween loop names (AnimationOrTween). Plain: there is no device clipboard or share service.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class UniClipboard
{
	private static string s_text = "";

	/// <summary>Keeps the text as this process's clipboard.</summary>
	public static void SetText(string text)
	{
		s_text = text ?? "";
	}
}

namespace SocialConnector
{
	public static class SocialConnector
	{
		/// <summary>There is no share service: the text is written to the log.</summary>
		public static void Share(string text)
		{
			Debug.Log("SocialConnector.Share: " + text);
		}
	}
}

namespace UnityEngine.UI.Extensions
{
	/// <summary>The value of each axis of a radar chart, 0..1 (an axis is added when first written).</summary>
	public sealed class RadarValues
	{
		private readonly List<float> m_values = new List<float>();

		public float this[int index]
		{
			get { return index < m_values.Count ? m_values[index] : 0f; }
			set
			{
				while (m_values.Count <= index)
				{
					m_values.Add(0f);
				}
				m_values[index] = value;
			}
		}
	}

	public class RadarPolygon : MaskableGraphic
	{
		public RadarValues value = new RadarValues();
	}
}

namespace AnimationOrTween
{
	/// <summary>The loop names of an older tween library, read against uTools loop styles.</summary>
	public static class Loop
	{
		/// <summary>No looping: a run that plays once.</summary>
		public const uTools.LoopStyle None = uTools.LoopStyle.Once;
	}
}
