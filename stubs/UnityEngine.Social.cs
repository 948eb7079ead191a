// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): an in-memory default
// platform whose sign-in always succeeds a frame later, and whose boards keep each user's best score.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Social {
		public static Local Active = new Local();

		public static LocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Active.ReportScore(score, board, callback);
		}

		public static ILeaderboard CreateLeaderboard() {
			return new Leaderboard { platform = Active };
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public enum TimeScope { Today, Week, AllTime }

	public interface IScore {
		string userID { get; }
		long value { get; }
		int rank { get; }
	}

	public interface ILeaderboard {
		string id { get; set; }
		TimeScope timeScope { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	public class LocalUser {
		public string id = "LocalPlayer";
		public bool authenticated;

		/// <summary>
		/// Here the callback runs one frame later through PlayerLoop. Unity's Local platform
		/// authenticates and calls back at once.
		/// </summary>
		public void Authenticate(Action<bool> callback) {
			PlayerLoop.Resume(SignIn(callback));
		}

		IEnumerator SignIn(Action<bool> callback) {
			yield return null;
			authenticated = true;
			callback(true);
		}
	}

	/// <summary>The default platform: boards by id, each user's best score on each.</summary>
	public class Local {
		public LocalUser localUser = new LocalUser();
		protected Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

		/// <summary>
		/// This stub keeps the score and reports true even before sign-in. Unity's Local platform
		/// first requires an authenticated local user.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback) {
			if (!boards.ContainsKey(board)) {
				boards[board] = new Dictionary<string, long>();
			}
			long best;
			if (!boards[board].TryGetValue(localUser.id, out best) || score > best) {
				boards[board][localUser.id] = score;
			}
			callback(true);
		}

		internal IScore[] Scores(string board) {
			if (!boards.ContainsKey(board)) {
				return new IScore[0];
			}
			return boards[board].OrderByDescending(kv => kv.Value).Select((kv, i) => new Score { userID = kv.Key, value = kv.Value, rank = i + 1 }).ToArray();
		}
	}

	class Score : IScore {
		public string userID { get; set; }
		public long value { get; set; }
		public int rank { get; set; }
	}

	class Leaderboard : ILeaderboard {
		internal Local platform;
		public string id { get; set; }
		public TimeScope timeScope { get; set; }
		public IScore[] scores { get; private set; }

		public void LoadScores(Action<bool> callback) {
			scores = platform.Scores(id);
			callback(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {
	public class GameCenterPlatform {
	}
}
