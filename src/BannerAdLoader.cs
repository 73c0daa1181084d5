/*
 * Keeps two banner views at the bottom of the screen: a standard-size footer and a
 * medium-rectangle banner for loading screens. Awake creates and hides both, and each starts
 * loading an ad at once; a second loader destroys itself without creating any, and OnDestroy
 * destroys the views. Show and Hide only toggle visibility and a showing flag. When the
 * subscription edition is detected, nothing is created and every public call returns early, so the
 * null banners are never touched. After each hide the banner requests a new ad so the next Show
 * has fresh content, and any failed load is retried after retryInterval seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BannerAdLoader : MonoBehaviour
{
	public enum Type
	{
		Footer,
		Loading
	}

	private static readonly string testBannerAdId = "ca-app-pub-3940256099942544/6300978111";

	private static readonly float retryInterval = 3f;

	private static BannerAdLoader instance;

	private GoogleMobileAds.Api.BannerView _footer;

	private GoogleMobileAds.Api.BannerView _loading;

	private bool _isLoadingShowing;

	private bool _isFooterShowing;

	private UnityAction _onClose;

	private bool _needsProcessClosed;

	public static BannerAdLoader GetInstance()
	{
		return BannerAdLoader.instance;
	}

	private void Awake()
	{
		if (BannerAdLoader.instance == null)
		{
			BannerAdLoader.instance = this;
		}
		else if (BannerAdLoader.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		if (SmartPassUtil.IsSmartPassApp())
		{
			return;
		}
		this._footer = this.CreateBanner(BannerAdLoader.Type.Footer);
		this._footer.Hide();
		this._loading = this.CreateBanner(BannerAdLoader.Type.Loading);
		this._loading.Hide();
	}

	private void OnDestroy()
	{
		if (this._footer != null)
		{
			this._footer.Destroy();
		}
		if (this._loading != null)
		{
			this._loading.Destroy();
		}
	}

	public void Show(BannerAdLoader.Type type)
	{
		if (SmartPassUtil.IsSmartPassApp())
		{
			return;
		}
		if (type != BannerAdLoader.Type.Footer)
		{
			if (type == BannerAdLoader.Type.Loading)
			{
				this._isLoadingShowing = true;
				this._loading.Show();
			}
		}
		else
		{
			this._isFooterShowing = true;
			this._footer.Show();
		}
	}

	public void Hide(BannerAdLoader.Type type)
	{
		if (SmartPassUtil.IsSmartPassApp())
		{
			return;
		}
		if (type != BannerAdLoader.Type.Footer)
		{
			if (type == BannerAdLoader.Type.Loading)
			{
				// Hide acts only when the flag is set, so a Hide without an earlier Show does not
				// start an extra reload.
				if (this._isLoadingShowing)
				{
					this._loading.Hide();
					this._loading.LoadAd(this.BuildRequest());
					this._isLoadingShowing = false;
				}
			}
		}
		else if (this._isFooterShowing)
		{
			this._footer.Hide();
			this._footer.LoadAd(this.BuildRequest());
			this._isFooterShowing = false;
		}
	}

	/// <summary>
	/// Runs action once after waitTime seconds; the coroutine stops if this component's object is
	/// disabled or destroyed first.
	/// </summary>
	private IEnumerator DelayMethod(float waitTime, Action action)
	{
		yield return new WaitForSeconds(waitTime);
		action();
	}

	private GoogleMobileAds.Api.BannerView CreateBanner(BannerAdLoader.Type type)
	{
		string unitId = this.GetBannerUnitId(type);
		GoogleMobileAds.Api.AdSize size = this.GetAdSize(type);
		GoogleMobileAds.Api.AdPosition position = this.GetAdPosition(type);
		GoogleMobileAds.Api.BannerView banner = new GoogleMobileAds.Api.BannerView(unitId, size, position);
		// Retries have no limit, and each runs 3 seconds after the failure that caused it.
		banner.OnAdFailedToLoad += delegate(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
		{
			base.StartCoroutine(this.DelayMethod(BannerAdLoader.retryInterval, delegate
			{
				banner.LoadAd(this.BuildRequest());
			}));
		};
		banner.LoadAd(this.BuildRequest());
		return banner;
	}

	private string GetBannerUnitId(BannerAdLoader.Type type)
	{
		if (type == BannerAdLoader.Type.Footer)
		{
			return "YOUR_FOOTER_AD_UNIT_ID";
		}
		if (type != BannerAdLoader.Type.Loading)
		{
			return "unused";
		}
		return "YOUR_LOADING_AD_UNIT_ID";
	}

	private GoogleMobileAds.Api.AdSize GetAdSize(BannerAdLoader.Type type)
	{
		if (type == BannerAdLoader.Type.Footer)
		{
			return GoogleMobileAds.Api.AdSize.Banner;
		}
		if (type != BannerAdLoader.Type.Loading)
		{
			return GoogleMobileAds.Api.AdSize.Banner;
		}
		return GoogleMobileAds.Api.AdSize.MediumRectangle;
	}

	private GoogleMobileAds.Api.AdPosition GetAdPosition(BannerAdLoader.Type type)
	{
		return GoogleMobileAds.Api.AdPosition.Bottom;
	}

	private GoogleMobileAds.Api.AdRequest BuildRequest()
	{
		// A new request is built for every load, including retries and reloads after a hide.
		return new GoogleMobileAds.Api.AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
	}
}
