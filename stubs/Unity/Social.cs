// Stands in for Unity's Social API and the Google Play Games sign-in: nobody is ever signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> pCallback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long pScore, string pBoard, Action<bool> pCallback);
		void ReportProgress(string pAchievement, double pProgress, Action<bool> pCallback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated => false;
		// Answers in the next frame, as a sign-in service would.
		public void Authenticate(Action<bool> pCallback) => Engine.answers.Add(() => pCallback?.Invoke(false));
	}
}

namespace GooglePlayGames
{
	using UnityEngine.SocialPlatforms;

	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public static PlayGamesPlatform Activate() => Instance;
		public ILocalUser localUser { get; } = new LocalUser();
		/// <summary>
		/// Every report fails at once and both UI calls do nothing, unlike the Play Games plug-in,
		/// which contacts the service.
		/// </summary>
		public void ReportScore(long pScore, string pBoard, Action<bool> pCallback) => pCallback?.Invoke(false);
		public void ReportProgress(string pAchievement, double pProgress, Action<bool> pCallback) => pCallback?.Invoke(false);
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		public static ISocialPlatform Active => GooglePlayGames.PlayGamesPlatform.Instance;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long pScore, string pBoard, Action<bool> pCallback) => Active.ReportScore(pScore, pBoard, pCallback);
		public static void ReportProgress(string pAchievement, double pProgress, Action<bool> pCallback) => Active.ReportProgress(pAchievement, pProgress, pCallback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}
