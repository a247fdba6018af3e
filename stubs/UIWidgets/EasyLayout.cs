// Stand-in for EasyLayout (the layout group shipped with UIWidgets): margins, spacing and the size
// of the block its children make when stacked (no layout pass of its own).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EasyLayout
{
	public class EasyLayout : LayoutGroup
	{
		public Vector2 Spacing;
		public float MarginTop;
		public float MarginBottom;

		public float GetMarginTop()
		{
			return MarginTop;
		}

		public float GetMarginBottom()
		{
			return MarginBottom;
		}

		/// <summary>The size of the children stacked top to bottom with spacing and margins.</summary>
		public Vector2 BlockSize
		{
			get
			{
				float width = 0f;
				float height = 0f;
				int count = 0;
				foreach (Transform child in transform)
				{
					if (!child.gameObject.activeSelf)
					{
						continue;
					}
					RectTransform rect = child as RectTransform;
					if (rect == null)
					{
						continue;
					}
					width = Mathf.Max(width, rect.rect.width);
					height += rect.rect.height;
					count++;
				}
				if (count > 1)
				{
					height += Spacing.y * (count - 1);
				}
				return new Vector2(width, height + MarginTop + MarginBottom);
			}
		}
	}
}

namespace EasyLayout.Internal
{
	// Imported by a game file that uses none of its helpers.
	internal static class NamespaceMarker { }
}
