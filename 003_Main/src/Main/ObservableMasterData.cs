/*
 * Wraps master-data loading in UniRx observables that emit one Unit and complete once the data is
 * ready. Load and LoadText run a coroutine that starts loading if needed and polls once per frame
 * until the ready check passes. LoadFromJson and LoadTextFromJson parse supplied JSON unless the
 * data is already ready and caching is allowed. LoadInformation combines four JSON loads from
 * ObservableUserData.Highlight and completes without error even when one of them fails, resetting
 * LastUpdateInfomation instead.
 */
namespace Main
{
    namespace CacheData
    {
        using UniRx;
        using System.Collections;
        using System;

        public class ObservableMasterData
        {
            // Text以外のロード
            public static UniRx.IObservable<Unit> Load<T>() where T : AcMasterDataBase<T>
            {
                // FromCoroutine starts a fresh coroutine for each subscription, and each one
                // checks Singleton<T>.Instance.
                return Observable.FromCoroutine<Unit>(obs => LoadAsObservable<T>(obs, Singleton<T>.Instance));
            }

            // Text以外のロード
            public static IEnumerator LoadAsObservable<T>(UniRx.IObserver<Unit> observer, T master) where T : AcMasterDataBase<T>
            {
                // 未ロードならロードする
                if (master.IsReady() == false)
                {
                    // Loading is started only when not ready, and the observable then stays
                    // pending for as long as IsReady keeps returning false.
                    master.StartLoadAsync();
                    while (master.IsReady() == false)
                    {
                        yield return null;
                    }
                }

                if (master.IsReady() == true )
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }
                else
                {
                    observer.OnError(new Exception());
                }
            }

            // Textのロード
            public static UniRx.IObservable<Unit> LoadText(TEXT_GROUP_INDEX index)
            {
                return Observable.FromCoroutine<Unit>(obs => LoadTextAsObservable(obs, index));
            }

            // Textのロード
            public static IEnumerator LoadTextAsObservable(UniRx.IObserver<Unit> observer, TEXT_GROUP_INDEX index)
            {
                // 未ロードならロードする
                if (AcMasterDataText.IsTextReady(index) == false)
                {
                    // Same pattern per text group: RequestLoad is issued only when that group is
                    // not ready.
                    AcMasterDataText.RequestLoad(index);
                    while (AcMasterDataText.IsTextReady(index) == false)
                    {
                        yield return null;
                    }
                }

                if (AcMasterDataText.IsTextReady(index) == true)
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }
                else
                {
                    observer.OnError(new Exception("Load Master Data Error!!!"));
                }
            }

            // json指定でのロード
            public static UniRx.IObservable<Unit> LoadFromJson<T>(string jsonTxt, bool useCache) where T : AcMasterDataBase<T>
            {
                // Create runs this body on each subscription. Example: with useCache true and the
                // instance ready, it completes at once without reading jsonTxt, even a null one;
                // with useCache false the JSON is parsed again every time.
                return Observable.Create<Unit>(obs =>
                {
                    T instance = Singleton<T>.Instance;

                    // キャッシュ利用(お知らせなど同じ連合から複数バナー必要なものはキャッシュを使わないようにしたい)
                    // なので、ここでキャッシュ使用可能なものならば返って終了
                    if (instance.IsReady() == true && useCache == true)
                    {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }
                    else if (jsonTxt == null)
                    {
                        // A null JSON string is reported as an error only when the cache path was
                        // not taken.
                        obs.OnError(new ArgumentNullException("json is null."));
                    }
                    else
                    {
                        T newInstance = Singleton<T>.Instance;
                        // A value from ParseFromJson becomes Unit plus completion, and a parse
                        // error is passed through unchanged.
                        newInstance.ParseFromJson(jsonTxt).Subscribe(
                            _ => { obs.OnNext(Unit.Default); obs.OnCompleted(); },
                            e => obs.OnError(e)
                        );
                    }
                    // Disposable.Empty means disposing the subscription does not stop a parse
                    // already started.
                    return Disposable.Empty;
                });
            }

            // json指定でのロード
            public static UniRx.IObservable<Unit> LoadTextFromJson<T>(TEXT_GROUP_INDEX textGroup, string jsonTxt, bool useCache) where T : AcMasterDataBase<T>
            {
                return Observable.Create<Unit>(obs =>
                {
                    // キャッシュ利用(お知らせなど同じ連合から複数バナー必要なものはキャッシュを使わないようにしたい)
                    // なので、ここでキャッシュ使用可能なものならば返って終了
                    if (AcMasterDataText.IsTextReady(textGroup) == true && useCache == true)
                    {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }
                    else if (jsonTxt == null)
                    {
                        obs.OnError(new ArgumentNullException("json is null."));
                    }
                    else
                    {
                        // The text is parsed into textGroup on the AcMasterDataText singleton.
                        Singleton<AcMasterDataText>.Instance.ParseTextFromJson(textGroup, jsonTxt).Subscribe(
                            _ => { obs.OnNext(Unit.Default); obs.OnCompleted(); },
                            e => obs.OnError(e)
                        );
                    }
                    return Disposable.Empty;
                });
            }

            /// <summary>
            /// お知らせをロードする
            /// </summary>
            public static UniRx.IObservable<Unit> LoadInformation()
            {
                return Observable.Create<Unit>(obs =>
                {
                    // お知らせがあれば更新する
                    if (ObservableUserData.Highlight != null
                        && ObservableUserData.Highlight.infomation != null)
                    {
                        // useCache is false for all four, so each call parses the current
                        // Highlight JSON again; WhenAll emits once all four complete.
                        Observable.WhenAll(
                            LoadFromJson<AcMasterDataInfomation>(ObservableUserData.Highlight.infomation.infomation, false),
                            LoadFromJson<AcMasterDataFixBanner>(ObservableUserData.Highlight.infomation.fixedBanner, false),
                            LoadFromJson<AcMasterDataRotationBanner>(ObservableUserData.Highlight.infomation.rotationBanner, false),
                            LoadTextFromJson<AcMasterDataInfomation>(TEXT_GROUP_INDEX.INFOMATION, ObservableUserData.Highlight.infomation.textInfomation, false)).Subscribe(
                            _ => { obs.OnNext(Unit.Default); obs.OnCompleted(); },
                            e => {
                                        // エラーがあった
                                        ObservableUserData.LastUpdateInfomation = 0;
                                        // On any error the observable still emits and completes
                                        // normally, so the failure shows only through
                                        // LastUpdateInfomation becoming 0.
                                        obs.OnNext(Unit.Default); obs.OnCompleted();
                                    }
                        );
                    }
                    else
                    {
                        // With no highlight information there is nothing to refresh, so it
                        // completes immediately.
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }
                    return Disposable.Empty;
                });
            }
        }
    }
}
