/*
 * Connects to Google Play Games through Unity's Social API to sign the player in, report three
 * locally stored values to three leaderboards, open the leaderboard UI and log top scores. Start
 * stores this object as the static instance, keeps it across scene loads and activates the Play
 * Games platform, which makes it Social.Active for the other methods. Every public method except
 * the two properties first checks MPHelper.checkInternetAvail and silently does nothing when it
 * returns false. Sign-in is asynchronous, so a method that finds the player signed out only starts
 * sign-in and does not finish its own work on that call.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;

public class LeaderboardController : MonoBehaviour {
	/// <summary>
	/// True from the start of DoAuthenticate's sign-in until its callback runs; the Post methods
	/// start their own sign-in without setting it.
	/// </summary>
	private bool mAuthenticating;

	// Our singleton instance.
	static LeaderboardController instance = null;
	/// <summary>
	/// Null until Start runs; each later instance's Start replaces it.
	/// </summary>
	public static LeaderboardController Instance { get { return instance; } }

	/// <summary>
	/// Leaderboard ids passed to Social.ReportScore and the rank queries; DoAuthenticate writes the
	/// same values back.
	/// </summary>
	private string leaderboard_top_star = "LEADERBOARD_ID_STARS";
	private string leaderboard_top_level = "LEADERBOARD_ID_LEVELS";
	private string leaderboard_top_challenge = "LEADERBOARD_ID_CHALLENGE";

	void Start() {
		// Set the singleton instance.
		instance = this;
		DontDestroyOnLoad(gameObject);
		// Offline, the platform is neither configured nor activated here; ActivateGameService can
		// activate it later, but without the configuration built below.
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
		   .Build();

		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
	}

	public void ActivateGameService() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	public  void DoAuthenticate() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		leaderboard_top_star = "LEADERBOARD_ID_STARS";
		leaderboard_top_level = "LEADERBOARD_ID_LEVELS";
		leaderboard_top_challenge = "LEADERBOARD_ID_CHALLENGE";
		// Only do one authentication at a time.
		if (Authenticated || mAuthenticating) {
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		}

		// Success shows up through Social.localUser.authenticated, which Authenticated reads.
		mAuthenticating = true;
		Social.localUser.Authenticate((bool success) => {
			// Cleared on both outcomes so the next call can try again after a failure.
			mAuthenticating = false;
			if (success) {
				Debug.Log("Login Sucess===>" + Social.Active.localUser.authenticated);
			}
			else {
				Debug.Log("Login failed");
			}
		});
	}
	// Property indicating if we are currently authenticating.
	public bool Authenticating {
		get {
			return mAuthenticating;
		}
	}

	/// <summary>
	/// Determines whether this instance is authenticated.
	/// </summary>
	/// <returns><c>true</c> if this instance is authenticated; otherwise, <c>false</c>.</returns>
	public bool Authenticated {
		get {
			return Social.Active.localUser.authenticated;
			}
	}

	public void ShowLeaderboardUI() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		Debug.Log("[ShowLeaderboardUIauthenticated:" + Social.Active.localUser.authenticated);
		// When signed out nothing is shown; sign-in starts instead and the player must call again
		// after it succeeds to see the UI.
		if (Authenticated) {
			((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(null);
		}
		else {
			Debug.Log("[ShowLeaderboardUI]===>Failed, reauthentictae");
			DoAuthenticate();
		}
	}

	//report score leader board
	public void PostHighStar() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		// Signed out: starts a sign-in and returns, so nothing is reported on this call; the value
		// is sent by the next call made while signed in.
		if (Authenticated == false) {
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					Debug.Log("Login Sucess===>" + Social.Active.localUser.authenticated);
				}
				else {
					Debug.Log("Login failed");
				}
			});
			return;
		}
		// PlayerPrefs.GetInt returns 0 for a missing key, so a player with no saved value reports
		// 0.
		int highStar = PlayerPrefs.GetInt("Stars");
		Social.ReportScore(highStar, leaderboard_top_star, (bool success) => {
			if (success) {
				Debug.Log("Update Score Success");
			}
			else {
				Debug.Log("Update Score Fail");
			}
		});                
	}

	public void PostHighLevel() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		if (Authenticated == false) {
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					Debug.Log("Login Sucess===>" + Social.Active.localUser.authenticated);
				}
				else {
					Debug.Log("Login failed");
				}
			});
			return;
		}
		int highLevel = PlayerPrefs.GetInt("next_level");
		Social.ReportScore(highLevel, leaderboard_top_level, (bool success) => {
			if (success) {
				Debug.Log("Update Score Success");
			}
			else {
				Debug.Log("Update Score Fail");
			}
		});
	}


	public void PostHighChallengeScore() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		if (Authenticated == false) {
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					Debug.Log("Login Sucess===>" + Social.Active.localUser.authenticated);
				}
				else {
					Debug.Log("Login failed");
				}
			});
			return;
		}
		int highChallengeLevel = PlayerPrefs.GetInt("next_challenge_level");
		Social.ReportScore(highChallengeLevel, leaderboard_top_challenge, (bool success) => {
			if (success) {
				Debug.Log("Update Score Success");
			}
			else {
				Debug.Log("Update Score Fail");
			}
		});
	}

	public void OnLogOut() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		PlayGamesPlatform.Instance.SignOut();
	}

	public void ShowLeaderBoard() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}

		// While signed out, each Post call starts its own sign-in and ShowLeaderboardUI then calls
		// DoAuthenticate, so one call can begin four sign-in attempts and reports nothing; once
		// signed in, the three reports are sent and the UI opens without waiting for their
		// callbacks.
		PostHighStar();
		PostHighLevel();
		PostHighChallengeScore();
		ShowLeaderboardUI();
	}

	public void GetTopStarRank() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		string leaderboardId = leaderboard_top_star;
		string msg = string.Format("Top score for leaderboard with id: '{0}'", leaderboardId);
		Debug.Log(msg);
		ILeaderboard lb = Social.CreateLeaderboard();
		lb.id = leaderboardId;
		lb.timeScope = TimeScope.AllTime;
		// The success flag is not read; only whether lb.scores has entries decides between logging
		// each entry and logging an error.
		lb.LoadScores(success => {
			IScore[] scores = lb.scores;
			if (scores.Length > 0) {
				foreach (var score in scores) {
					string output = string.Format(
						"User: '{0}'; Score: {1}; Rank: {2}",
						score.userID, score.value, score.rank);
					Debug.Log(output);
				}
			}
			else {
				Debug.LogError("No scores registered");
			}
		});
	}

	public void GetTopLevelRank() {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		string leaderboardId = leaderboard_top_level;
		string msg = string.Format("Top score for leaderboard with id: '{0}'", leaderboardId);
		Debug.Log(msg);
		ILeaderboard lb = Social.CreateLeaderboard();
		lb.id = leaderboardId;
		lb.timeScope = TimeScope.AllTime;
		// Same query as GetTopStarRank for the level leaderboard; the results are only logged, not
		// returned.
		lb.LoadScores(success => {
			IScore[] scores = lb.scores;
			if (scores.Length > 0) {
				foreach (var score in scores) {
					string output = string.Format(
						"User: '{0}'; Score: {1}; Rank: {2}",
						score.userID, score.value, score.rank);
					Debug.Log(output);
				}
			}
			else {
				Debug.LogError("No scores registered");
			}
		});
	}
}
