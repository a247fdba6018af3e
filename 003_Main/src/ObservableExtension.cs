/*
 * Collects general-purpose UniRx operators. Most of them return observables, while Dump subscribes
 * at once and returns the subscription. RetryWhen lets a handler observable decide whether a
 * failed source is subscribed again. Delta keeps per-subscription state to turn a series of values
 * into differences. The two polling helpers run as micro-coroutines that check a GameObject once
 * per frame and emit the first match, then complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Various extensions for UniRx.
/// </summary>
public static class ObservableExtension
{
    #region UniRx original.

    /// <summary>
    /// When is fault, notificationHandler generate retry-signal.
    /// Succeeded retry(notificationHandler returns OnNext), retry subscribe. If failed(returns OnError or OnCompleted) retry signal, this signal notify OnCompleted to subscriber.
    /// </summary>
    public static UniRx.IObservable<T> RetryWhen<T>(this UniRx.IObservable<T> source, Func<Exception, UniRx.IObservable<Unit>> notificationHandler)
    {
        // Source values are wrapped as (true, value, null). On error the handler is subscribed.
        // Each OnNext from the handler is turned into a throw, which makes Retry subscribe the
        // whole chain again, source included. A handler error e2 is wrapped as (false, default,
        // e2) and passes through Retry untouched. A handler that completes without emitting ends
        // the stream normally. Retry has no limit, so the handler alone decides when retrying
        // stops.
        return source.Select(x => ToResultTuple<T>(x))
                     .Catch((Exception e) => notificationHandler(e).Select(_ => UniRx.Tuple.Create(true, default(T), (Exception)null))
                                                                   .Catch((Exception e2) => Observable.Return(UniRx.Tuple.Create(false, default(T), e2)))
                                                                   .SelectMany(value => !value.Item1 ? Observable.Return(value) : Observable.Throw<UniRx.Tuple<bool, T, Exception>>(new Exception())))
                     .Retry()
                     .SelectMany(t => FromResultTuple<T>(t));
    }

    /// <summary>
    /// A real source value is marked as success so that it passes Retry unchanged and is unwrapped
    /// by FromResultTuple.
    /// </summary>
    static UniRx.Tuple<bool, T, Exception> ToResultTuple<T>(T value)
    {
        return UniRx.Tuple.Create(true, value, (Exception)null);
    }

    static UniRx.IObservable<T> FromResultTuple<T>(UniRx.Tuple<bool, T, Exception> t)
    {
        // A false flag rethrows the handler's error here, after Retry, so that this error is
        // delivered to the subscriber rather than retried.
        return !t.Item1 ? Observable.Throw<T>(t.Item3) : Observable.Return(t.Item2);
    }

    /// <summary>
    /// Delta counting the value of the previous value.
    /// </summary>
    public static UniRx.IObservable<long> Delta(this UniRx.IObservable<long> source, long initial)
    {
        // previous lives inside Create, so each subscription starts from initial and keeps its own
        // running value. For example, initial 10 with a source of 12, 15, 15 emits 2, 3, 0.
        return Observable.Create<long>(observer =>
        {
            long previous = initial;
            return source.Select(value =>
            {
                var d = value - previous;
                previous = value;
                return d;
            }).Subscribe(observer);
        });
    }

    #endregion

    #region Dump, DumpWith

    /// <summary>
    /// Display debug information in the Log to the stream.
    /// </summary>
    public static IDisposable Dump<T>(this UniRx.IObservable<T> source, string name = "Observable")
    {
        // This subscribes immediately and logs every event. Disposing the returned handle before
        // the stream terminates logs the cancel message through DoOnCancel.
        return source.DoOnCancel(() => Debug.LogFormat("{0} is cancelled.", name))
            .Subscribe(value => Debug.LogFormat("{0} -> {1}", name, value),
                e => Debug.LogFormat("{0} throws error : {1}", name, e),
                () => Debug.LogFormat("{0} is complete.", name));
    }

    /// <summary>
    /// Display debug information in the Log to the stream. The methods without subscribe, it returns the IObservable type.
    /// </summary>
    public static UniRx.IObservable<T> DumpWith<T>(this UniRx.IObservable<T> source, string name = "Observable")
    {
        // It writes the same logs as Dump but subscribes to nothing itself. Logging happens only
        // after the caller subscribes, and it repeats for each subscription.
        return source.DoOnCancel(() => Debug.LogFormat("{0} is cancelled.", name))
            .Do(value => Debug.LogFormat("{0} -> {1}", name, value))
            .DoOnError(e => Debug.LogFormat("{0} throws error : {1}", name, e))
            .DoOnCompleted(() => Debug.LogFormat("{0} is complete.", name));
    }

    #endregion

    #region GetComponentUntil, GetChildTransformUntil

    /// <summary>
    /// The returned stream never ends if a T component never appears on source.
    /// </summary>
    public static UniRx.IObservable<T> GetComponentUntilAsObservable<T>(this GameObject source)
        where T : MonoBehaviour
    {
        return Observable.FromMicroCoroutine<T>(
            observer => GetComponentUntilCoroutine(observer, source));
    }

    static IEnumerator GetComponentUntilCoroutine<T>(UniRx.IObserver<T> observer, GameObject source) where T : MonoBehaviour
    {
        while (true)
        {
            // The first check runs before any yield, so a component that is already attached is
            // delivered on the coroutine's first step.
            var t = source.GetComponent<T>();
            if (t != null)
            {
                observer.OnNext(t);
                observer.OnCompleted();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// A maxWaitFrame of 0 or less waits with no limit.
    /// </summary>
    public static UniRx.IObservable<Transform> GetChildTransformUntil(this GameObject source, string name, int maxWaitFrame = 0)
    {
        return Observable.FromMicroCoroutine<Transform>(
            observer => GetChildTransformUntilCoroutine(observer, source, name, maxWaitFrame));
    }

    static IEnumerator GetChildTransformUntilCoroutine(UniRx.IObserver<Transform> observer, GameObject source, string name, int maxWaitFrame)
    {
        // Unity's overloaded null comparison also routes a destroyed GameObject to this error.
        if (source == null) { observer.OnError(new NullReferenceException("GameObject")); yield break; }
        var sourceTransform = source.transform;
        if (sourceTransform == null) { observer.OnError(new NullReferenceException("GameObject.transform")); yield break; }

        var tryFrameCount = 0;
        while (true)
        {
            // Transform.Find looks only below sourceTransform and accepts a plain name or a
            // slash-separated path.
            var childTransform = sourceTransform.Find(name);
            if (childTransform != null)
            {
                observer.OnNext(childTransform);
                observer.OnCompleted();
                break;
            }
            tryFrameCount++;
            // The counter is incremented before the check, so Find runs maxWaitFrame + 1 times.
            // For example, with maxWaitFrame 2 the third miss raises the error.
            if (maxWaitFrame > 0 && tryFrameCount > maxWaitFrame) { observer.OnError(new Exception("Can't find child transform : " + name)); yield break; }
            yield return null;
        }
    }

    #endregion
}
