// Stand-in for UnityEngine.Social (the platform's sign-in and leaderboard service): each call logs its arguments and, as no service is reached, answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore(" + score + ", " + board + ") -> false");
			callback?.Invoke(false);
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social.ShowLeaderboardUI()");
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social.ShowAchievementsUI()");
		}

		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social.localUser.Authenticate() -> false");
				callback?.Invoke(false);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}
