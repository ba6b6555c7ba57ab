/*
 * Chooses which ad network serves interstitials and shows ads from it. Start sets up Chartboost
 * and AppLovin with an ad cached, restores the last saved network and Split counter from
 * PlayerPrefsx, starts a coroutine that may replace the network with an integer fetched over the
 * web, and sets up Vungle. ShowInterstitial dispatches on currentNetwork; Split mode alternates
 * between Chartboost and AppLovin using currentAdNum, which is saved when the app pauses. Vungle
 * start and end events mute or restore audio and set the flag that ShowingVideo reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public enum AdNetwork{
	Chartboost=0,
	Alternate=1,
	Split=2,
	Vungle=3,
}
public class AdManager : SingletonScript<AdManager>
{
	/// <summary>
	/// Read by ShowInterstitial; loaded from the "AdNetwork" pref in Start, then possibly replaced
	/// by the fetched value or the Chartboost fallback in SelectNetworkHelper.
	/// </summary>
	AdNetwork currentNetwork;
	/// <summary>
	/// Split mode only: 0 means the next ad tries Chartboost first and 1 means AppLovin first; each
	/// Split call flips it.
	/// </summary>
	int currentAdNum;
	bool showingVideo;
	
	/// <summary>
	/// Minimum seconds between Vungle videos, compared with the seconds since the "Vungle" stamp.
	/// </summary>
	int timeBetweenVideoAds=300;
	string url="http://config.ads.example/games/Interval.txt";
	string url2="http://config.ads.example/games/Interval-Android.txt";
	
	//ios stuff
	string chartboostAppID="YOUR_CHARTBOOST_APP_ID";
	string chartboostAppSig="YOUR_CHARTBOOST_APP_SIGNATURE";
	
	string appLovinKey="YOUR_APPLOVIN_SDK_KEY";
		
	string vungleKey="YOUR_VUNGLE_APP_ID";

	//Android stuff
	string chartboostAppIDAndroid="YOUR_CHARTBOOST_ANDROID_APP_ID";
	string chartboostAppSigAndroid="YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";
	string appLovinKeyAndroid=string.Empty;
	string vungleKeyAndroid="YOUR_VUNGLE_ANDROID_APP_ID";
	
	//amazon stuff
	string chartboostAppIDAmazon="YOUR_CHARTBOOST_AMAZON_APP_ID";
	string chartboostAppSigAmazon="YOUR_CHARTBOOST_AMAZON_APP_SIGNATURE";
	string vungleKeyAmazon="YOUR_VUNGLE_AMAZON_APP_ID";
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
	/// disabled manager.
	/// </summary>
	void OnEnable()
	{
		ChartboostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
		
		VungleAndroidManager.onAdStartEvent += onAdStartEvent;
		VungleAndroidManager.onAdEndEvent += onAdEndEvent;
	}
	
	void OnDisable()
	{
		ChartboostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;
		
		VungleAndroidManager.onAdStartEvent -= onAdStartEvent;
		VungleAndroidManager.onAdEndEvent -= onAdEndEvent;
	}
	
	void Start() {
		
		//Android
		ChartboostAndroid.init(chartboostAppIDAndroid, chartboostAppSigAndroid, true);
		
		ChartboostAndroid.cacheInterstitial();
		
		AppLovin.InitializeSdk();
	 	AppLovin.PreloadInterstitial();
	 	
	 	// The saved choice is used until the fetch below succeeds, or for the whole session if it
	 	// fails.
	 	currentNetwork=(AdNetwork)PlayerPrefsx.GetInt("AdNetwork", (int)AdNetwork.Chartboost);
		currentAdNum=PlayerPrefsx.GetInt("AdNum", 0);
		
	 	StartCoroutine(SelectNetworkHelper(url2));
		
		VungleAndroid.init(vungleKeyAndroid);
	}
	
	/// <summary>
	/// Polls the request once per frame for up to 2.5 seconds of frame time. A failed, timed-out or
	/// non-integer response leaves the current network unchanged.
	/// </summary>
	IEnumerator SelectNetworkHelper(string address)
	{
		WWW www=new WWW(address);
		float submitTimeout=2.5f;
		float timer=0.0f;
		
		while(timer<submitTimeout && !www.isDone)
		{
			timer+=Time.deltaTime;
			
			yield return null;
		}
		
		int networkID;
		// timer<submitTimeout tells completion apart from timeout; for example, text "2" selects
		// Split and is saved, while "7" becomes 0, Chartboost.
		if(www.error==null && timer<submitTimeout && int.TryParse(www.text, out networkID))
		{
			//default
			if(networkID!=0 && networkID!=1 && networkID!=2 && networkID!=3)
			{
				networkID=0;
			}
				
			currentNetwork=(AdNetwork)networkID;
			PlayerPrefsx.SetInt("AdNetwork", networkID);
		}
		
		// The check runs after this wait, giving the AppLovin preload started in Start time to
		// finish. The fallback below is not written to prefs, so the next launch starts from the
		// stored value again.
		yield return new WaitForSeconds(5.0f);
		
		//check if the network selected can find an ad; if not, go with chartboost
		//but only do this if current network is set to alternate (which should always have an ad)
		if(currentNetwork==AdNetwork.Alternate && !AppLovin.HasPreloadedInterstitial())
		{
			currentNetwork=AdNetwork.Chartboost;
			currentAdNum=0;
		}
	}
	
	public void ShowInterstitial()
	{
		if(currentNetwork==AdNetwork.Chartboost)
		{
			ChartboostAndroid.showInterstitial();
		}
		else if(currentNetwork==AdNetwork.Alternate)
		{
			AppLovin.ShowInterstitial();
		}
		else if(currentNetwork==AdNetwork.Split)
		{
			// Example: with currentAdNum 0 and no cached Chartboost ad, AppLovin shows and
			// currentAdNum becomes 1, so the next call tries AppLovin first.
			if(currentAdNum==0)
			{
				if(ChartboostAndroid.hasCachedInterstitial())
				{
					ChartboostAndroid.showInterstitial();
				}
				else
				{
					AppLovin.ShowInterstitial();
				}
				
				currentAdNum=1;
			}
			else
			{
				if(AppLovin.HasPreloadedInterstitial())
				{
					AppLovin.ShowInterstitial();
				}
				else
				{
					ChartboostAndroid.showInterstitial();
				}
				
				currentAdNum=0;
			}
		}
		else if(currentNetwork==AdNetwork.Vungle)
		{
			// -1 counts as never stamped, so the first video can play at once. Stamped 120 seconds
			// ago, 120<300, so the call shows nothing.
			int secondsSince=TimestampManager.i.SecondsSinceStamp("Vungle");
			if(secondsSince>=timeBetweenVideoAds || secondsSince==-1)
			{
				ShowVideo();
			}
		}
	}
	
	/// <summary>
	/// Caches a new ad after each Chartboost interstitial, so the next showInterstitial has one
	/// ready.
	/// </summary>
	void didFinishInterstitialEvent(string reason)
	{
		ChartboostAndroid.cacheInterstitial();
	}
	
	/// <summary>
	/// Only AppLovin's state is queried, so Chartboost and Vungle modes always return false.
	/// </summary>
	public bool ShowingInterstitial()
	{
		if(currentNetwork==AdNetwork.Alternate || currentNetwork==AdNetwork.Split)
		{
			return AppLovin.IsInterstitialShowing();
		}
		
		return false;
	}
	
	public bool ShowingVideo()
	{
		return showingVideo;
	}
	
	public void ShowVideo()
	{
        VungleAndroid.playModalAd(false);
        
        // The stamp is taken when playback is requested, so the 300-second interval counts from
        // the request.
        TimestampManager.i.StampTime("Vungle");
	}
	
	void vungleSDKwillShowAdEvent()
	{
		AudioListener.volume=0;
		showingVideo=true;
	}
	
	void vungleSDKwillCloseAdEvent(Dictionary<string, object> data)
	{
		AudioListener.volume=1;
		showingVideo=false;
	}
	
	void onAdStartEvent()
	{
		// Mutes all game audio while a Vungle video plays; onAdEndEvent restores it.
		AudioListener.volume=0;
		showingVideo=true;
	}
	
	void onAdEndEvent()
	{
		AudioListener.volume=1;
		showingVideo=false;
	}
	
	void OnApplicationPause(bool pause)
	{
		// Saves only on pausing, not on resume.
		if(!pause) return;
		
		PlayerPrefsx.SetInt("AdNum", currentAdNum);
	}
}
