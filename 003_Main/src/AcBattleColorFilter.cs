/*
 * Sends one colour filter request to AcBattleColorFilterManager after an optional delay, counted
 * from each enable, and can cancel that request when disabled.
 */
using UnityEngine;
using Cute;

/// <summary>
/// シーン上に置き、登録した LocalPlayer から生成される BattleColorFilterManager へのリクエスト
/// </summary>
public class AcBattleColorFilter : MonoBehaviour
{
    [SerializeField]
    public float m_delayTime = 0.0f;

    [SerializeField]
    public bool m_CancelOnDisable = false;

    /// <summary>
    /// Counts up the delay on the system timer; it is reset on every enable.
    /// </summary>
    private float m_timer = 0.0f;
    private bool  m_IsRunning = false;

    public int OwnerUserId
    {
        get { return m_ColorFilter.owner_id; }
        set { m_ColorFilter.owner_id = value; }
    }
    public EGroupId OwnerGroupId
    {
        get { return m_ColorFilter.group_id; }
        set { m_ColorFilter.group_id = value; }
    }

    [SerializeField]
    public BattleColorFilter m_ColorFilter = new BattleColorFilter(){ priority = BattleColorFilterPriority.Effect };

    #region MonoBehaviour interface
    private void OnEnable()
    {
        this.Clear();
    }
    private void OnDisable()
    {
        if (m_CancelOnDisable)
        {
            if (Singleton<AcBattleColorFilterManager>.IsValid)
            {
                // The manager only interrupts when this filter is the one currently running.
                Singleton<AcBattleColorFilterManager>.Instance.Finish(m_ColorFilter);
            }
        }
    }
    private void Clear()
    {
        this.m_IsRunning = true;
        this.m_timer = 0.0f;

        // With a curve, the request's time is taken from the last key, so the request lasts
        // exactly the curve's length.
        if (m_ColorFilter.useCurve && m_ColorFilter.curve.length > 0)
        {
            m_ColorFilter.time = m_ColorFilter.curve[m_ColorFilter.curve.length - 1].time;
        }
    }
    private void Update()
    {
        if (!this.m_IsRunning) return;

        float delta_time = AcGameTimer.System.deltaTime;

        // The request goes out on the first frame after m_timer reaches m_delayTime.
        if (m_timer < m_delayTime)
        {
            m_timer += delta_time;
            return;
        }

        // カラーフィルターリクエスト登録
        if (Singleton<AcBattleColorFilterManager>.IsValid)
        {
            // When no manager exists, the request is skipped, but the component still stops
            // running.
            Singleton<AcBattleColorFilterManager>.Instance.Request(m_ColorFilter);
        }

        // Only one request is sent per enable.
        this.m_IsRunning = false;
    }
    #endregion
}
