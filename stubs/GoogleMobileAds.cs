// Stand-in for the Google Mobile Ads plug-in (banner and interstitial): each call logs its arguments; no ad is fetched or shown.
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
		bool loaded;   // from LoadAd until shown

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
			Debug.Log("InterstitialAd(" + adUnitId + ")");
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Debug.Log("InterstitialAd(" + adUnitId + ").LoadAd()");
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			Debug.Log("InterstitialAd(" + adUnitId + ").Show()" + (loaded ? "" : ": not loaded, nothing shown"));
			loaded = false;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }
}
