// Stand-in for the Google Mobile Ads plugin's ad service, not the plugin itself: the part that
// src/GoogleMobileAds does not hold, written from AdsManager's calls. A load is answered a second of
// frames after it was asked: it succeeds while the network is reachable and fails with "Network Error"
// while it is not. Showing an ad prints it and raises the plugin's events; the game's own handlers
// do the rest.
#pragma warning disable CS0067 // events the plugin raises on what this stand-in leaves out (leaving the app, opening or closing a banner)
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddKeyword(string keyword) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	/// <summary>The service as the running game reaches it: answers loads on the game's frames.</summary>
	internal class AdService : MonoBehaviour
	{
		static AdService current;
		internal readonly RewardBasedVideoAd video = new RewardBasedVideoAd();
		readonly List<KeyValuePair<float, Action>> answers = new List<KeyValuePair<float, Action>>();

		internal static AdService Current
		{
			get
			{
				if (!current)
					current = new GameObject("Ad service").AddComponent<AdService>();
				return current;
			}
		}

		internal static void Load(Action loaded, Action<AdFailedToLoadEventArgs> failed)
		{
			Current.answers.Add(new KeyValuePair<float, Action>(Time.time + 1, () =>
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
					failed(new AdFailedToLoadEventArgs { Message = "Network Error" });
				else
					loaded();
			}));
		}

		void Update()
		{
			for (int i = 0; i < answers.Count;)
			{
				if (answers[i].Key > Time.time)
				{
					i++;
					continue;
				}
				Action answer = answers[i].Value;
				answers.RemoveAt(i);
				answer();
			}
		}
	}

	public class BannerView
	{
		readonly Enum position;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		/// <summary>AdPosition stands in the game's part of the plugin, which this assembly can't see.</summary>
		public BannerView(string adUnitId, AdSize adSize, Enum position)
		{
			this.position = position;
		}

		public void LoadAd(AdRequest request) => AdService.Load(() => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
		public void Show() => Console.WriteLine("ad: banner shown at " + position);
		public void Hide() => Console.WriteLine("ad: banner hidden");
		public void Destroy() => Console.WriteLine("ad: banner removed");
	}

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) => AdService.Load(() =>
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}, e => OnAdFailedToLoad?.Invoke(this, e));

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine("ad: interstitial shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() => loaded = false;
	}

	public class RewardBasedVideoAd
	{
		bool loaded;

		public static RewardBasedVideoAd Instance => AdService.Current.video;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		internal RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId) => AdService.Load(() =>
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}, e => OnAdFailedToLoad?.Invoke(this, e));

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine("ad: rewarded video played");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
