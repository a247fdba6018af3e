/*
 * Adds battle effects on top of the base follow camera. While a finish camera is active, incoming
 * camera records are held in m_normalCameraParam and reapplied when a timed coroutine ends. Kill
 * and death events move the bloom threshold through delay, ramp-up, hold and ramp-down phases, and
 * death also requests a color filter that EndDead finishes. Drag input feeds the inherited roll
 * speed. m_isPlayDead gates the effects: after PlayDead runs, PlayKill and further PlayDead calls
 * do nothing until EndDead clears it. Coroutines are started and stopped by name, so restarting
 * one cancels its earlier run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// プレイヤーカメラクラス.
/// プレイヤーカメラの個々演出はここに記載してください。
/// </summary>
[ExecuteInEditMode]
public class AcPlayerCamera : AcPlayerCameraBase
{
    /// <summary>死亡中か.</summary>
    public bool IsPlayDead
    {
        get
        {
            return m_isPlayDead;
        }
    }

    /// <summary>
    /// Seconds to wait before the kill bloom starts; values at or below Mathf.Epsilon skip the
    /// wait. WaitForSeconds counts scaled time, while the bloom ramps below advance with unscaled
    /// delta time.
    /// </summary>
    [SerializeField]
    private float m_killDelayTime;

    #region kill
    [SerializeField]
    private float m_killBloomUpTime = 0.1f;
    /// <summary>
    /// Exponent applied to the ramp's 0 to 1 progress: 1 is linear, 2 starts slowly (halfway
    /// through the ramp the threshold has moved 0.25 of the way), 0.5 starts fast (about 0.71 at
    /// halfway).
    /// </summary>
    [SerializeField, Range(0.5f, 2.0f)]
    private float m_killBloomUpPow = 1.0f;
    [SerializeField]
    private float m_killBloomKeepTime;
    [SerializeField]
    private float m_killBloomDownTime = 1.0f;
    [SerializeField, Range(0.5f, 2.0f)]
    private float m_killBloomDownPow = 1.0f;
    /// <summary>
    /// Peak bloom threshold of the kill effect; both ramps interpolate between this and
    /// m_defaultBloomThreshold.
    /// </summary>
    [SerializeField]
    private float m_killBloomThreshold;
    /// <summary>
    /// Start replaces this initial value with the effect manager's current threshold, so that is
    /// the value the kill and death effects and EndDead return to.
    /// </summary>
    protected float m_defaultBloomThreshold = 0.75f;
    #endregion //kill

    #region dead
    /// <summary>
    /// The same instance is passed to Request in StatePlayDeadColor and to Finish in EndDead.
    /// </summary>
    [SerializeField]
    private BattleColorFilter m_deadColorFilterParam = new BattleColorFilter();

    [SerializeField]
    private float m_deadBloomUpTime = 0.1f;
    [SerializeField, Range(0.5f, 2.0f)]
    private float m_deadBloomUpPow = 1.0f;
    /// <summary>
    /// One delay shared by both death coroutines, so the color filter and the bloom begin together.
    /// </summary>
    [SerializeField]
    private float m_deadDelayTime;
    [SerializeField]
    private float m_deadBloomKeepTime;
    [SerializeField]
    private float m_deadBloomDownTime = 1.0f;
    [SerializeField, Range(0.5f, 2.0f)]
    private float m_deadBloomDownPow = 1.0f;
    [SerializeField]
    private float m_deadBloomThreshold;
    #endregion //dead

    protected float m_defaultColorFilterAmount;

    /// <summary>すでに死亡しているか.</summary>
    protected bool m_isPlayDead;

    /// <summary>キャラクター撃破後のカメラ演出中フラグ.</summary>
    protected bool m_isInFinishCamera;

    /// <summary>カメラの設定.</summary>
    public override void SetCameraParam(AcMasterDataHeroCameraRecord aRecord)
    {
        // カメラ演出中は通常時のカメラ情報に反映.
        if (m_isInFinishCamera)
        {
            // The live camera is left untouched; this record replaces the one that is reapplied
            // when the finish camera ends.
            m_normalCameraParam = aRecord;
            return;
        }

        base.SetCameraParam(aRecord);
    }

    /// <summary>カメラ設定(ゲージ段階終了時クリアカメラ.).</summary>
    public void SetFinishCameraParam(AcMasterDataHeroCameraRecord aRecord, float aTime)
    {
        if (aRecord == null)
        {
            return;
        }

        // Only the first of back-to-back finish cameras saves the live record, so a second call
        // while one is active still restores the original normal record.
        if (!m_isInFinishCamera)
        {
            m_normalCameraParam = m_cameraParam;
        }

        // The flag is cleared around this call so that, if it leads back into SetCameraParam on
        // this camera, the finish record is applied instead of being held; it is set again right
        // after.
        m_isInFinishCamera = false;
        AcBattleController.SetPlayerCameraParamFromCamera(aRecord);
        m_isInFinishCamera = true;

        // Restarting by name resets the timer, so the latest call's aTime decides when the normal
        // record returns.
        StopCoroutine("StateFinishCamera");
        StartCoroutine("StateFinishCamera", aTime);
    }

    /// <summary>キャラクター撃破後のカメラ演出強制終了.</summary>
    public void ForceEndFinishCamera()
    {
        // Cancel path: the finish state ends and the saved record is dropped without being
        // reapplied.
        EndFinishCamera(true);
    }

    /// <summary>撃破後のカメラ演出.</summary>
    IEnumerator StateFinishCamera(float aTime)
    {
        yield return new WaitForSeconds(aTime);

        // The natural end, after aTime scaled seconds, reapplies the saved normal record.
        EndFinishCamera(false);
    }

    /// <summary>撃破後のカメラ演出終了.</summary>
    private void EndFinishCamera(bool isCancel)
    {
        // Returns when no finish camera is active, so ending twice, or PlayDead ending one that
        // never started, has no effect.
        if (!m_isInFinishCamera)
        {
            return;
        }

        m_isInFinishCamera = false;

        if (!isCancel)
        {
            AcBattleController.SetPlayerCameraParamFromCamera(m_normalCameraParam);
        }

        m_normalCameraParam = null;
    }

    #region イベント.
    /// <summary>ドラッグ開始.</summary>
    public void OnBeginDrag(PointerEventData dragInfo)
    {
        m_isDragging = true;
    }

    /// <summary>ドラッグ中.</summary>
    public void OnDragging(PointerEventData dragInfo)
    {
        // ドラッグ出来る状態でないならreturn.
        if (!CanDrag() && m_mode != Mode.Follow)
        {
            return;
        }

        // Follow mode passes the check above even though CanDrag is false for it, and the first
        // drag switches it to Normal below. Drag deltas accumulate into m_rollSpeed, which
        // FollowTarget spends and decays each frame; the sign follows the reverse left/right
        // option.
        if (AcConfigParam.IsCameraReverseLR)
        {
            m_rollSpeed += dragInfo.delta.x * m_RollAccel;
        }
        else 
        {
            m_rollSpeed += -dragInfo.delta.x * m_RollAccel;
        }

        if (m_mode == Mode.Follow)
        {
            m_mode = Mode.Normal;
        }

        // 旋回の速度設定.
        if (AcConfigParam.TurnAroundSpeed < 5)
        {
            // A turn speed setting of 5 leaves the speed unchanged. Below 5, each step removes
            // 0.125 (3 gives 0.75, 1 gives 0.5); above 5, each step adds 0.1 (10 gives 1.5); the
            // result is clamped to 0.5 to 1.5. The factor multiplies the whole accumulated speed,
            // including what earlier events left.
            m_rollSpeed *= Mathf.Clamp(1.0f - (5 - AcConfigParam.TurnAroundSpeed) * 0.125f, 0.5f, 1.5f);
        }
        else
        {
            m_rollSpeed *= Mathf.Clamp(1.0f + (AcConfigParam.TurnAroundSpeed - 5) * 0.1f, 0.5f, 1.5f);
        }
    }

    /// <summary>ドラッグ終了.</summary>
    public void OnEndDrag(PointerEventData dragInfo)
    {
        m_isDragging = false;
    }

    /// <summary>フリップダウン.</summary>
    public void OnInputFlipDown()
    {
        // One-frame trigger, consumed and cleared by the next FollowTarget.
        m_trgFlipDown = true;
    }

    /// <summary>
    /// キャラクター撃破.
    /// </summary>
    public void PlayKill()
    {
        if (m_isPlayDead)
        {
            return;
        }

        // Restarting resets a running kill bloom to its delay phase.
        StopCoroutine("StatePlayKill");
        StartCoroutine("StatePlayKill");
    }

    private IEnumerator StatePlayKill()
    {
        // 待機.
        if (m_killDelayTime > Mathf.Epsilon)
        {
            yield return new WaitForSeconds(m_killDelayTime);
        }

        {
            float timer = 0.0f;
            while (timer < m_killBloomUpTime)
            {
                float rate = Mathf.Min(timer / m_killBloomUpTime, 1.0f);
                AcCameraEffectManager.Bloom.threshold = Mathf.Lerp(m_defaultBloomThreshold, m_killBloomThreshold, Mathf.Pow(rate, m_killBloomUpPow));

                yield return null;
                // The timer advances after the yield, so the first frame shows rate 0, which is
                // the default threshold.
                timer += AcGameTimer.System.unscaledDeltaTime;
            }
            // The loop exits before progress reaches 1, so the peak is set explicitly; with a zero
            // up time the loop is skipped and the threshold jumps straight to the peak.
            AcCameraEffectManager.Bloom.threshold = m_killBloomThreshold;

            if (m_killBloomKeepTime > Mathf.Epsilon)
            {
                yield return new WaitForSeconds(m_killBloomKeepTime);
            }

            timer = 0.0f;
            while (timer < m_killBloomDownTime)
            {
                float rate = Mathf.Min(timer / m_killBloomDownTime, 1.0f);
                AcCameraEffectManager.Bloom.threshold = Mathf.Lerp(m_killBloomThreshold, m_defaultBloomThreshold, Mathf.Pow(rate, m_killBloomDownPow));

                yield return null;
                timer += AcGameTimer.System.unscaledDeltaTime;
            }
        }
        // The same explicit end applies after the ramp-down, leaving exactly the default
        // threshold.
        AcCameraEffectManager.Bloom.threshold = m_defaultBloomThreshold;
    }

    /// <summary>
    /// 味方キャラクターが撃破された演出.
    /// </summary>
    public void PlayDead()
    {
        if (m_isPlayDead)
        {
            return;
        }

        // Cancels any finish camera without reapplying its saved record, and stops a running kill
        // bloom so that only the death coroutines write the bloom threshold.
        EndFinishCamera(true);
        StopCoroutine("StateFinishCamera");
        StopCoroutine("StatePlayKill");

        StartCoroutine("StatePlayDeadColor");
        StartCoroutine("StatePlayDeadBloom");
        // Set last; from here PlayKill and PlayDead return early until EndDead.
        m_isPlayDead = true;
    }

    private IEnumerator StatePlayDeadColor()
    {
        // 待機(カラー).
        if (m_deadDelayTime > Mathf.Epsilon)
        {
            yield return new WaitForSeconds(m_deadDelayTime);
        }

        // カラーフィルター開始.
        if (Singleton<AcBattleColorFilterManager>.IsValid)
        {
            // Without a valid manager the color part of the death effect is skipped.
            Singleton<AcBattleColorFilterManager>.Instance.Request(m_deadColorFilterParam);
        }
    }

    private IEnumerator StatePlayDeadBloom()
    {
        // 待機(ブルーム).
        if (m_deadDelayTime > Mathf.Epsilon)
        {
            yield return new WaitForSeconds(m_deadDelayTime);
        }

        // ブルームの演出開始.
        {
            float timer = 0.0f;
            while (timer < m_deadBloomUpTime)
            {
                float rate = Mathf.Min(timer / m_deadBloomUpTime, 1.0f);
                // Same ramp shape as the kill bloom, using the death settings and sharing its
                // delay with the color coroutine.
                AcCameraEffectManager.Bloom.threshold = Mathf.Lerp(m_defaultBloomThreshold, m_deadBloomThreshold, Mathf.Pow(rate, m_deadBloomUpPow));

                yield return null;
                timer += AcGameTimer.System.unscaledDeltaTime;
            }
            AcCameraEffectManager.Bloom.threshold = m_deadBloomThreshold;

            if (m_deadBloomKeepTime > Mathf.Epsilon)
            {
                yield return new WaitForSeconds(m_deadBloomKeepTime);
            }

            timer = 0.0f;
            while (timer < m_deadBloomDownTime)
            {
                float rate = Mathf.Min(timer / m_deadBloomDownTime, 1.0f);
                AcCameraEffectManager.Bloom.threshold = Mathf.Lerp(m_deadBloomThreshold, m_defaultBloomThreshold, Mathf.Pow(rate, m_deadBloomDownPow));

                yield return null;
                timer += AcGameTimer.System.unscaledDeltaTime;
            }
        }
        AcCameraEffectManager.Bloom.threshold = m_defaultBloomThreshold;
    }

    /// <summary>
    /// 復活演出.
    /// </summary>
    public void EndDead()
    {
        // 死亡していない場合は何もしない.
        if (!m_isPlayDead)
        {
            return;
        }

        // Stopping mid-ramp would leave the threshold wherever it was, so it is reset to the
        // default below. Finish is called even if the delay had not yet let Request run.
        StopCoroutine("StatePlayDeadColor");
        StopCoroutine("StatePlayDeadBloom");
        if (Singleton<AcBattleColorFilterManager>.IsValid)
        {
            Singleton<AcBattleColorFilterManager>.Instance.Finish(m_deadColorFilterParam);
        }
        AcCameraEffectManager.Bloom.threshold = m_defaultBloomThreshold;

        m_isPlayDead = false;
    }
    #endregion

    /// <summary>キャラクター作成(もう)後.</summary>
    protected void Start()
    {
        // Captures the scene's current effect values as defaults before any kill or death effect
        // changes them.
        m_defaultColorFilterAmount = AcCameraEffectManager.ColorFilter.BlendAmount;
        m_defaultBloomThreshold = AcCameraEffectManager.Bloom.threshold;
    }
}
