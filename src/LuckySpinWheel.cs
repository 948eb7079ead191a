/*
 * Runs a prize wheel that the player spins by watching a rewarded video. SpinAction chooses
 * between a Unity Ads video and a Google Mobile Ads rewarded video; a finished or rewarded view
 * calls SpinLuckySpin, which draws a weighted random prize index and hands it to startWheel.
 * startWheel applies that index's torque to the Rigidbody2D, Update fades the spin sound with the
 * wheel's speed and calls finishWheel once the wheel stops, and finishWheel pays out the prize
 * stored in _curSpinItem. isWheel is the shared flag that blocks a second spin until the first has
 * paid out.
 */
using System;
using System.Collections;
using GameVanilla.Core;
using GameVanilla.Game.Scenes;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LuckySpinWheel : MonoBehaviour {
	/// <summary>
	/// True from a taken spin until finishWheel; while set, startWheel ignores new requests and
	/// Update keeps polling the wheel.
	/// </summary>
	private bool isWheel = false;
	public Rigidbody2D _rigbody;
	public ListGameItemController _listItemGame;
	float force;
	int numbAds = 0;
	/// <summary>
	/// Set while a Unity Ads video is showing so OnShowUnity cannot open a second one before
	/// HandleShowResult runs.
	/// </summary>
	bool isShowAds = false;

	/// <summary>
	/// Per-item odds; their running totals 0.15, 0.25, 0.3 up to 0.97 and 1.0 are the thresholds
	/// written out in SpinLuckySpin.
	/// </summary>
	private float[] luckySpinPecent = new float[] {
		0.15f, 0.1f, 0.05f, 0.1f, 0.05f, 0.1f,
		0.1f, 0.05f, 0.1f, 0.1f, 0.07f, 0.03f
	};
	/// <summary>
	/// Torque for each prize index, from -1710 for item 0 to -1495 for item 11; startWheel resets
	/// rotation, speed and drag first, so spins differ only in this value.
	/// </summary>
	private static float[] luckySpinForce = new float[]{
		-1710, -1690, -1670, -1650, -1630, -1610,
		-1590, -1570, -1555, -1535, -1515, -1495
	};

	private RewardBasedVideoAd rewardBasedVideo;
	int _curSpinItem = 0;
	[SerializeField]
	private GameObject popupResult;
	[SerializeField]
	private Text lblMoneyResult;
	[SerializeField]
	private Image imgItems;
	[SerializeField]
	private Sprite[] listImgItem;
	public AudioSource FidgetSound;
	[SerializeField]
	private GameObject centerSpin;


	// Use this for initialization
	void Start () {
		// Drag 0.4 holds until a spin sets 0.75; Update leaves it at 1 after a stop.
		_rigbody = gameObject.GetComponent<Rigidbody2D>();
		_rigbody.angularDrag = 0.4f;
		string appId = AdsGoogleConfig.appId;

		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(appId);
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		// Called when an ad is shown.
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		// Called when the ad starts to play.
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		// Called when the user should be rewarded for watching a video.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		// Called when the ad click caused the user to leave the application.
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;


		// The first ad is requested at start so it can be loaded by the time SpinAction needs it;
		// HandleRewardBasedVideoClosed requests each later one.
		this.RequestRewardBasedVideo();
	}

	// The ad is shared and outlives this wheel, so its handlers are removed when the wheel goes.
	void OnDestroy () {
		rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
	}

	private void RequestRewardBasedVideo () {
		string adUnitId = AdsGoogleConfig.adUnitIdRewar;
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the rewarded video ad with the request.
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}

	[ContextMenu("start Spin")]
	public void startWheel (int curSpinItem) {
		// Rejects any call while a spin is running.
		if (isWheel) {
			return;
		}
		isWheel = true;
		if (curSpinItem < 0) {
			return;
		}
		// Set only once the spin is taken, so an ignored tap can't change the prize being paid.
		_curSpinItem = curSpinItem;
		
		// Zero rotation and a speed of -1 before the torque make every spin of the same index
		// start from the same state.
		_rigbody.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		force = luckySpinForce [curSpinItem];
		_rigbody.angularVelocity = -1;	
		_rigbody.angularDrag = 0.75f;
		_rigbody.AddTorque(force);
		FidgetSound.Play();
	}


	// Update is called once per frame
	void Update () {
		if (isWheel) {
			// finishWheel runs only when the speed is exactly zero; the lines below still run for
			// that frame, setting volume and pitch to 0.
			if (Mathf.Abs(_rigbody.angularVelocity) == 0f) {
				_rigbody.angularDrag = 1;
				finishWheel();
			}
			float curSpinTorque = _rigbody.angularVelocity;
			// Speed divided by 70 gives volume capped at 1 and pitch capped at 3; for example -140
			// deg/s gives 2, so volume 1 and pitch 2, while -35 gives 0.5 for both.
			float volSpin = Mathf.Abs(curSpinTorque) / 70;
			if(volSpin < 1f) {
				FidgetSound.volume = volSpin;
			} else {
				FidgetSound.volume = 1f;
			}
			if(volSpin > 3f){
				volSpin = 3f;
			}
			FidgetSound.pitch = volSpin;
		}
	}

	private void SpinLuckySpin() {
		// Random.value lies in [0, 1] inclusive, so one branch always matches; for example 0.42
		// falls in (0.4, 0.45] and picks item 4, a miss, and 0.98 picks item 11.
		float wheelPer = UnityEngine.Random.value;
		int spinItem = 0;
		if (wheelPer <= 0.15f) {
			spinItem = 0;
		}else if (wheelPer > 0.15f && wheelPer <= 0.25f) {
			spinItem = 1;
		}else if (wheelPer > 0.25f && wheelPer <= 0.3f) {
			spinItem = 2;
		} else if (wheelPer > 0.3f && wheelPer <= 0.4f) {
			spinItem = 3;
		}else if (wheelPer > 0.4f && wheelPer <= 0.45f) {
			spinItem = 4;
		}else if (wheelPer > 0.45f && wheelPer <= 0.55f) {
			spinItem = 5;
		}else if (wheelPer > 0.55f && wheelPer <= 0.65f) {
			spinItem = 6;
		} else if (wheelPer > 0.65f && wheelPer <= 0.7f) {
			spinItem = 7;
		} else if (wheelPer > 0.7f && wheelPer <= 0.8f) {
			spinItem = 8;
		} else if (wheelPer > 0.8f && wheelPer <= 0.9f) {
			spinItem = 9;
		} else if (wheelPer > 0.9f && wheelPer <= 0.97f) {
			spinItem = 10;
		} else if (wheelPer > 0.97f && wheelPer <= 1f) {
			spinItem = 11;
		}


		Debug.LogError("==> item Id " + spinItem);
		startWheel(spinItem);
	}

	private void finishWheel () {
		gameObject.GetComponent<AudioSource>().Stop();
		isWheel = false;
		int curBooster = 0;
		// Prizes by index: 0, 2, 7 and 11 show money popups of 100, 300, 200 and 5000; 1, 4 and 10
		// show a miss; 3, 5, 6 and 8 add one booster to num_boosters_3, _1, _0 and _2; 9 adds five
		// to num_boosters_3.
		switch (_curSpinItem) {
		case 0:
			BaseGame.MainController.GetInstance().ShowMoneyPopup(100);
			break;
		case 1:
			lblMoneyResult.text = "Miss";
			imgItems.sprite = listImgItem[0];
			popupResult.SetActive(false);
			// The same result popup serves misses and boosters; hidePopupResult closes it two
			// seconds later.
			popupResult.GetComponent<PopupController>().ShowPopup();
			StartCoroutine(hidePopupResult());
			break;
		case 2:
			BaseGame.MainController.GetInstance().ShowMoneyPopup(300);
			break;
		case 3:
			lblMoneyResult.text = "X1";
			imgItems.sprite = listImgItem[1];
			popupResult.SetActive(false);
			popupResult.GetComponent<PopupController>().ShowPopup();
			StartCoroutine(hidePopupResult());
			curBooster = PlayerPrefs.GetInt ("num_boosters_3");
			curBooster += 1;
			PlayerPrefs.SetInt ("num_boosters_3", curBooster);
			GameVanilla.Core.SoundManager.instance.PlaySound ("Win", false);
			break;
		case 4:
			lblMoneyResult.text = "Miss";
			imgItems.sprite = listImgItem[0];
			popupResult.SetActive(false);
			popupResult.GetComponent<PopupController>().ShowPopup();
			StartCoroutine(hidePopupResult());
			break;
		case 5:
			lblMoneyResult.text = "X1";
			imgItems.sprite = listImgItem[2];
			popupResult.SetActive(false);
			popupResult.GetComponent<PopupController>().ShowPopup();
			StartCoroutine(hidePopupResult());
			curBooster = PlayerPrefs.GetInt ("num_boosters_1");
			curBooster += 1;
			PlayerPrefs.SetInt ("num_boosters_1", curBooster);
			GameVanilla.Core.SoundManager.instance.PlaySound ("Win", false);
			break;
		case 6:
			lblMoneyResult.text = "X1";
			imgItems.sprite = listImgItem[3];
			popupResult.SetActive(false);
			popupResult.GetComponent<PopupController>().ShowPopup();
			StartCoroutine(hidePopupResult());
			curBooster = PlayerPrefs.GetInt ("num_boosters_0");
			curBooster += 1;
			PlayerPrefs.SetInt ("num_boosters_0", curBooster);
			GameVanilla.Core.SoundManager.instance.PlaySound ("Win", false);
			break;
		case 7:
			BaseGame.MainController.GetInstance().ShowMoneyPopup(200);
			break;
		case 8:
			lblMoneyResult.text = "X1";
			imgItems.sprite = listImgItem[4];
			popupResult.SetActive(false);
			popupResult.GetComponent<PopupController>().ShowPopup();
			StartCoroutine(hidePopupResult());
			curBooster = PlayerPrefs.GetInt ("num_boosters_2");
			curBooster += 1;
			PlayerPrefs.SetInt ("num_boosters_2", curBooster);
			GameVanilla.Core.SoundManager.instance.PlaySound ("Win", false);
			break;
		case 9:
			lblMoneyResult.text = "X5";
			imgItems.sprite = listImgItem[1];
			popupResult.SetActive(false);
			popupResult.GetComponent<PopupController>().ShowPopup();
			StartCoroutine(hidePopupResult());
			curBooster = PlayerPrefs.GetInt ("num_boosters_3");
			curBooster += 5;
			PlayerPrefs.SetInt ("num_boosters_3", curBooster);
			GameVanilla.Core.SoundManager.instance.PlaySound ("Win", false);
			break;
		case 10:
			lblMoneyResult.text = "Miss";
			imgItems.sprite = listImgItem[0];
			popupResult.SetActive(false);
			popupResult.GetComponent<PopupController>().ShowPopup();
			StartCoroutine(hidePopupResult());
			break;
		case 11:
			BaseGame.MainController.GetInstance().ShowMoneyPopup(5000);
			break;
		}

		// Refreshes the game scene's items if one exists, then the booster list, so new booster
		// counts are shown.
		if (SingletonClass<GameScene>.Instance != null) {
			SingletonClass<GameScene>.Instance.ReloadItem ();
		}
		_listItemGame.SetPurchasableBoostersData();
		FidgetSound.Stop();
	}

	IEnumerator hidePopupResult() {
		yield return new WaitForSeconds(2f);
		popupResult.GetComponent<PopupController>().ClosePopup();
	}

	[ContextMenu("SpinWithForce")]
	public void SpinWithForce (float _force) {
		_rigbody.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		_rigbody.angularVelocity = -1;	
		_rigbody.angularDrag = 0.75f;
		_rigbody.AddTorque(_force);
	}

	public void SpinAction () {
		if (!MPHelper.checkInternetAvail()) {
			return;
		}
		// Even counts show Unity Ads and odd counts the Google video, falling back to Unity and
		// requesting a new Google ad when none is loaded; the count rises on every call even if no
		// ad shows, so calls 0, 1 and 2 go Unity, Google, Unity.
		if (numbAds % 2 == 0) {
			this.OnShowUnity ();
		} else {
			if (this.rewardBasedVideo.IsLoaded ())
				this.rewardBasedVideo.Show ();
			else {
				this.OnShowUnity ();
				this.RequestRewardBasedVideo ();
			}
		}
		numbAds += 1;
	}

	public void OnShowUnity () {
		if (isShowAds)
			return;
		isShowAds = true;
		Debug.LogError ("OnShowUnity");
		// If the placement is not ready, the flag is cleared at once and nothing is shown.
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		}else {
			isShowAds = false;
		}
	}

	private void HandleShowResult (ShowResult result) {
		isShowAds = false;
		// Only a finished video earns a spin; skipped and failed views just log.
		switch (result) {
		case ShowResult.Finished:
			SpinLuckySpin ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	public void HandleRewardBasedVideoLoaded (object sender, EventArgs args) {
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
	}

	public void HandleRewardBasedVideoOpened (object sender, EventArgs args) {
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted (object sender, EventArgs args) {
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed (object sender, EventArgs args) {
		RequestRewardBasedVideo();
	}

	public void HandleRewardBasedVideoRewarded (object sender, Reward args) {
		// The Google reward starts the same weighted spin as a finished Unity video.
		SpinLuckySpin ();
	}

	public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args) {
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}
}
