/*
 * Wraps Resources loading as UniRx observables. Single assets load asynchronously through a
 * frame-polled Resources.LoadAsync inside a micro-coroutine. LoadAllAssets instead runs
 * Resources.LoadAll synchronously inside Create, during the Subscribe call. ResourceException is a
 * plain Exception subclass with the three usual constructors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Resouces extensions for UniRx.
/// </summary>
public static class ObservableResources
{
    /// <summary>
    /// Asynchronous loads asset.
    /// </summary>
    public static UniRx.IObservable<T> LoadAsset<T>(string path) where T : UnityEngine.Object
    {
        return Observable.FromMicroCoroutine<T>((observer, token) => LoadAssetCoroutine(observer, token, path));
    }

    /// <summary>
    /// Asynchronous loads all assets of the folder.
    /// </summary>
    public static UniRx.IObservable<T[]> LoadAllAssets<T>(string path) where T : UnityEngine.Object
    {
        return Observable.Create<T[]>(observer =>
        {
            var assets = Resources.LoadAll<T>(path);

            observer.OnNext(assets);
            observer.OnCompleted();

            // The work has already finished by the time Subscribe returns, so there is nothing to
            // cancel and Disposable.Empty is returned.
            return Disposable.Empty;
        });
    }

    #region implemtation

    static IEnumerator LoadAssetCoroutine<T>(UniRx.IObserver<T> observer, CancellationToken token, string path) where T : UnityEngine.Object
    {
        var request = Resources.LoadAsync<T>(path);
        // Cancellation is checked only while waiting, not after the request is done.
        while (!request.isDone)
        {
            if (token.IsCancellationRequested) yield break;
            yield return null;
        }

        // A missing or mistyped asset is not treated as an error here. The cast yields null, which
        // is emitted, and the stream then completes.
        var asset = request.asset as T;
        observer.OnNext(asset);
        observer.OnCompleted();
    }

    #endregion
}

public class ResourceException : Exception
{
    public ResourceException() : base() { }
    public ResourceException(string message) : base(message) { }
    public ResourceException(string message, Exception innerException) : base(message, innerException) { }
}
