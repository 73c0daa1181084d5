/*
 * Keeps a rewarded video loaded and shows it on request. The action given to Show runs from the
 * reward callback once the video has been watched. The next video is loaded when one closes, and
 * a failed load is retried after retryInterval seconds. The video is one for the whole app, so the
 * handlers are taken off again when this object goes.
 */
using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

public class MovieAdLoader : MonoBehaviour
{
	private static readonly float retryInterval = 3f;

	private static MovieAdLoader instance = null;

	private RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// Set by Show and used once, by the reward of the video it showed.
	/// </summary>
	private Action onRewarded;

	public static MovieAdLoader GetInstance() {
		return instance;
	}

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += HandleRewarded;
		rewardBasedVideo.OnAdClosed += HandleClosed;
		rewardBasedVideo.OnAdFailedToLoad += HandleFailedToLoad;
		LoadAd();
	}

	void OnDestroy() {
		rewardBasedVideo.OnAdRewarded -= HandleRewarded;
		rewardBasedVideo.OnAdClosed -= HandleClosed;
		rewardBasedVideo.OnAdFailedToLoad -= HandleFailedToLoad;
	}

	/// <summary>
	/// Does nothing while no video is loaded.
	/// </summary>
	public void Show(Action onRewarded) {
		if (!rewardBasedVideo.IsLoaded()) {
			return;
		}
		this.onRewarded = onRewarded;
		rewardBasedVideo.Show();
	}

	private void HandleRewarded(object sender, Reward args) {
		Action action = onRewarded;
		onRewarded = null;
		if (action != null) {
			action.Invoke();
		}
	}

	private void HandleClosed(object sender, EventArgs args) {
		LoadAd();
	}

	private void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		StartCoroutine(DelayMethod(retryInterval, LoadAd));
	}

	private void LoadAd() {
		AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
		rewardBasedVideo.LoadAd(request, "YOUR_REWARDED_VIDEO_AD_UNIT_ID");
	}

	private IEnumerator DelayMethod(float waitTime, Action action) {
		yield return new WaitForSeconds(waitTime);
		action.Invoke();
	}
}
