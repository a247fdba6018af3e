/*
 * Gives AssetDatabase-style loaders the same observable shape as the other loaders, but neither
 * one loads anything. Both coroutines wait one frame and then fail with NotSupportedException,
 * never emitting a value. The path and the cancellation token are accepted and not read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// AssetDatabase extentions for UniRx.
/// </summary>
public static class ObservableAssetDatabase
{
    /// <summary>
    /// Asynchronous loads asset.
    /// </summary>
    public static UniRx.IObservable<T> LoadAsset<T>(string path) where T : UnityEngine.Object
    {
        return Observable.FromMicroCoroutine<T>((observer, token) => LoadAssetCoroutine(observer, token, path));
    }

    /// <summary>
    /// Asynchronous loads all assets in a folder.
    /// </summary>
    public static UniRx.IObservable<T[]> LoadAllAssets<T>(string path) where T : UnityEngine.Object
    {
        return Observable.FromMicroCoroutine<T[]>((observer, token) => LoadAllAssetCoroutine(observer, token, path));
    }

    #region implemtation

    static IEnumerator LoadAssetCoroutine<T>(UniRx.IObserver<T> observer, CancellationToken token, string path) where T : UnityEngine.Object
    {
        // Because of the one-frame wait, the error arrives on a later frame than the subscription
        // instead of during the Subscribe call.
        yield return null;
        observer.OnError(new NotSupportedException("Only available on Editor."));
    }

    static IEnumerator LoadAllAssetCoroutine<T>(UniRx.IObserver<T[]> observer, CancellationToken token, string path) where T : UnityEngine.Object
    {
        yield return null;
        observer.OnError(new NotSupportedException("Only available on Editor."));
    }

    #endregion
}
