// Stand-in for the Google Play Games plug-in: each call logs its arguments and, as no service is reached, answers false.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static bool DebugLogEnabled;

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Debug.Log("PlayGamesPlatform.InitializeInstance(" + configuration + ")");
		}

		public static void Activate()
		{
			Debug.Log("PlayGamesPlatform.Activate()");
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform.ReportProgress(" + achievementId + ", " + progress + ") -> false");
			// The callback gets false at once; the real platform answers only after reaching the
			// service.
			callback?.Invoke(false);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class PendingResult<R> { }

	public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}
