/*
 * Drives the scene's leaderboard controller against the in-memory social platform. It checks
 * activation, sign-in, posting of the saved bests and the logged ranks. SignIn starts
 * authentication and runs one frame, because the platform finishes sign-in a frame later. Seed
 * saves stars 42, level 7 and challenge level 3, and Best reads a board's top score, or -1 when
 * the board is empty.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class LeaderboardTests : SceneTest {
	LeaderboardController Play { get { return scene.leaderboard; } }

	void SignIn() {
		Play.DoAuthenticate();
		PlayerLoop.Run(PlayerLoop.step);
	}

	void Seed() {
		PlayerPrefs.SetInt("Stars", 42);
		PlayerPrefs.SetInt("next_level", 7);
		PlayerPrefs.SetInt("next_challenge_level", 3);
	}

	static long Best(string board) {
		// The platform fills scores before LoadScores returns, sorted high to low, so the first
		// entry is the board's best.
		ILeaderboard leaderboard = Social.CreateLeaderboard();
		leaderboard.id = board;
		leaderboard.LoadScores(success => { });
		return leaderboard.scores.Length == 0 ? -1 : leaderboard.scores[0].value;
	}

	[Fact]
	public void LaunchOnlineActivatesPlayGames() {
		Open();
		Assert.IsType<PlayGamesPlatform>(Social.Active);
	}

	[Fact]
	public void LaunchOfflineActivatesOnlyWhenActivatedOnline() {
		// While offline, ActivateGameService is expected to leave the default platform active;
		// once back online it should switch to Play Games.
		Application.internetReachability = NetworkReachability.NotReachable;
		Open();
		Play.ActivateGameService();
		Assert.IsNotType<PlayGamesPlatform>(Social.Active);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Play.ActivateGameService();
		Assert.IsType<PlayGamesPlatform>(Social.Active);
	}

	[Fact]
	public void OfflineEveryEntryReturnsAtOnce() {
		Seed();
		Open();
		SignIn();
		Application.internetReachability = NetworkReachability.NotReachable;
		// The log is cleared so that the empty-log check covers only the calls made offline. None
		// of them may log, and OnLogOut must leave the player signed in.
		log.GetStringBuilder().Clear();
		Play.OnLogOut();
		Play.ShowLeaderBoard();
		Play.GetTopStarRank();
		Play.GetTopLevelRank();
		PlayerLoop.Run(1);
		Assert.Equal("", log.ToString());
		Assert.True(Play.Authenticated);
	}

	[Fact]
	public void SignInRunsOneAtATime() {
		Open();
		Play.DoAuthenticate();
		// A second DoAuthenticate during sign-in must log the repeated-call message and not start
		// another sign-in.
		Assert.True(Play.Authenticating);
		Play.DoAuthenticate();
		Assert.Contains("Ignoring repeated call", log.ToString());
		PlayerLoop.Run(PlayerLoop.step);
		Assert.True(Play.Authenticated);
		Assert.False(Play.Authenticating);
	}

	[Fact]
	public void PostsTheSavedBestsOrSignsInFirst() {
		Seed();
		Open();
		Play.PostHighStar();
		// While signed out, the post leaves the board empty. The frame that runs next finishes the
		// sign-in that this call started, so the later posts land.
		Assert.Equal(-1, Best("LEADERBOARD_ID_STARS"));
		PlayerLoop.Run(PlayerLoop.step);
		Play.PostHighStar();
		Play.PostHighLevel();
		Play.PostHighChallengeScore();
		Assert.Equal(42, Best("LEADERBOARD_ID_STARS"));
		Assert.Equal(7, Best("LEADERBOARD_ID_LEVELS"));
		Assert.Equal(3, Best("LEADERBOARD_ID_CHALLENGE"));
	}

	[Fact]
	public void ShowLeaderBoardPostsAllThreeThenShowsThem() {
		Seed();
		Open();
		SignIn();
		Play.ShowLeaderBoard();
		// Each seeded value is posted and ranked #1, since the local player is the only user on
		// each board.
		Assert.Contains("LEADERBOARD_ID_STARS: #1 LocalPlayer 42", log.ToString());
		Assert.Contains("LEADERBOARD_ID_LEVELS: #1 LocalPlayer 7", log.ToString());
		Assert.Contains("LEADERBOARD_ID_CHALLENGE: #1 LocalPlayer 3", log.ToString());
	}

	[Fact]
	public void TopRanksLogEachPostedScore() {
		Seed();
		Open();
		Play.PostHighStar();
		PlayerLoop.Run(PlayerLoop.step);
		Play.PostHighStar();
		Play.PostHighLevel();
		Play.GetTopStarRank();
		Play.GetTopLevelRank();
		// Each rank query is expected to log the user, score and rank for the seeded values 42 and
		// 7.
		Assert.Contains("User: 'LocalPlayer'; Score: 42; Rank: 1", log.ToString());
		Assert.Contains("User: 'LocalPlayer'; Score: 7; Rank: 1", log.ToString());
	}

	[Fact]
	public void SignOutThenLeaderboardSignsInAgainInsteadOfPosting() {
		Seed();
		Open();
		SignIn();
		Play.OnLogOut();
		Assert.False(Play.Authenticated);
		Play.ShowLeaderBoard();
		// After sign-out, ShowLeaderBoard posts nothing and signs in again instead, one frame
		// later.
		Assert.Equal(-1, Best("LEADERBOARD_ID_STARS"));
		PlayerLoop.Run(PlayerLoop.step);
		Assert.True(Play.Authenticated);
	}
}
