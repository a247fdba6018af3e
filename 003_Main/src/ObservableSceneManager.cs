using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene management extensions for UniRx.
/// </summary>
public static class ObservableSceneManager
{
    /// <summary>
    /// Asynchronous scene read. Inherits a SceneManager.LoadScene for asynchronous processing.
    /// </summary>
    /// <param name="sceneName">Scene name. </param>
    /// <param name="mode">Single or Additive. If Single, all SceneObjects are Destroyed.</param>
    /// <returns>Patterns of nothing. (Represented by the unique type Unit).</returns>
    public static UniRx.IObservable<Unit> LoadScene(string sceneName, LoadSceneMode mode)
    {
        return Observable.FromMicroCoroutine<Unit>(observer => LoadSceneCoroutine(observer, sceneName, mode));
    }

    static IEnumerator LoadSceneCoroutine(UniRx.IObserver<Unit> observer, string sceneName, LoadSceneMode mode)
    {
        // The load starts on subscription, so each subscriber triggers its own LoadSceneAsync.
        var operation = SceneManager.LoadSceneAsync(sceneName, mode);
        while (!operation.isDone) yield return null;

        // Unit only signals the end: the observer receives one value once the operation reports
        // isDone.
        observer.OnNext(Unit.Default);
        observer.OnCompleted();
    }
}
