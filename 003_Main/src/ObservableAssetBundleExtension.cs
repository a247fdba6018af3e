/*
 * Wraps AssetBundle's asynchronous asset loads as UniRx observables that emit one result and
 * complete. Each public method creates the Unity load request inside the coroutine factory and
 * passes it to a private coroutine. That coroutine polls the request once per frame and stops
 * quietly on cancellation. Otherwise it emits the loaded value and completes, or reports an error
 * when the single-asset load yields nothing usable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// AssetBundle extensions for UniRx.
/// </summary>
public static class ObservableAssetBundleExtension
{
    /// <summary>
    /// Asynchronous loads asset.
    /// </summary>
    public static UniRx.IObservable<T> LoadAssetAsObservable<T>(this AssetBundle assetBundle, string name)
        where T : UnityEngine.Object
    {
        // The request is created inside the lambda, so each subscription issues its own
        // LoadAssetAsync call rather than sharing one.
        return Observable.FromCoroutine<T>((observer, cancellationToken) => LoadAssetCoroutine(observer, cancellationToken, assetBundle.LoadAssetAsync<T>(name)));
    }

    /// <summary>
    /// Asynchronous loads all assets.
    /// </summary>
    public static UniRx.IObservable<T[]> LoadAllAssetsAsObservable<T>(this AssetBundle assetBundle)
        where T : UnityEngine.Object
    {
        return Observable.FromCoroutine<T[]>((observer, cancellationToken) => LoadAllAssetsCoroutine(observer, cancellationToken, assetBundle.LoadAllAssetsAsync<T>()));
    }

    #region implemtation

    static IEnumerator LoadAssetCoroutine<T>(UniRx.IObserver<T> observer, CancellationToken cancellationToken, AssetBundleRequest request) where T : UnityEngine.Object
    {
        // A cancellation while waiting ends the coroutine with neither OnError nor OnCompleted, so
        // the subscriber simply hears nothing more.
        while (!request.isDone)
        {
            if (cancellationToken.IsCancellationRequested) yield break;
            yield return null;
        }
        // This is checked again so that a cancellation arriving on the frame the request finished
        // still suppresses every notification.
        if (cancellationToken.IsCancellationRequested) yield break;

        // The as-cast turns a missing asset into null, and does the same for an asset of another
        // type, so both cases take the OnError branch.
        var asset = request.asset as T;
        if (asset != null)
        {
            observer.OnNext(asset);
            observer.OnCompleted();
        }
        else
        {
            observer.OnError(new Exception("AssetBundle.LoadAssetAsync() return null."));
        }
    }

    static IEnumerator LoadAllAssetsCoroutine<T>(UniRx.IObserver<T[]> observer, CancellationToken cancellationToken, AssetBundleRequest request) where T : UnityEngine.Object
    {
        while (!request.isDone)
        {
            if (cancellationToken.IsCancellationRequested) yield break;
            yield return null;
        }
        if (cancellationToken.IsCancellationRequested) yield break;

        // This copies allAssets into a T[]. An empty bundle gives an empty array, which is emitted
        // like any other result, and Cast throws if any object is not a T.
        var assets = request.allAssets.Cast<T>().ToArray();
        if (assets != null)
        {
            observer.OnNext(assets);
            observer.OnCompleted();
        }
        else
        {
            observer.OnError(new Exception("AssetBundle.LoadAssetAsync() return null."));
        }
    }

    #endregion
}
