/*
 * Defines a serializable colour filter request and a singleton that blends an AmplifyColorEffect
 * toward it. Request rejects requests by team or owner, then queues the request, restarts the
 * running one in its place, or marks the running one for interruption. Update starts a queued
 * request only when nothing is running and advances it each frame through UpdateWork. A request
 * blends toward its target for its time, then back to the default amount, and ends when the amount
 * is back at the default, which also restores the default textures. Defaults come from SetDefault
 * or, if it was never called, from the effect's values at Start.
 */
using System;
using UnityEngine;
using Cute;

[Serializable]
public class BattleColorFilter
{
    public BattleColorFilterPriority priority;
    public BattleColorFilterExtent extent;

    public float begin_inter;
    public float target_amount;
    public float time;
    public bool ignore_time_scale = false;

    public bool useCurve = false;
    public AnimationCurve curve;
    public float end_inter;
    public Texture lut_tex;
    public Texture blend_tex;

    /// <summary>
    /// Owner and group are not serialized; they are set at runtime, e.g. through
    /// AcBattleColorFilter's properties.
    /// </summary>
    [NonSerialized]
    public int owner_id;
    [NonSerialized]
    public EGroupId group_id;
}

public class AcBattleColorFilterManager : Singleton<AcBattleColorFilterManager>
{
    [SerializeField]
    private AmplifyColorEffect m_colorEffect;

    // リクエストキュー - １フレだけ溜まるキューなのでキュー実装せず
    private BattleColorFilter m_reqQueue;

    private bool m_isSetDefault = false;
    private Texture m_defaultLutTex;
    private Texture m_defaultBlendTex;
    private float m_defaultColorFilterAmount;

    /// <summary>
    /// State of the request being played; a null req means idle.
    /// </summary>
    private class Work
    {
        public BattleColorFilter req;
        public bool  is_interrupt;
        public float timer;
    }
    private Work m_work = new Work();


    /// <summary>
    /// デフォルト値を上書き
    /// </summary>
    public void SetDefault(float aAmount, Texture aLutTex)
    {
        m_defaultColorFilterAmount = aAmount;
        m_defaultLutTex = aLutTex;
        // The blend texture is read from the effect as it is now, not passed in.
        m_defaultBlendTex = m_colorEffect.LutBlendTexture;

        // While a request runs, the new defaults take effect once it blends back.
        if (m_work.req == null)
        {
            m_colorEffect.BlendAmount = m_defaultColorFilterAmount;
            m_colorEffect.LutTexture = m_defaultLutTex;
        }

        m_isSetDefault = true;
    }

    // リクエストを登録
    public void Request (BattleColorFilter aReq)
    {
        switch (aReq.extent)
        {
        case BattleColorFilterExtent.ALL:
            break;
        case BattleColorFilterExtent.TEAM:
            // TEAM モードで、
            // ローカルプレイヤーとリクエストの GroupId が共にあり、異なる場合は通知しない
            int local_player_group_id = AcBattleController.GetLocalPlayerGroupId();
            // A group id of 0 on either side means no group, so the request passes.
            if (local_player_group_id != 0 && aReq.group_id != 0
             && local_player_group_id != (int)aReq.group_id)
            {
                return;
            }
            break;
        case BattleColorFilterExtent.LOCAL:
            // LOCAL モードで、
            // ローカルプレイヤーが存在し、Idが異なる場合はエラー、
            // 関係なければ通知する
            if (AcBattleController.GetManualPlayer() != null && !AcBattleController.IsManualPlayer(aReq.owner_id))
            {
                // A LOCAL filter from another owner is dropped while a manual player exists.
                return;
            }
            break;
        }

        // Idle: the request waits for Update, and a later request in the same frame overwrites it.
        if (m_work.req == null)
        {
            m_reqQueue = aReq;
            return;
        }

        // 高速で再生要求したときにオーバーフローするので
        if (m_work.req.lut_tex == aReq.lut_tex && m_work.req.blend_tex == aReq.blend_tex)
        {
            // Same textures as the running request: it restarts in place instead of being queued.
            m_work.req = aReq;
            m_work.is_interrupt = false;
            m_work.timer = 0.0f;
            return;
        }

        // The running request is already blending back, so the new one is queued until it
        // finishes.
        if (m_work.timer > m_work.req.time - Mathf.Epsilon)
        {
            m_reqQueue = aReq;
            return;
        }

        // ブレンド中の場合、優先度で判定する
        if (m_work.req.priority >= aReq.priority)
        {
            // An equal or lower priority value wins: it is queued and the running request blends
            // back early. A request with a greater value is dropped.
            m_reqQueue = aReq;
            m_work.is_interrupt = true;
        }
    }

