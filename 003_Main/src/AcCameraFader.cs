/*
 * A singleton screen fader that drives one tween group in either direction. It keeps the last
 * requested state so a repeated request is ignored, and it hides itself while a battle runs.
 */
using UnityEngine;


public class AcCameraFader : Singleton<AcCameraFader>
{
    private enum EState
    {
        None,
        FadeOut,
        FadeIn
    }

    [SerializeField] AcUguiTweenGroup m_twTransition;

    /// <summary>
    /// Starts as None, so the first FadeOut or FadeIn always plays.
    /// </summary>
    EState m_state;

    float m_defaultDuration = 0.6f;

    /// <summary>
    /// For example, FadeOut(1.2f) plays forward over 1.2; calling it again while the state is
    /// FadeOut returns at once, and FadeIn is needed before another fade out.
    /// </summary>
    public static void FadeOut(float aDuration = 0.6f)
    {
        if (!IsValid) return;
        if (Instance.m_state == EState.FadeOut) return;
        Instance.m_state = EState.FadeOut;

        Instance.m_twTransition.SetDuration(aDuration);
        Instance.m_twTransition.Play(true);
    }

    /// <summary>
    /// Jumps straight to the faded-out end through PlaySkip, without changing the duration.
    /// </summary>
    public static void SetStateOut()
    {
        if (!IsValid) return;
        if (Instance.m_state == EState.FadeOut) return;
        Instance.m_state = EState.FadeOut;
        Instance.m_twTransition.PlaySkip(true);
    }

    public static void FadeIn(float aDuration = 0.6f)
    {
        if (!IsValid) return;
        if (Instance.m_state == EState.FadeIn) return;
        Instance.m_state = EState.FadeIn;

        Instance.m_twTransition.SetDuration(aDuration);
        Instance.m_twTransition.Play(false);
    }

    public static void SetStateIn()
    {
        if (!IsValid) return;
        if (Instance.m_state == EState.FadeIn) return;
        Instance.m_state = EState.FadeIn;
        Instance.m_twTransition.PlaySkip(false);
    }

    /// <summary>
    /// Deactivating the object also stops Update until it is reactivated.
    /// </summary>
    public static void Invisible()
    {
        if (!IsValid) return;
        LcUtility.SetIsGameObjectActive(Instance.gameObject, false);
    }

    protected override void Awake()
    {
        base.Awake();
        m_twTransition.Initialize();
        m_state = EState.None;
    }
    private void Update()
    {
        if (!AcBattleUtility.IsBattleRunning()) return;

        //バトル中背景がチラチラしないように非表示にしてある
        LcUtility.SetIsGameObjectActive(gameObject, false);
    }

    /// <summary>
    /// Puts the duration back to 0.6, so a custom duration lasts for one transition only.
    /// </summary>
    public void OnTweenEnd()
    {
        m_twTransition.SetDuration(m_defaultDuration);
    }
}
