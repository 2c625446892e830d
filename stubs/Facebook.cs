// Stands in for the Facebook SDK (Facebook.Unity): init and log-in succeed, FB.API answers a post id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool pIsGameShown);
	public delegate void FacebookDelegate<T>(T pResult) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string RawResult { get; }
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult {}
	public interface IGraphResult : IResult {}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public class FBResult : ILoginResult, IGraphResult, IShareResult
	{
		public string RawResult { get; set; }
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string PostId { get; set; }
	}

	public static class FB
	{
		public static bool IsInitialized;
		public static bool IsLoggedIn;
		public static string AppId = "0";
		static int postCount;

		public static void Init(InitDelegate pOnInitComplete = null, HideUnityDelegate pOnHideUnity = null)
		{
			IsInitialized = true;
			pOnInitComplete?.Invoke();
		}

		public static void ActivateApp()
		{
			Debug.Log("FB app activated");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> pPermissions = null, FacebookDelegate<ILoginResult> pCallback = null)
		{
			logIn(pCallback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> pPermissions = null, FacebookDelegate<ILoginResult> pCallback = null)
		{
			logIn(pCallback);
		}

		static void logIn(FacebookDelegate<ILoginResult> pCallback)
		{
			// Permissions are ignored and log-in always succeeds inside the call; the real SDK
			// shows a log-in dialog that can be cancelled or fail.
			IsLoggedIn = true;
			Debug.Log("FB logged in");
			pCallback?.Invoke(new FBResult { RawResult = "{\"user_id\":\"1\"}" });
		}

		public static void API(string pPath, HttpMethod pMethod, FacebookDelegate<IGraphResult> pCallback = null, IDictionary<string, string> pQuery = null)
		{
			request(pPath, pMethod, pCallback);
		}

		public static void API(string pPath, HttpMethod pMethod, FacebookDelegate<IGraphResult> pCallback, WWWForm pForm)
		{
			request(pPath, pMethod, pCallback);
		}

		static void request(string pPath, HttpMethod pMethod, FacebookDelegate<IGraphResult> pCallback)
		{
			// Nothing is sent and the query or form is dropped; every Graph call gets a new post
			// id.
			pCallback?.Invoke(post("FB " + pMethod + " " + pPath));
		}

		public static void ShareLink(Uri pContentURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			callback?.Invoke(post("FB share " + pContentURL));
		}

		// Logs what is posted and answers it a new post id.
		static FBResult post(string pLog)
		{
			postCount++;
			Debug.Log(pLog);
			return new FBResult { RawResult = "{\"id\":\"post_" + postCount + "\"}", PostId = "post_" + postCount };
		}
	}
}
