using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Xunit;

// The stand-ins' state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from clean prefs, fresh stand-ins and a captured console, and opens the
/// example's scene when it is ready.
/// </summary>
public abstract class SceneTest {
	protected Scene scene;
	protected StringWriter log = new StringWriter();

	protected SceneTest() {
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		File.Delete("PlayerPrefs.txt");
		Social.Active = new Local();
		RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
		RewardBasedVideoAd.fill = true;
		Advertisement.result = ShowResult.Finished;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		SceneManager.loadedScene = null;
		Console.SetOut(log);
	}

	protected void Open() {
		scene = new Scene();
		PlayerLoop.Run(PlayerLoop.step);
	}

	protected static int Coins { get { return PlayerPrefs.GetInt("num_coins"); } }
}
