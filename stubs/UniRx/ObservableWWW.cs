// Stand-in for UniRx: ObservableWWW.GetWWW over the engine's WWW (an HTTP GET in the background);
// the result is delivered on the engine loop's main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class ObservableWWW
	{
		/// <summary>Starts the GET at subscription; emits the finished WWW, or WWWErrorException when it
		/// failed. Disposing the subscription aborts the download. (The engine's WWW takes no headers.)</summary>
		public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
		{
			return Observable.FromMicroCoroutine<WWW>((observer, token) => Fetch(new WWW(url), observer, progress, token));
		}

		static IEnumerator Fetch(WWW www, IObserver<WWW> observer, IProgress<float> progress, CancellationToken token)
		{
			using (www)
			{
				while (!www.isDone)
				{
					if (token.IsCancellationRequested) yield break;
					if (progress != null) progress.Report(www.progress);
					yield return null;
				}
				if (token.IsCancellationRequested) yield break;
				if (progress != null) progress.Report(www.progress);
				if (!string.IsNullOrEmpty(www.error))
				{
					observer.OnError(new WWWErrorException(www));
					yield break;
				}
				observer.OnNext(www);
				observer.OnCompleted();
			}
		}
	}

	public class WWWErrorException : Exception
	{
		public WWW WWW { get; private set; }
		public string RawErrorMessage { get; private set; }

		public WWWErrorException(WWW www) : base(www.error + " " + www.url)
		{
			WWW = www;
			RawErrorMessage = www.error;
		}
	}
}
