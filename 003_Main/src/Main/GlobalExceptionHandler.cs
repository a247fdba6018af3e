using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Main
{
	/// <summary>
	/// Keeps the exceptions the engine logs (Application.logMessageReceived) and reports them to the
	/// server (ReqSendErrorReport) once MainControl is logged in and calls TrySendCachedErrorReport.
	/// It lives with the system objects kept across scenes.
	/// </summary>
	public class GlobalExceptionHandler : Singleton<GlobalExceptionHandler>
	{
		private readonly List<string> m_cachedErrors = new List<string>();
		private bool m_sending = false;

		protected override void Awake()
		{
			base.Awake();
			Application.logMessageReceived += OnLogMessageReceived;
		}

		protected override void OnDestroy()
		{
			Application.logMessageReceived -= OnLogMessageReceived;
			base.OnDestroy();
		}

		private void OnLogMessageReceived(string aCondition, string aStackTrace, LogType aType)
		{
			if (aType == LogType.Exception)
			{
				CacheError(aCondition + "\n" + aStackTrace);
			}
		}

		public void CacheError(string aError)
		{
			m_cachedErrors.Add(aError);
		}

		/// <summary>Sends the cached errors in one report, an ErrorReport each; they are dropped once the server has taken it.</summary>
		public void TrySendCachedErrorReport()
		{
			if (m_sending || m_cachedErrors.Count == 0)
			{
				return;
			}
			m_sending = true;
			int count = m_cachedErrors.Count;
			var req = new message.ReqSendErrorReport();
			foreach (string error in m_cachedErrors)
			{
				req.errorReport.Add(new structure.ErrorReport { text = error });
			}
			Network.WebSocket.ObservableSocket.Request(req).Subscribe(_ =>
			{
				m_cachedErrors.RemoveRange(0, Mathf.Min(count, m_cachedErrors.Count));
				m_sending = false;
			}, e =>
			{
				m_sending = false;
			});
		}
	}
}
