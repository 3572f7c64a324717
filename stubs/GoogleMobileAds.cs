// Stand-in for the Google Mobile Ads plug-in (banner and interstitial): each call logs its arguments; no ad is fetched or shown, and an interstitial counts as loaded 1 s after LoadAd.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

		readonly string name;

		AdSize(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public class BannerView
	{
		readonly string adUnitId;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			Debug.Log("BannerView(" + adUnitId + ", " + adSize + ", " + position + ")");
		}

		public void LoadAd(AdRequest request) { Debug.Log("BannerView(" + adUnitId + ").LoadAd()"); }

		public void Show() { Debug.Log("BannerView(" + adUnitId + ").Show()"); }

		public void Hide() { Debug.Log("BannerView(" + adUnitId + ").Hide()"); }

		public void Destroy() { Debug.Log("BannerView(" + adUnitId + ").Destroy()"); }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		float loadedAt = float.PositiveInfinity;   // a load takes a second of real time; showing uses the ad up

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
			Debug.Log("InterstitialAd(" + adUnitId + ")");
		}

		public void LoadAd(AdRequest request)
		{
			loadedAt = Time.realtimeSinceStartup + 1f;
			Debug.Log("InterstitialAd(" + adUnitId + ").LoadAd()");
		}

		public bool IsLoaded() { return Time.realtimeSinceStartup >= loadedAt; }

		public void Show()
		{
			Debug.Log("InterstitialAd(" + adUnitId + ").Show()" + (IsLoaded() ? "" : ": not loaded, nothing shown"));
			loadedAt = float.PositiveInfinity;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }
}
