/*
 * Drives the lucky-spin wheel through its ad-gated spins, its twelve prizes, its spin sound and a
 * calibration spin. It checks coins, boosters, popups and logged ad calls. Most steps run 10 to 15
 * seconds of frames so that a spin, its ad and its result popup can finish. Angle reads the
 * wheel's raw z rotation, which is not folded into 0 to 360.
 */
using System.Linq;
using GameVanilla.Game.Scenes;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LuckySpinTests : SceneTest {
	float Angle { get { return scene.wheel.gameObject.transform.rotation.eulerAngles.z; } }

	[Fact]
	public void OpeningInitialisesAdMobAndPreloadsAVideo() {
		Open();
		Assert.Contains("Google Mobile Ads initialised for " + AdsGoogleConfig.appId, log.ToString());
		Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
	}

	[Fact]
	public void WatchedAdsAlternateNetworksAndEachDrawsAPrize() {
		Open();
		PlayerLoop.Reset(); // a scene change destroys the wheel; the shared ad must not keep calling it
		Open();
		Random.InitState(3); // draws items 2 and 7: 300 and 200 coins
		scene.wheel.SpinAction();
		PlayerLoop.Run(15);
		Assert.Contains("Unity Ads", log.ToString());
		// The first spin's ad comes from Unity Ads, not AdMob.
		Assert.DoesNotContain("HandleRewardBasedVideoOpened", log.ToString());
		Assert.Equal(300, Coins);
		scene.wheel.SpinAction();
		PlayerLoop.Run(15);
		// Splitting the log on a phrase and subtracting 1 counts its occurrences. The second spin
		// must open exactly one AdMob video, and the coins grow by 200 to 500.
		Assert.Equal(1, log.ToString().Split("HandleRewardBasedVideoOpened").Length - 1);
		Assert.Equal(500, Coins);
		// After the AdMob video plays, another one has been requested and loaded.
		Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
	}

	[Fact]
	public void AdMobTurnWithNoVideoFallsBackToUnityAndRequestsAnother() {
		// The AdMob preload at Open fails because fill is false. Turning fill back on lets the
		// later request succeed, yet both spins are expected to use Unity Ads.
		RewardBasedVideoAd.fill = false;
		Open();
		RewardBasedVideoAd.fill = true;
		scene.wheel.SpinAction();
		PlayerLoop.Run(15);
		scene.wheel.SpinAction();
		PlayerLoop.Run(15);
		Assert.Equal(2, log.ToString().Split("Unity Ads").Length - 1);
		Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
	}

	[Fact]
	public void OfflineSkippedOrWhileSpinningTapsGiveNothing() {
		Open();
		Application.internetReachability = NetworkReachability.NotReachable;
		// The offline tap must show no ad. The skipped ad is shown once but pays no item.
		scene.wheel.SpinAction();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Advertisement.result = ShowResult.Skipped;
		scene.wheel.SpinAction();
		PlayerLoop.Run(15);
		Assert.Equal(1, log.ToString().Split("Unity Ads").Length - 1);
		Assert.DoesNotContain("item Id", log.ToString());
		Advertisement.result = ShowResult.Finished;
		Random.InitState(4); // draws item 9 (five of booster 3), then item 11 (5000 coins)
		scene.wheel.SpinAction();
		// The second tap comes after only one second, while the wheel still turns, so it must be
		// ignored. Only the five boosters are paid and coins stay at 0.
		PlayerLoop.Run(1);
		scene.wheel.SpinAction();
		PlayerLoop.Run(15);
		Assert.Equal(5, PlayerPrefs.GetInt("num_boosters_3"));
		Assert.Equal(0, Coins);
	}

	[Fact]
	public void EachSegmentPaysItsPrizeAndRefreshesItems() {
		// coins, then boosters 0..3 (from 10, 20, 30, 40) as the shop and game scene show them, then the result popup
		string[] prizes = {
			"100 10 20 30 40 ", "0 10 20 30 40 Miss", "300 10 20 30 40 ", "0 10 20 30 41 X1", "0 10 20 30 40 Miss", "0 10 21 30 40 X1",
			"0 11 20 30 40 X1", "200 10 20 30 40 ", "0 10 20 31 40 X1", "0 10 20 30 45 X5", "0 10 20 30 40 Miss", "5000 10 20 30 40 "
		};
		// Each row is one segment, traced as coins, then boosters 0 to 3, then the result text.
		// For example, row 9 adds 5 to booster 3, taking it from 40 to 45, and shows X5.
		Open();
		GameScene game = new GameObject("GameScene").AddComponent<GameScene>();
		for (int item = 0; item < prizes.Length; item++) {
			// Prefs are reset and the boosters reseeded to 10, 20, 30 and 40 every round, so each
			// row starts from the same state with 0 coins.
			PlayerPrefs.DeleteAll();
			for (int booster = 0; booster < 4; booster++) {
				PlayerPrefs.SetInt("num_boosters_" + booster, 10 * (booster + 1));
			}
			scene.resultText.text = "";
			scene.wheel.startWheel(item);
			PlayerLoop.Run(10);
			string shown = string.Join(" ", scene.shop.lblBoosters.Select(label => label.text));
			Assert.Equal(prizes[item], Coins + " " + shown + " " + scene.resultText.text);
			// The game scene's booster counts must match the shop labels, so both are refreshed
			// after a prize.
			Assert.Equal(shown, string.Join(" ", game.boosters));
			// The result popup is open exactly when a text was shown; coin rows leave it closed.
			// It must then close within two more seconds.
			Assert.Equal(scene.resultText.text != "", scene.resultPopup.activeSelf);
			PlayerLoop.Run(2);
			Assert.False(scene.resultPopup.activeSelf);
		}
		// The money label keeps the last coin prize, which is 5000 from segment 11.
		Assert.Equal("+5000", scene.moneyText.text);
	}

	[Fact]
	public void SpinSoundFollowsTheSpeed() {
		Open();
		scene.wheel.startWheel(0);
		PlayerLoop.Run(1);
		// One second in, at full speed, the volume is 1 and the pitch is 3.
		Assert.Equal(1f, scene.wheel.FidgetSound.volume);
		Assert.Equal(3f, scene.wheel.FidgetSound.pitch);
		PlayerLoop.Run(7);
		// Speed is |angularVelocity| / 70; for example, 35°/s gives 0.5 for both volume and pitch.
		// By 13 seconds the sound has stopped.
		float speed = Mathf.Abs(scene.wheel._rigbody.angularVelocity) / 70;
		Assert.InRange(speed, 0.01f, 0.99f);
		Assert.Equal(speed, scene.wheel.FidgetSound.volume);
		Assert.Equal(speed, scene.wheel.FidgetSound.pitch);
		PlayerLoop.Run(5);
		Assert.False(scene.wheel.FidgetSound.isPlaying);
	}

	[Fact]
	public void CalibrationSpinsFromZeroAndPaysNothing() {
		Open();
		scene.wheel.SpinWithForce(-1600);
		PlayerLoop.Run(15);
		float angle = Angle;
		// A spin with force -1600 must move the wheel. The second identical spin must stop at the
		// same angle, so each calibration spin starts from zero and pays no coins and shows no
		// result.
		Assert.NotEqual(0f, angle);
		scene.wheel.SpinWithForce(-1600);
		PlayerLoop.Run(15);
		Assert.Equal(angle, Angle);
		Assert.Equal(0, Coins);
		Assert.Equal("", scene.resultText.text);
	}
}
