using UnityEngine;

/// <summary>RectTransform helpers.</summary>
public static class RectTransformExtension
{
	/// <summary>
	/// The screen rect (origin bottom left, in pixels) that the RectTransform covers on aCanvas.
	/// aCorners is a four-element buffer the caller keeps, so no array is made per call. Without a
	/// canvas camera (an overlay canvas) world positions are screen positions; otherwise the canvas
	/// camera projects the corners.
	/// </summary>
	public static Rect GetScreenRect(this RectTransform aRectTransform, Canvas aCanvas, Vector3[] aCorners)
	{
		Rect rect = aRectTransform.rect;
		aCorners[0] = aRectTransform.TransformPoint(new Vector3(rect.xMin, rect.yMin, 0f));
		aCorners[1] = aRectTransform.TransformPoint(new Vector3(rect.xMin, rect.yMax, 0f));
		aCorners[2] = aRectTransform.TransformPoint(new Vector3(rect.xMax, rect.yMax, 0f));
		aCorners[3] = aRectTransform.TransformPoint(new Vector3(rect.xMax, rect.yMin, 0f));

		Camera camera = aCanvas != null ? aCanvas.worldCamera : null;
		float xMin = float.MaxValue;
		float yMin = float.MaxValue;
		float xMax = float.MinValue;
		float yMax = float.MinValue;
		for (int i = 0; i < 4; i++)
		{
			Vector3 point = camera != null ? camera.WorldToScreenPoint(aCorners[i]) : aCorners[i];
			xMin = Mathf.Min(xMin, point.x);
			yMin = Mathf.Min(yMin, point.y);
			xMax = Mathf.Max(xMax, point.x);
			yMax = Mathf.Max(yMax, point.y);
		}
		return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}
}
