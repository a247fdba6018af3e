/*
 * Tracks one touch over a circular or sector-shaped UI area and turns Unity pointer and drag
 * events into press, long-press and drag state that other code polls each frame. OnPointerDown and
 * OnBeginDrag claim a pointer id in m_inputTouchId, and after that only that pointer's drag and
 * release events change state; OnEndDrag and CancelInput release the id. A coroutine fills
 * m_LongPressReactionImage over m_longPresDetectTime and then flags a long press, and dragging
 * past m_dragDetectDist stops it. LateUpdate copies the live flags into previous-frame copies,
 * which IsPressed, IsTapped and IsDragged compare against, and cancels input once no touches
 * remain.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AcBattleStickDragArea : MonoBehaviour,
IBeginDragHandler, IDragHandler, IEndDragHandler,
IPointerDownHandler, IPointerUpHandler,
ICanvasRaycastFilter
{
	public bool IsLongPressing { get { return m_isLongPressing; } }
	public bool IsPressing { get { return m_isPressing; } }
	public bool IsDragging { get { return m_isDragging; } }

	/// <summary>
	/// True from a release until the next LateUpdate, because m_isPressed still holds the pressing
	/// state that LateUpdate copied before the release.
	/// </summary>
	public bool IsPressed { get { return m_isPressing == false && m_isPressed == true; } }
	/// <summary>
	/// A release counts as a tap only if the long-press flag was not yet set at the last
	/// LateUpdate.
	/// </summary>
	public bool IsTapped { get { return IsPressed == true && m_isLongPressed == false; } }
	public bool IsDragged { get { return m_isDragging == false && m_isDragged == true; } }
	public Vector2 DragBeginPos { get { return m_dragBeginPos; } }
	public Vector2 DragEndPos { get { return m_dragEndPos; } }
	public Vector2 DragDist { get { return m_dragDist; } }
	public int TouchId { get { return m_inputTouchId; } }
	public float DragDetectDist { get { return m_dragDetectDist; } }

	public bool IsIgnoreLongPress { get { return m_isIgnoreLongPress; } set { m_isIgnoreLongPress = value; } }
	/// <summary>
	/// Ignoring input hides the touch-area image's GameObject, and OnPointerDown checks this to
	/// skip long-press detection.
	/// </summary>
	public bool IsIgnoreInput { get { return !m_imageTouchArea.gameObject.activeSelf; } set { m_imageTouchArea.gameObject.SetActive(!value); } }
	public bool IsIgnoreInputArea { get { return m_imageTouchArea.raycastTarget; } set { m_imageTouchArea.raycastTarget = value; } }

	[SerializeField]
	private Image m_LongPressReactionImage;

	[SerializeField]
	private Image m_imageTouchArea;

	[SerializeField]
	private float m_dragDetectDist = 10.0f;

	[SerializeField]
	private float m_longPresDetectTime = 0.3f;

	[SerializeField]
	private float m_interTouchAreaFade = 8.0f;

	[SerializeField]
	private float m_buttonRadius = 50.0f;

	[SerializeField]
	private Vector2 m_buttonCircleUp = Vector2.up;

	[SerializeField]
	private Vector2 m_buttonCircleScale = Vector2.one;

	[SerializeField]
	private float m_buttonCircleAngle = 180.0f;

	private RectTransform m_rectTrans;
	private float m_rad;

	private bool m_isPressing = false;
	private bool m_isLongPressing = false;

	private bool m_isDragging = false;

	// 前フレームの値を持っておく
	private bool m_isPressed;
	private bool m_isLongPressed;
	private bool m_isDragged;

	private bool m_isIgnoreLongPress;

	private Vector2 m_dragBeginPos = Vector2.zero;
	private Vector2 m_dragEndPos = Vector2.zero;
	private Vector2 m_dragDist = Vector2.zero;

	private int m_inputTouchId = -1;

	// ドラッグを開始
	public void OnBeginDrag(PointerEventData eventData)
	{
		// 有効なタッチがない・すでにこのタッチでドラッグしている
		if (m_inputTouchId < 0 || m_inputTouchId == eventData.pointerId)
		{
			m_inputTouchId = eventData.pointerId;
			m_dragBeginPos = eventData.position;
			m_dragDist = Vector2.zero;

			m_isDragging = true;
		}
	}

	// ドラッグ中
	public void OnDrag(PointerEventData eventData)
	{
		if (eventData.pointerId != m_inputTouchId)
		{
			return;
		}

		// Deltas are summed per event, so the total is the net movement since the drag began or
		// since the long press fired.
		m_dragDist += eventData.delta;

		// Either axis alone can pass the threshold: with the default 10, deltas (6,0) then (6,0)
		// give x = 12 and stop long-press detection, while (7,7) does not.
		if (Mathf.Abs(m_dragDist.x) > m_dragDetectDist
		|| Mathf.Abs(m_dragDist.y) > m_dragDetectDist)
		{
			// StopCoroutine with a name only stops coroutines started with that same string, which
			// is why StartCoroutine also passes the name.
			StopCoroutine("StateDetectLongPress");

			// Once a long press has fired, the full fill is kept, so moving during a long press
			// does not end it.
			if (!m_isLongPressing)
			{
				m_LongPressReactionImage.fillAmount = 0.0f;
			}
		}
	}

	// ドラッグを終了
	public void OnEndDrag(PointerEventData eventData)
	{
		if (m_inputTouchId == eventData.pointerId)
		{
			m_dragEndPos = eventData.position;
			m_isDragging = false;
			m_inputTouchId = -1;
		}
	}

	// タップ開始
	public void OnPointerDown(PointerEventData eventData)
	{
		// Pressing is set before the ignore check, so an ignored press still reports IsPressing
		// until release or cancel.
		m_isPressing = true;

		if (m_isIgnoreLongPress || IsIgnoreInput)
		{
			m_LongPressReactionImage.fillAmount = 0.0f;
			return;
		}

		// 有効なタッチがない
		if (m_inputTouchId < 0 || m_inputTouchId == eventData.pointerId)
		{
			m_inputTouchId = eventData.pointerId;
			m_dragBeginPos = eventData.position;
		}

		StartCoroutine("StateDetectLongPress");
	}

	// ロングプレス状態検出
	private IEnumerator StateDetectLongPress()
	{
		// With the default 0.3 s at 60 frames per second, the fill rises by about 0.056 each frame
		// and completes after about 18 frames.
		for (float timer = 0.0f; timer < m_longPresDetectTime; timer += AcGameTimer.System.unscaledDeltaTime)
		{
			m_LongPressReactionImage.fillAmount = timer / m_longPresDetectTime;
			yield return null;
		}

		m_LongPressReactionImage.fillAmount = 1.0f;

		// Drag distance is reset when the long press fires, so OnDrag's threshold then measures
		// only movement made after it.
		m_dragDist = Vector2.zero;
		m_isLongPressing = true;
	}

	// タップを終了
	public void OnPointerUp(PointerEventData eventData)
	{
		// The claimed touch id is kept here; OnEndDrag or CancelInput releases it.
		if (m_inputTouchId < 0 || m_inputTouchId == eventData.pointerId)
		{
			m_isPressing = false;
			m_isLongPressing = false;

			StopCoroutine("StateDetectLongPress");
			m_LongPressReactionImage.fillAmount = 0.0f;
		}
	}

	public void CancelLongPress()
	{
		m_isLongPressing = false;

		StopCoroutine("StateDetectLongPress");
		m_LongPressReactionImage.fillAmount = 0.0f;
	}

	// 操作をキャンセル
	public void CancelInput()
	{
		// Shifts the last end position by the distance gathered in the current gesture; m_dragDist
		// itself is not cleared.
		m_dragEndPos += m_dragDist;

		m_isDragging = false;
		m_inputTouchId = -1;

		m_isPressing = false;
		m_isLongPressing = false;

		StopCoroutine("StateDetectLongPress");
		m_LongPressReactionImage.fillAmount = 0.0f;
	}

	void Awake()
	{
		m_rectTrans = GetComponent<RectTransform>();
		// With the default 180 degrees the cosine is -1, so every direction passes and the area is
		// a full circle; 90 gives 0, a half circle facing m_buttonCircleUp.
		m_rad = Mathf.Cos(m_buttonCircleAngle * Mathf.Deg2Rad);
	}

	void LateUpdate()
	{
		m_isPressed = m_isPressing;
		m_isLongPressed = m_isLongPressing;
		m_isDragged = m_isDragging;

		float deltaTime = AcGameTimer.System.unscaledDeltaTime;

		float alphaTarget = 1.0f;
		if (m_isPressing)
		{
			alphaTarget = 0.0f;
		}
		Color color = m_imageTouchArea.color;
		color.a = AcGameUtility.CalcInterpolation(color.a, alphaTarget, m_interTouchAreaFade, deltaTime);
		m_imageTouchArea.color = color;

		// Clears a press or drag that is still active when no touches remain, which also releases
		// the claimed pointer id.
		if (Input.touchCount <= 0)
		{
			if (m_isDragging || m_isPressing)
			{
				CancelInput();
			}
		}
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		Vector2 pos = m_rectTrans.position;
		// The offset is divided by lossy scale to undo the transform's scaling, then stretched per
		// axis by m_buttonCircleScale, so the hit shape becomes an ellipse when the two values
		// differ.
		Vector2 tpos = sp - pos;
		tpos.x /= m_rectTrans.lossyScale.x;
		tpos.y /= m_rectTrans.lossyScale.y;
		tpos.x *= m_buttonCircleScale.x;
		tpos.y *= m_buttonCircleScale.y;
		float rmag = tpos.magnitude;
		// A point exactly at the centre normalizes to zero and gives a dot of 0, so it passes only
		// when m_buttonCircleAngle is 90 degrees or more.
		tpos.Normalize();
		float dotValue = Vector2.Dot(m_buttonCircleUp, tpos);
		if (dotValue < m_rad - Mathf.Epsilon) return false;

		// The test is strict: an offset of (30, 40) has length 50 and is rejected by the default
		// radius of 50.
		return rmag < m_buttonRadius;
	}
}
