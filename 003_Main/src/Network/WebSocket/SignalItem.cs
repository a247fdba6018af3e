using System;
using UnityEngine;

namespace Network.WebSocket
{
	/// <summary>The label and colour SignalStatus shows for one SignalLevel (items are indexed by the level).</summary>
	[Serializable]
	public class SignalItem
	{
		public string text;
		public Color color;
	}
}
