/*
 * Turns UnityWebRequest downloads of text, raw bytes and AssetBundles into UniRx observables that
 * run as micro-coroutines. Each coroutine builds a request, adds headers that disable caching,
 * polls it once per frame and aborts it on cancellation. Transport errors and 404 or 500 responses
 * become UnityWebRequestException, with a numeric code chosen by CreateErrorCode from the error
 * text or the status. The AssetBundle path also reports progress. It retries three failure kinds,
 * each with its own counter.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// UnityWebRequest extensions for UniRx.
/// </summary>
public static class ObservableUnityWebRequest
{
    /// <summary>
    /// Asynchronous getting data from server.
    /// </summary>
    public static UniRx.IObservable<string> GetText(string uri)
    {
        // Each subscription runs its own coroutine and sends its own request, and the token is the
        // micro-coroutine's cancellation token.
        return Observable.FromMicroCoroutine<string>(
            (observer, token) => GetTextCoroutine(observer, token, uri));
    }

    /// <summary>
    /// Asynchronous getting data from server.
    /// </summary>
    public static UniRx.IObservable<byte[]> GetBytes(string uri)
    {
        return Observable.FromMicroCoroutine<byte[]>(
            (observer, token) => GetBytesCoroutine(observer, token, uri));
    }

    public static UniRx.IObservable<AssetBundle> GetAssetBundle(
        string uri, uint version, uint crc,
        UniRx.IProgress<float> progressHandler = null)
    {
        return Observable.FromMicroCoroutine<AssetBundle>(
            (observer, token) => GetAssetBundleCoroutine(observer, token, uri, version, crc, progressHandler));
    }

    #region implemtation

    static IEnumerator GetTextCoroutine(UniRx.IObserver<string> observer, CancellationToken token, string uri)
    {
        // The using block disposes the request on every exit, including yield break after
        // cancellation.
        using (var www = UnityWebRequest.Get(uri))
        {
            // The headers must be set before Send, otherwise they would not be part of the
            // request.
            DisableHttpCaching(www);

            var asyncOperation = www.Send();
            while (!asyncOperation.isDone)
            {
                if (token.IsCancellationRequested) { www.Abort(); yield break; }
                yield return null;
            }
            // This recheck ensures that a cancellation arriving on the frame the download finished
            // produces no notification and aborts the request.
            if (token.IsCancellationRequested) { www.Abort(); yield break; }

            // Only 404 and 500 are turned into errors here. Any other status, such as 403 or 503,
            // falls through and its body is emitted as a success.
            if (www.isError)
            {
                observer.OnError(new UnityWebRequestException(CreateErrorMessage(www), CreateErrorCode(www)));
            }
            else if (www.responseCode == 404 || www.responseCode == 500)
            {
                observer.OnError(new UnityWebRequestException(CreateErrorMessage(www, "Server Error"), CreateErrorCode(www)));
            }
            else
            {
                observer.OnNext(www.downloadHandler.text);
                observer.OnCompleted();
            }
        }
    }

    static IEnumerator GetBytesCoroutine(UniRx.IObserver<byte[]> observer, CancellationToken token, string uri)
    {
        using (var www = UnityWebRequest.Get(uri))
        {
            DisableHttpCaching(www);

            var asyncOperation = www.Send();
            while (!asyncOperation.isDone)
            {
                if (token.IsCancellationRequested) { www.Abort(); yield break; }
                yield return null;
            }
            if (token.IsCancellationRequested) { www.Abort(); yield break; }

            if (www.isError)
            {
                observer.OnError(new UnityWebRequestException(CreateErrorMessage(www), CreateErrorCode(www)));
            }
            else if (www.responseCode == 404 || www.responseCode == 500)
            {
                // Unlike the message in GetText, this one includes only the status code, not the
                // URL.
                observer.OnError(new UnityWebRequestException(string.Format("Server error ({0})", www.responseCode), CreateErrorCode(www)));
            }
            else
            {
                observer.OnNext(www.downloadHandler.data);
                observer.OnCompleted();
            }
        }
    }

    static IEnumerator GetAssetBundleCoroutine(UniRx.IObserver<AssetBundle> observer, CancellationToken token, string uri, uint version, uint crc, UniRx.IProgress<float> progressHandler)
    {
        // Each counter allows up to three retries of its own failure kind, so one subscription can
        // send as many as 10 requests: the first one plus 3 + 3 + 3.
        var retryCountForCRCChanged = 0;
        var retryCountForNullAssetBundle = 0;
        var retryCountForReceivedNoData = 0;

        while (true) // retry loop
        {
            // A new request is built on each pass, and continue leaves the using block, so the
            // previous request is disposed before the next one is sent.
            using (var www = UnityWebRequest.GetAssetBundle(uri, version, crc))
            {
                DisableHttpCaching(www);

                var asyncOperation = www.Send();
                if (progressHandler != null)
                {
                    while (!asyncOperation.isDone)
                    {
                        if (token.IsCancellationRequested) { www.Abort(); yield break; }
                        try
                        {
                            // A negative progress reading is reported as 0. If the handler throws,
                            // the stream ends with that exception, and the request is disposed
                            // without being aborted.
                            progressHandler.Report(Mathf.Max(0, www.downloadProgress)); // report the download progress
                        }
                        catch (Exception ex)
                        {
                            observer.OnError(ex); // error of reporting progress returns
                            yield break;
                        }
                        yield return null; // wait for next start
                    }
                }
                else
                {
                    while (!asyncOperation.isDone)
                    {
                        if (token.IsCancellationRequested) { www.Abort(); yield break; }
                        yield return null; // wait for next start
                    }
                }

                // Here cancellation uses break rather than yield break. Either way the loop ends
                // and nothing is sent to the observer.
                if (token.IsCancellationRequested) { www.Abort(); break; }

                if (www.isError)
                {
                    // The error text is matched by prefix first, then the counter is checked. Once
                    // three retries of a kind are used up, the error falls through to OnError.
                    if (www.error.StartsWith("Unable to write data") && retryCountForCRCChanged < 3)
                    {
                        retryCountForCRCChanged++;
                        continue; // retry
                    }
                    if (www.error.StartsWith("Received no data in response") && retryCountForReceivedNoData < 3)
                    {
                        retryCountForReceivedNoData++;
                        continue; // retry
                    }

                    // Any error text not matched above, or one whose retries are exhausted, ends
                    // the stream with the code from CreateErrorCode.
                    observer.OnError(new UnityWebRequestException(CreateErrorMessage(www), CreateErrorCode(www)));
                    break; // stop retry loop
                }
                else if (www.responseCode == 404 || www.responseCode == 500)
                {
                    observer.OnError(new UnityWebRequestException(string.Format("Server error ({0})", www.responseCode), CreateErrorCode(www)));
                    break; // stop retry loop
                }
                else
                {
                    if (progressHandler != null)
                    {
                        try
                        {
                            // After a successful transfer, the final progress is reported once
                            // more without the clamp to 0.
                            progressHandler.Report(www.downloadProgress);
                        }
                        catch (Exception ex)
                        {
                            observer.OnError(ex); // error of reporting progress returns
                            break;
                        }
                    }

                    // A null result despite a successful transfer is retried up to three times
                    // before failing with NULL_ASSETBUNDLE, a code that CreateErrorCode never
                    // returns.
                    var assetBundle = DownloadHandlerAssetBundle.GetContent(www);
                    if (assetBundle == null)
                    {
                        if (retryCountForNullAssetBundle < 3)
                        {
                            retryCountForNullAssetBundle++;
                            continue; // retry
                        }
                        else
                        {
                            observer.OnError(new UnityWebRequestException(CreateErrorMessage(www, "AssetBundle is null."), UnityWebRequestException.UNITY_WEB_REQUEST_ERROR_NULL_ASSETBUNDLE));
                            break; // stop retry loop
                        }
                    }

                    observer.OnNext(assetBundle);
                    observer.OnCompleted();
                    break; // stop retry loop
                }
            } // using(var www =
        } // while(true)
    }

    /// <summary>
    /// isError is checked first, and the prefix of the error text picks code 2, 3 or 5. Without an
    /// error, a 404 or 500 gives 4. Anything else gives ETC (0), including an unrecognised error
    /// text. For example, "Cannot resolve destination host..." maps to 5.
    /// </summary>
    static int CreateErrorCode(UnityWebRequest www)
    {
        if (www.isError)
        {
            if (www.error.StartsWith("Unable to write data"))
            {
                // no space
                // request.assetBundle is null  
                return UnityWebRequestException.UNITY_WEB_REQUEST_ERROR_UNABLE_TO_WRITE_DATA;
            }
            else if (www.error.StartsWith("Received no data in response"))
            {
                // Malformed HTTP Response (temporary issues?)
                return UnityWebRequestException.UNITY_WEB_REQUEST_ERROR_RECEIVED_NO_DATA;
            }
            else if (www.error.StartsWith("Cannot resolve destination host"))
            {
                // no network
                // request.assetBundle is null  
                return UnityWebRequestException.UNITY_WEB_REQUEST_ERROR_CANNOT_RESOLVE_HOST;
            }
        }
        else
        {
            if (www.responseCode == 404 || www.responseCode == 500)
            {
                return UnityWebRequestException.UNITY_WEB_REQUEST_ERROR_SERVER_ERROR;
            }
        }
        // case.invalid assetBundle === file broken
        // Everything else is not working.

        return UnityWebRequestException.UNITY_WEB_REQUEST_ERROR_ETC;
    }

    static string CreateErrorMessage(UnityWebRequest www)
    {
        return string.Format("{0}, Url:{1}, Response Code:{2}", www.error, www.url, www.responseCode);
    }

    static string CreateErrorMessage(UnityWebRequest www, string message)
    {
        return string.Format("{0}, Url:{1}, Response Code:{2}", message, www.url, www.responseCode);
    }

    /// <summary>
    /// These three headers ask servers and caches not to reuse stored copies, so each call fetches
    /// fresh data.
    /// </summary>
    static void DisableHttpCaching(UnityWebRequest www)
    {
        www.SetRequestHeader("Cache-Control", "max-age=0, no-cache, no-store, must-revalidate");
        www.SetRequestHeader("Pragma", "no-cache");
        www.SetRequestHeader("Expires", "0");
    }

    #endregion
}

/// <summary>
/// ErrorCode holds one of the UNITY_WEB_REQUEST_ERROR_* constants, and every constructor defaults
/// it to ETC (0). Callers can switch on the code instead of parsing Message.
/// </summary>
public class UnityWebRequestException : Exception
{
    public const int UNITY_WEB_REQUEST_ERROR_ETC = 0;
    public const int UNITY_WEB_REQUEST_ERROR_NULL_ASSETBUNDLE = 1;
    public const int UNITY_WEB_REQUEST_ERROR_UNABLE_TO_WRITE_DATA = 2;
    public const int UNITY_WEB_REQUEST_ERROR_RECEIVED_NO_DATA = 3;
    public const int UNITY_WEB_REQUEST_ERROR_SERVER_ERROR = 4;
    public const int UNITY_WEB_REQUEST_ERROR_CANNOT_RESOLVE_HOST = 5;

    /// <summary>
    /// The code is set only by the constructors and cannot be changed afterwards.
    /// </summary>
    public int ErrorCode { get; private set; }

    public UnityWebRequestException(int errorCode = UNITY_WEB_REQUEST_ERROR_ETC)
    {
        ErrorCode = errorCode;
    }

    public UnityWebRequestException(string message, int errorCode = UNITY_WEB_REQUEST_ERROR_ETC)
        : base(message)
    {
        ErrorCode = errorCode;
    }

    public UnityWebRequestException(string message, Exception innerException, int errorCode = UNITY_WEB_REQUEST_ERROR_ETC)
        : base(message, innerException)
    {
        ErrorCode = errorCode;
    }
}
