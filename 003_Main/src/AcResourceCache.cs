/*
 * Caches loaded assets by path and merges concurrent requests: the first LoadAsync for a path
 * registers a pending request and starts one load, later calls for the same path add their
 * callback to that request, and a finished load feeds every queued callback before the request is
 * removed. Loads come from Resources through UniRx or from asset bundles. A non-null result is
 * stored, so later calls are served from the dictionary one frame later; a null result or an error
 * gives each callback null, caches nothing and clears the request, so the next call starts a fresh
 * load.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// リソースをマスターごとにキャッシュする
/// </summary>
public class AcResourceCache : LcDisposable
{
    /// <summary>
    /// リクエスト情報
    /// </summary>
    struct SLoadRequest
    {
        public string ResourcePath;
        /// <summary>
        /// The struct is copied on every list read, but this list is a shared reference, so adding
        /// callbacks through a copied element still reaches the stored request.
        /// </summary>
        public List<Action<UnityEngine.Object>> CallbackList;

        public SLoadRequest(string aResourcePath, Action<UnityEngine.Object> aCallback)
        {
            this.ResourcePath = aResourcePath;
            this.CallbackList = new List<Action<UnityEngine.Object>>();
            this.CallbackList.Add(aCallback);
        }

        public void ExecCallback(UnityEngine.Object aObj)
        {
            for (int i = 0; i < this.CallbackList.Count; i++)
            {
                if (this.CallbackList[i] != null) this.CallbackList[i].Invoke(aObj);
            }
        }
    }

    Dictionary<string, UnityEngine.Object> m_dict;
    List<SLoadRequest> m_requestList;

    /// <summary>
    /// 複数回コールすると1回alloc使ってしまう為オブジェクト保持
    /// </summary>
    private System.Object m_lockObj; 

    public AcResourceCache()
        :base()
    {
        this.m_dict = new Dictionary<string, UnityEngine.Object>();
        this.m_requestList = new List<SLoadRequest>();
        this.m_lockObj = new System.Object();
    }

    /// <summary>
    /// キャッシュから読み込み。無ければリソース読み込みを行いキャッシュに登録
    /// </summary>
    public void LoadAsync(string aResourcePath, bool aIsLocalResource, Action<UnityEngine.Object> aCallback)
    {
        // An empty path returns without ever invoking the callback.
        if (string.IsNullOrEmpty(aResourcePath)) return;

        // キャッシュから返す
        if (this.m_dict.ContainsKey(aResourcePath))
        {
            // Cache hits are delivered one frame later, so callers get the result asynchronously
            // whether or not the asset was already loaded.
            AcCoroutineCommon.CallWaitForOneFrame(() =>
            {
                if (aCallback != null) aCallback(this.m_dict[aResourcePath]);
            }
            );
        }
        // 既読込みチェック
        else if (this._checkRequest(aResourcePath, aCallback))
        {
        }
        // キャッシュにない。読み込む
        else
        {
            // リクエスト登録
            var req = new SLoadRequest(aResourcePath, aCallback);
            lock (m_lockObj) // スレッドセーフ
            {
                // The request is registered before the load starts, so a second call made while
                // loading finds it in _checkRequest instead of starting another load.
                this.m_requestList.Add(req);
            }

            UniRx.IObservable<UnityEngine.Object> observable = null;

            // ローカルリソース
            if (aIsLocalResource)
            {
                observable = ObservableResources.LoadAsset<UnityEngine.Object>(aResourcePath);
            }
            // 外部アセットバンドル
            else
            {
                observable = LcAssetBundleLoaderEx.LoadAssetAsObservable(aResourcePath, true);
            }

            observable.Subscribe(
                aObj =>
                {
                    // キャッシュに登録
                    if (aObj != null)
                    {
                        // Null results are not cached, so a later call retries the load.
                        this.m_dict.Add(aResourcePath, aObj);
                    }

                    // 依頼したコールバック実行
                    this._execCallback(aResourcePath, aObj);

                    // リクエストを消す
                    lock (m_lockObj) // スレッドセーフ
                    {
                        // Removal comes after the callbacks, so every callback queued before
                        // completion receives the result; merging keeps one entry per path, so
                        // removing the first match is enough.
                        for (int i = 0; i < this.m_requestList.Count; i++)
                        {
                            if (this.m_requestList[i].ResourcePath == aResourcePath)
                            {
                                this.m_requestList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                },
                error =>
                {
                    // Load Error.
                    // 再度Loadが呼ばれた時対策でリクエストを消しておく
                    this._execCallback(aResourcePath, null);

                    // The error path mirrors success except that nothing is cached and callbacks
                    // receive null.
                    lock (m_lockObj) // スレッドセーフ
                    {
                        for (int i = 0; i < this.m_requestList.Count; i++)
                        {
                            if (this.m_requestList[i].ResourcePath == aResourcePath)
                            {
                                this.m_requestList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                );

        }
    }


    /// <summary>
    /// キャッシュからアンロード. (素のUnload。解放を保証しない.)
    /// キャッシュからオブジェクトを解放するのでLoadAsyncが走ったときには再度リソース読み込みが走る
    /// </summary>
    public bool Unload(string aResourcePath)
    {
        // Only drops the dictionary entry; returns false if the path was not cached.
        return m_dict.Remove(aResourcePath);
    }

    // override

    protected override void _onDisposeManaged()
    {
        // 依頼破棄
        this.m_requestList.Clear();

        // キャッシュも開放実行.
        // ちなみに"Resources.UnloadUnusedAssets();"は参照中のものは解放できない
        this.m_dict.Clear();

        base._onDisposeManaged();
    }

    /// <summary>
    /// 指定リソースが読込み中ならコールバックを登録して終了
    /// </summary>
    /// <returns>trueなら読込み中</returns>
    private bool _checkRequest(string aResourcePath, Action<UnityEngine.Object> aCallback)
    {
        // リクエストがない場合false
        if (this.m_requestList.Count <= 0)
        {
            return false;
        }
        else
        {
            for (int i = 0; i < this.m_requestList.Count; i++)
            {
                var request = this.m_requestList[i];
                if (request.ResourcePath == aResourcePath)
                {
                    // Appends to the existing request's list, so this caller shares the single
                    // load already under way.
                    this.m_requestList[i].CallbackList.Add(aCallback);
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// 指定リソースのリクエストがあったらコールバック実行
    /// </summary>
    private void _execCallback(string aResourcePath, UnityEngine.Object aObj)
    {
        if (this.m_requestList.Count <= 0) return;

        lock (m_lockObj) // スレッドセーフ
        {
            for (int i = 0; i < this.m_requestList.Count; i++)
            {
                var request = this.m_requestList[i];
                if (request.ResourcePath == aResourcePath)
                {
                    // Callbacks run while the lock is held, and only the first request for the
                    // path is served.
                    this.m_requestList[i].ExecCallback(aObj);
                    break;
                }
            }
        }
    }
}
