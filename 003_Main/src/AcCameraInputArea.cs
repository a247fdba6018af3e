/*
 * Forwards drag input from one pointer at a time to AcCameraManager. It treats a short, mostly
 * downward swipe as a flip-down gesture, which it reports after the normal end-drag call.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AcCameraInputArea : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private AcCameraManager m_camera;

    [SerializeField] private float m_ignoreSwipeDistance = 1920.0f;
    [SerializeField] private float m_validSwipeDistance = 30.0f;        //下スワイプを有効とする距離
    [SerializeField] private float m_validSwipeAngle = 15.0f;           //スワイプベクトルと-yベクトルの誤差角
    [SerializeField] private float m_validSwipeTime = 0.5f;             //下スワイプを有効とする時間
    private RectTransform m_rectTrans;                                  //スワイプの距離計算に利用した論理座標が物理座標(ピクセル数)を求めるためRectTransを参照する

    /// <summary>
    /// -1 means no pointer is tracked; the first pointer to begin a drag claims it and others are
    /// ignored until it ends.
    /// </summary>
    private int m_inputTouchId = -1;                                    //ビュー移動に使用するタッチポイントのID
    private Vector2 m_dragBeginPos = Vector2.zero;                       //ドラッグ開始位置
    private float m_dragDist;                                           //累計移動距離
    private float m_dragTimer;                                          //累計ドラッグ時間
    private float m_validSwipeRad;                                      //スワイプベクトルと下ベクトルの誤差を内積で処理するためcos(validSwipeAngle)を求める

    public int TouchId
    {
        get
        {
            return m_inputTouchId;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (m_inputTouchId < 0)
        {
            m_dragDist = 0f;
            m_dragTimer = 0.0f;
            m_dragBeginPos = eventData.position;
            m_inputTouchId = eventData.pointerId;
            m_camera.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerId != m_inputTouchId) return;

        m_dragDist += eventData.delta.magnitude;
        // Time is summed only over OnDrag calls and uses unscaled time, so a slowed or paused game
        // clock does not change the limit.
        m_dragTimer += AcGameTimer.System.unscaledDeltaTime;
        m_camera.OnDragging(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_inputTouchId == eventData.pointerId)
        {
            bool isFiltered = false;
            // Swipes slower than m_validSwipeTime skip the direction check and never count as a
            // flip down.
            if (m_dragTimer < m_validSwipeTime)
            {
                Vector2 swipeVec = eventData.position - m_dragBeginPos;
                //物理サイズから論理サイズへ変換するため、RectTransformのスケールで割ります
                swipeVec.x = swipeVec.x / m_rectTrans.lossyScale.x;
                swipeVec.y = swipeVec.y / m_rectTrans.lossyScale.y;

                float swipLen = swipeVec.magnitude;
                swipeVec.Normalize();
                float dot = Vector2.Dot(swipeVec, Vector2.down);

                // For example, moving from (500,800) to (510,600) at scale 1 gives length 200.25
                // and a dot product of 0.9988. That beats cos 15° ≈ 0.966 and lies between 30 and
                // 1920, so it counts as a flip down.
                isFiltered = dot > m_validSwipeRad &&
                             swipLen > m_validSwipeDistance &&
                             swipLen < m_ignoreSwipeDistance;
            }

            // The camera always gets OnEndDrag first; OnInputFlipDown follows only for a detected
            // swipe.
            m_camera.OnEndDrag(eventData);
            if (isFiltered)
            {
                m_camera.OnInputFlipDown();
            }

            // Frees the slot so the next pointer can begin a drag.
            m_inputTouchId = -1;
        }
    }

    void Awake()
    {
        m_rectTrans = gameObject.GetComponent<RectTransform>();
        // The cosine is computed once so the per-swipe test is one dot product compared with it;
        // changing m_validSwipeAngle after Awake has no effect.
        m_validSwipeRad = Mathf.Cos(m_validSwipeAngle * Mathf.Deg2Rad);
    }
}
