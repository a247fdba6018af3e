/*
 * Lets the user move and resize a square frame on the canvas and feeds its screen rect to the
 * shared camera's preview. Tapping the frame enters edit mode, enabling dragging and showing the
 * UI root and the size handle; the apply button leaves it. Each LateUpdate clamps frame and handle
 * inside the margins, derives a square size from the handle offset, snaps the handle to the
 * frame's bottom-right corner and pushes the result to the camera. The object persists across
 * scene loads, and static fields carry the last placement to a new instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class NicoNicoCameraPreview : MonoBehaviour
{
	[SerializeField] private GameObject boundingBoxObject;
	[SerializeField] private Button applyButton;
	[SerializeField] private GameObject uiRootObject;
	[SerializeField] private RectTransform sizeHandleRectTransform;
	/// <summary>
	/// Insets from each canvas edge, in reference-resolution units, that the frame and handle must
	/// stay inside.
	/// </summary>
	[SerializeField] private Margin margin;
	/// <summary>
	/// Smallest side the square frame may shrink to, in the same units as sizeDelta.
	/// </summary>
	[SerializeField] private float minEdge = 160;

	private Button boundingBoxButton;
	private RectTransform boundingBoxTransform;
	private DraggableRect boundingBoxDraggableRect;
	private Canvas canvas;
	private CanvasScaler canvasScaler;
	private Vector3[] vectorBuffer = new Vector3[4];

	[Serializable]
	private struct Margin
	{
		public float Top;
		public float Right;
		public float Left;
		public float Bottom;
	}

	/// <summary>
	/// Static so the frame placement outlives this object and is restored by the next instance's
	/// Start.
	/// </summary>
	private static bool hasLastPositionAndSize = false;
	private static Vector3 lastPosition = Vector3.zero;
	private static Vector2 lastSize = Vector2.zero;

	private void Start()
	{
		boundingBoxDraggableRect = boundingBoxObject.GetComponent<DraggableRect>();
		boundingBoxTransform = boundingBoxObject.GetComponent<RectTransform>();
		boundingBoxButton = boundingBoxObject.GetComponent<Button>();

		canvas = GetComponent<Canvas>();
		canvasScaler = GetComponent<CanvasScaler>();

		boundingBoxButton.OnClickAsObservable().Subscribe(_ =>
		{
			boundingBoxButton.enabled = false;
			boundingBoxDraggableRect.enabled = true;
			uiRootObject.SetActive(true);
			sizeHandleRectTransform.gameObject.SetActive(true);
			MoveHandleToBottomRightBoundingBox();
		}).AddTo(this);

		applyButton.OnClickAsObservable().Subscribe(_ =>
		{
			boundingBoxButton.enabled = true;
			boundingBoxDraggableRect.enabled = false;
			uiRootObject.SetActive(false);
			sizeHandleRectTransform.gameObject.SetActive(false);
		}).AddTo(this);

		DontDestroyOnLoad(this.gameObject);

		if (hasLastPositionAndSize)
		{
			boundingBoxTransform.localPosition = lastPosition;
			boundingBoxTransform.sizeDelta = lastSize;
			MoveHandleToBottomRightBoundingBox();
		}
		UpdateNicoNicoCameraPreview();
	}

	private void OnDestroy()
	{
		hasLastPositionAndSize = true;
		lastPosition = boundingBoxTransform.localPosition;
		lastSize = boundingBoxTransform.sizeDelta;
	}

	private void LateUpdate()
	{
		ClampBoundingBoxPosition();
		ClampHandlePosition();
		// The size is the distance from the frame's top-left corner to the handle, raised to
		// minEdge and squared to the shorter side: frame at (100,-100) and handle at (400,-300)
		// give (300,200), then (200,200), and the handle is snapped back to (300,-300).
		boundingBoxTransform.sizeDelta = new Vector2(
			Mathf.Abs(boundingBoxTransform.localPosition.x - sizeHandleRectTransform.localPosition.x),
			Mathf.Abs(boundingBoxTransform.localPosition.y - sizeHandleRectTransform.localPosition.y));
		if (boundingBoxTransform.sizeDelta.x < minEdge)
		{
			boundingBoxTransform.sizeDelta = new Vector2(minEdge, boundingBoxTransform.sizeDelta.y);
		}
		if (boundingBoxTransform.sizeDelta.y < minEdge)
		{
			boundingBoxTransform.sizeDelta = new Vector2(boundingBoxTransform.sizeDelta.x, minEdge);
		}
		var length = Mathf.Min(boundingBoxTransform.sizeDelta.x, boundingBoxTransform.sizeDelta.y);
		boundingBoxTransform.sizeDelta = new Vector2(length, length);
		// Squaring can change the size, so the frame is clamped again before the handle is placed
		// at its corner.
		ClampBoundingBoxPosition();
		MoveHandleToBottomRightBoundingBox();
		UpdateNicoNicoCameraPreview();
	}

	private void ClampBoundingBoxPosition()
	{
		var bbPosition = boundingBoxTransform.localPosition;
		var handlePosition = sizeHandleRectTransform.localPosition;

		// The frame's local position is its top-left corner, so x ranges from margin.Left to refX
		// - Right - width; with refX 1080, Right 20 and width 300 the limit is 760. A clamped
		// frame drags the handle along on that axis to keep it one size away.
		if (bbPosition.x < margin.Left)
		{
			bbPosition.x = margin.Left;
			handlePosition.x = bbPosition.x + boundingBoxTransform.sizeDelta.x;
		}
		if (bbPosition.x > (canvasScaler.referenceResolution.x - margin.Right - boundingBoxTransform.sizeDelta.x))
		{
			bbPosition.x = canvasScaler.referenceResolution.x - margin.Right - boundingBoxTransform.sizeDelta.x;
			handlePosition.x = bbPosition.x + boundingBoxTransform.sizeDelta.x;
		}
		// Y is 0 at the top edge and negative downward, so the frame's top must stay at or below
		// -Top and its bottom at or above -refY + Bottom.
		if (bbPosition.y > -margin.Top)
		{
			bbPosition.y = -margin.Top;
			handlePosition.y = bbPosition.y - boundingBoxTransform.sizeDelta.y;
		}
		if (bbPosition.y < -canvasScaler.referenceResolution.y + margin.Bottom + boundingBoxTransform.sizeDelta.y)
		{
			bbPosition.y = -canvasScaler.referenceResolution.y + margin.Bottom + boundingBoxTransform.sizeDelta.y;
			handlePosition.y = bbPosition.y - boundingBoxTransform.sizeDelta.y;
		}

		boundingBoxTransform.localPosition = bbPosition;
		sizeHandleRectTransform.localPosition = handlePosition;
	}

	private void ClampHandlePosition()
	{
		var handlePosition = sizeHandleRectTransform.localPosition;

		if (handlePosition.x < margin.Left)
		{
			handlePosition.x = margin.Left;
		}
		if (handlePosition.x > (canvasScaler.referenceResolution.x - margin.Right))
		{
			handlePosition.x = canvasScaler.referenceResolution.x - margin.Right;
		}
		if (handlePosition.y > -margin.Top)
		{
			handlePosition.y = -margin.Top;
		}
		if (handlePosition.y < -canvasScaler.referenceResolution.y + margin.Bottom)
		{
			handlePosition.y = -canvasScaler.referenceResolution.y + margin.Bottom;
		}

		sizeHandleRectTransform.localPosition = handlePosition;
	}

	private void UpdateNicoNicoCameraPreview()
	{
		if (NicoNico.SharedInstance.Camera != null)
		{
			var rect = boundingBoxTransform.GetScreenRect(canvas, vectorBuffer);
			NicoNico.SharedInstance.Camera.PreviewWidth = rect.width;
			NicoNico.SharedInstance.Camera.PreviewHeight = rect.height;
			NicoNico.SharedInstance.Camera.PreviewPositionX = rect.x;
			// The preview y is counted from the top of the screen: screen height 1920, rect y 1000
			// and height 400 give 520.
			NicoNico.SharedInstance.Camera.PreviewPositionY = Screen.height - rect.y - rect.height;
		}
	}

	private void MoveHandleToBottomRightBoundingBox()
	{
		sizeHandleRectTransform.localPosition = new Vector3(
			boundingBoxTransform.localPosition.x + boundingBoxTransform.sizeDelta.x,
			boundingBoxTransform.localPosition.y - boundingBoxTransform.sizeDelta.y,
			sizeHandleRectTransform.localPosition.z);
	}
}
