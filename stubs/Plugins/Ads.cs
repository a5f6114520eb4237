// Stand-ins for the ad networks (not real ad services): each has an ad ready and shows it at once
// to its end; a test's own call can leave one with none. A rewarded video that ends tells the
// game as its callback would, by setting AppSettings.WatchedRewardedVideo.
using System;

public static class UnityAdsHelper
{
	public static bool ready = true;
	public static bool isReady(string zone) { return ready; }
	public static void ShowAd() { Console.WriteLine("Ad: video shown"); }
	public static void ShowAdRewarded()
	{
		Console.WriteLine("Ad: rewarded video shown");
		AppSettings.WatchedRewardedVideo = true;
	}
}

public static class HZInterstitialAd
{
	public static bool ready = true;
	public static bool isAvailable(string tag) { return ready; }
	public static void show(string tag) { Console.WriteLine("Ad: interstitial shown"); }
}

public static class HZIncentivizedAd
{
	public static void show(string tag)
	{
		Console.WriteLine("Ad: incentivized video shown");
		AppSettings.WatchedRewardedVideo = true;
	}
}

public static class AppLovin
{
	public static bool ready = true;
	public static bool IsIncentInterstitialReady() { return ready; }
	public static void LoadRewardedInterstitial() { ready = true; }
	public static void ShowRewardedInterstitial()
	{
		Console.WriteLine("Ad: rewarded interstitial shown");
		AppSettings.WatchedRewardedVideo = true;
	}
}
