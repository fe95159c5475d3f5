// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in service where Init succeeds, nobody is
// ever logged in and a login attempt comes back with an error; a feed share completes (not
// cancelled) and is printed.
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

	public interface IShareResult : IResult
	{
	}

	public interface ILoginResult : IResult
	{
	}

	public class AccessToken
	{
		/// <summary>Null: nobody is logged in.</summary>
		public static AccessToken CurrentAccessToken { get; private set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			UnityEngine.Debug.LogWarning("Facebook login refused");
			if (callback != null)
			{
				callback(new Result("Facebook login is not available", false, null));
			}
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
			Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			Console.Out.WriteLine("[share] facebook feed: " + linkName + " | " + linkDescription + " | " + link);
			if (callback != null)
			{
				callback(new Result(null, false, "{\"posted\":true}"));
			}
		}

		private class Result : IShareResult, ILoginResult
		{
			public Result(string error, bool cancelled, string rawResult)
			{
				Error = error;
				Cancelled = cancelled;
				RawResult = rawResult;
			}

			public string Error { get; private set; }
			public bool Cancelled { get; private set; }
			public string RawResult { get; private set; }
		}
	}
}
