// Stand-in for the Google Play Games plug-in: a Social platform with no server, whose leaderboard UI
// prints the boards to standard output.
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() {
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform : Local {
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
			// This stub drops the configuration. The real plug-in keeps it for the client it
			// creates.
			Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public void ShowLeaderboardUI(string leaderboardId) {
			foreach (string board in boards.Keys.Where(id => leaderboardId == null || id == leaderboardId)) {
				Debug.Log("[Play Games] " + board + ": " + string.Join(", ", Scores(board).Select(s => "#" + s.rank + " " + s.userID + " " + s.value)));
			}
		}

		public void SignOut() {
			localUser.authenticated = false;
		}
	}
}
