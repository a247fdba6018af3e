/*
 * Drives a full-screen fade used when moving to the home screen, where a uTweenAlpha tween fades a
 * tinted Image in and out. ShowEffect tints the image, activates the tween object and plays it
 * forward; HideEffect plays it in reverse. The observable variants run these as UniRx
 * micro-coroutines that emit one value and complete once the tween reaches its end value or its
 * object is deactivated.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uTools;

/// <summary>
/// ホーム画面への遷移エフェクト
/// </summary>
public class HomeTransitionEffect : Singleton<HomeTransitionEffect>
{
    [SerializeField]
    private uTools.uTweenAlpha tweenAlphaFlash;
    [SerializeField]
    private Image imgFade;

    /// <summary>
    /// エフェクト開始
    /// </summary>
    /// <param name="duration">演出時間</param>
    public void ShowEffect(float duration, Color? fadeColor = null)
    {
        // A null color falls back to white; Color cannot be a compile-time default parameter
        // value.
        if (fadeColor == null)
        {
            fadeColor = Color.white;
        }
        imgFade.color = fadeColor.Value;
        tweenAlphaFlash.duration = duration;
        tweenAlphaFlash.gameObject.SetActive(true);
        tweenAlphaFlash.ResetTimeBeforePlay();
        tweenAlphaFlash.Play(PlayDirection.Forward);
    }
    /// <summary>
    /// エフェクト終了
    /// </summary>
    public void HideEffect(float duration = -1)
    {
        // Hiding does nothing while the tween object is inactive, for example before any show.
        if (tweenAlphaFlash.gameObject.activeSelf)
        {
            // The default -1 keeps whatever duration the last show set.
            if (duration >= 0)
            {
                tweenAlphaFlash.duration = duration;
            }
            tweenAlphaFlash.Play(PlayDirection.Reverse);
        }
    }

    /// <summary>
    /// エフェクト開始の完了を監視するオブザーバブル
    /// </summary>
    public IObservable<Unit> ShowAndWaitEffect(float duration, Color? fadeColor = null)
    {
        return Observable.FromMicroCoroutine<Unit>(observer => ShowEffectCoroutine(observer, duration, fadeColor));
    }

    private IEnumerator ShowEffectCoroutine(IObserver<Unit> observer, float duration, Color? fadeColor)
    {
        ShowEffect(duration, fadeColor);
        // Deactivating the tween object also ends the wait, so it does not depend on value ever
        // reaching to.
        while (tweenAlphaFlash.gameObject.activeSelf && tweenAlphaFlash.value < tweenAlphaFlash.to)
        {
            yield return null;
        }
        observer.OnNext(Unit.Default);
        observer.OnCompleted();
    }

    /// <summary>
    /// エフェクト終了の完了を監視するオブザーバブル
    /// </summary>
    public IObservable<Unit> HideAndWaitEffect(float duration)
    {
        return Observable.FromMicroCoroutine<Unit>(observer => HideEffectCoroutine(observer, duration));
    }

    private IEnumerator HideEffectCoroutine(IObserver<Unit> observer, float duration)
    {
        HideEffect(duration);
        // As with showing, the wait ends either when value falls back to from or when the tween
        // object is deactivated.
        while (tweenAlphaFlash.gameObject.activeSelf && tweenAlphaFlash.value > tweenAlphaFlash.from)
        {
            yield return null;
        }
        observer.OnNext(Unit.Default);
        observer.OnCompleted();
    }
}
