/*
 * Provides a device score computed once from AcMasterDataDevice and then reused, both in memory
 * and in a two-line file under persistentDataPath. GetDeviceScore answers from memory when the
 * cached value is non-negative. Otherwise it reads the file and accepts it only if its first line
 * matches the current asset-bundle metadata hash; failing that it loads the master data, writes
 * the file and stores the score. ClearCache resets memory and deletes the file.
 */
using System;
using System.IO;
using Main.CacheData;
using UniRx;
using UnityEngine;

// 端末情報
public static class ObservableDeviceInfo
{
    // キャッシュファイル名
    private const string DeviceScoreCacheFilename = "device_score.txt";
    
    // 端末スコア
    private static float deviceScoreCache = -1f;
    
    // アセットバンドル変更通知
    private static IDisposable assetChangeSubscription;


    public static UniRx.IObservable<float> GetDeviceScore()
    {
        return Observable.Create<float>(observer =>
        {
            // すでにキャッシュ情報があれば返す
            if (deviceScoreCache >= 0f)
            {
                // Memory hit: emits synchronously and finishes without touching the file or the
                // master data.
                observer.OnNext(deviceScoreCache);
                observer.OnCompleted();

                return null;
            }

            var deviceScoreCachePath = Application.persistentDataPath + "/" + DeviceScoreCacheFilename;

            // Defer delays the file read until subscription and Observable.Start runs it as a
            // separate action; ObserveOnMainThread returns to the main thread before the
            // master-data path.
            return Observable.Defer(() =>
                {
                    return Observable.Start(() =>
                    {
                        // Any exception, such as a file with fewer than two lines or an unparsable
                        // score, leaves the cache at -1 and falls through to the master-data load.
                        try
                        {
                            // ファイルが存在するならば
                            if (File.Exists(deviceScoreCachePath))
                            {
                                var lines = File.ReadAllLines(deviceScoreCachePath);

                                // File layout: line one is the metadata hash at write time, line
                                // two the score. Example: lines "h1" and "0.8" with a current hash
                                // of "h1" give 0.8, while a different hash leaves the cache at -1.
                                var version = lines[0];

                                var nowMetaHash = !string.IsNullOrEmpty(LcAssetBundleLoaderEx.Instance.MetadataHash)
                                    ? LcAssetBundleLoaderEx.Instance.MetadataHash
                                    : string.Empty;

                                // MetaHash変わってない場合、キャッシュから読み込む
                                if (version == nowMetaHash)
                                {
                                    var score = lines[1];
                                    deviceScoreCache = float.Parse(score);
                                }
                            }
                        }
                        catch(Exception e)
                        {
                            // 例外が発生したらキャッシュをクリア
                            deviceScoreCache = -1f;
                        }
                    });
                })
                .ObserveOnMainThread() //MainThread
                .SelectMany(_ =>
                {
                    // The read step carries no value, so the shared static field decides which
                    // path runs.
                    if (deviceScoreCache >= 0f)
                    {
                        return Observable.Return(deviceScoreCache);
                    }
                    return ObservableMasterData.Load<AcMasterDataDevice>()
                        .SelectMany(__ =>
                        {
                            var deviceScore = AcMasterDataDevice.GetScore();

                            return Observable.Defer(() =>
                            {
                                return Observable.Start(() =>
                                {
                                    // キャッシュ書き込み
                                    try
                                    {
                                        // FileMode.Create replaces any existing file. Write errors
                                        // are swallowed and the memory cache is set regardless, so
                                        // later calls skip the file.
                                        using (var fileStream = new FileStream(deviceScoreCachePath, FileMode.Create))
                                        {
                                            using (var streamWriter = new StreamWriter(fileStream))
                                            {
                                                // ファイル1行目
                                                streamWriter.WriteLine(LcAssetBundleLoaderEx.Instance.MetadataHash);
                                                // ファイル2行目
                                                streamWriter.WriteLine(deviceScore);
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                    }

                                    deviceScoreCache = deviceScore;
                                });
                            })
                            .ObserveOnMainThread() //MainThread
                            .SelectMany(___ =>
                            {
                                // Emits the static field, not the local score; they are equal
                                // because it was just assigned.
                                return Observable.Return(deviceScoreCache);
                            });
                        });
                }).Subscribe(observer);
            });
        }
    
    // キャッシュクリア
    public static void ClearCache()
    {
        // Resetting memory and deleting the file makes the next GetDeviceScore compute the score
        // again from master data; a failed delete is ignored.
        deviceScoreCache = -1f;

        var deviceScoreCachePath = Application.persistentDataPath + "/" + DeviceScoreCacheFilename;

        try
        {
            // ファイルが存在するならば
            if (File.Exists(deviceScoreCachePath))
            {
                // ファイル削除
                File.Delete(deviceScoreCachePath);
            }
        }
        catch(Exception e)
        {
        }
    }
}