    void Start()
    {
        if (!m_isSetDefault)
        {
            m_defaultColorFilterAmount = m_colorEffect.BlendAmount;
            m_defaultLutTex = m_colorEffect.LutTexture;
            m_defaultBlendTex = m_colorEffect.LutBlendTexture;
        }
    }

    void Update()
    {
        // リクエストを取得
        if (m_reqQueue != null && m_work.req == null)
        {
            // A queued request starts only when idle, so an interrupted one has to blend out
            // first.
            m_work.req = m_reqQueue;
            m_work.is_interrupt = false;
            m_work.timer = 0.0f;

            m_reqQueue = null;
        }

        if (m_work.req != null)
        {
            float dt = m_work.req.ignore_time_scale
                       ? AcGameTimer.System.unscaledDeltaTime
                       : AcGameTimer.System.deltaTime;

            if (this.UpdateWork(m_work, dt))
            {
                // ColorFilter の時間が尽きたのでリクエストを解除
                m_work.req = null;
            }
        }
    }

    // 補間をすすめて、時間が尽きたか中断要求がかかったらtrueを返す
    private bool UpdateWork(Work aWork, float dt)
    {
        // Textures are swapped on the first update only; a request whose time is zero never swaps
        // them.
        if (aWork.timer < Mathf.Epsilon && aWork.req.time > Mathf.Epsilon)
        {
            if (aWork.req.lut_tex != null)
            {
                m_colorEffect.LutTexture = aWork.req.lut_tex;
            }
            m_colorEffect.LutBlendTexture = aWork.req.blend_tex;
        }

        // After time runs out, or on interrupt, the target is the default amount at the end_inter
        // rate.
        float target = m_defaultColorFilterAmount;
        float inter = aWork.req.end_inter;
        if (aWork.timer < aWork.req.time && !aWork.is_interrupt)
        {
            if (aWork.req.useCurve)
            {
                // The curve gives the target amount directly for the elapsed time, with inter set
                // to 0.
                target = aWork.req.curve.Evaluate(aWork.timer);
                inter = 0f;
            }
            else
            {
                target = aWork.req.target_amount;
                inter = aWork.req.begin_inter;
            }
        }

        // Blend
        float amount = m_colorEffect.BlendAmount;
        amount = AcGameUtility.CalcInterpolation (amount, target, inter, dt);
        m_colorEffect.BlendAmount = amount;

        bool isFinished = false;
        if (aWork.timer > aWork.req.time - Mathf.Epsilon || aWork.is_interrupt)
        {
            // The request finishes only once the amount is within Mathf.Epsilon of the default,
            // and then the default textures are restored.
            if (Mathf.Abs(amount - m_defaultColorFilterAmount) < Mathf.Epsilon)
            {
                m_colorEffect.LutTexture = m_defaultLutTex;
                m_colorEffect.LutBlendTexture = m_defaultBlendTex;
                isFinished = true;
            }
        }

        aWork.timer += dt;

        return isFinished;
    }

    public void Finish(BattleColorFilter aReq)
    {
        // Only the running request is interrupted; a queued one is left alone.
        if (m_work.req == aReq)
        {
            m_work.is_interrupt = true;
        }
    }
}
