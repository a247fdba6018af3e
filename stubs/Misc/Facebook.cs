// Stand-in for the Facebook SDK (Facebook.Unity): there is no Facebook service. Init completes,
// nobody is ever logged in (a login answers with an error), there is no access token, and a canvas
// payment answers with an error (nothing is paid).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IPayResult : IResult
	{
	}

	internal sealed class ErrorResult : ILoginResult, IPayResult
	{
		public ErrorResult(string error) { Error = error; }
		public string Error { get; private set; }
		public bool Cancelled { get { return false; } }
		public string RawResult { get { return string.Empty; } }
	}

	public sealed class AccessToken
	{
		public string TokenString { get; private set; }

		/// <summary>The signed-in user's token: null, nobody is signed in.</summary>
		public static AccessToken CurrentAccessToken
		{
			get { return null; }
		}
	}

	public static class FB
	{
		private static bool s_initialized;

		public static bool IsInitialized
		{
			get { return s_initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			s_initialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (callback != null)
			{
				callback(new ErrorResult("Facebook login is not available."));
			}
		}

		public static void LogOut()
		{
		}

		public static class Canvas
		{
			public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax, string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
			{
				if (callback != null)
				{
					callback(new ErrorResult("Facebook payment is not available: nothing was paid."));
				}
			}
		}
	}
}
