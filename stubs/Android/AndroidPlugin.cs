// Plain stand-in for the Android ad and social plug-in: ads and sign-in are not rebuilt.
// Each call prints one line saying what it would show or send; none reaches a network.
using System;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	static T made;

	// Made on first use, and again after a scene load destroyed it
	public static T instance
	{
		get
		{
			if (made == null) made = new GameObject(typeof(T).Name).AddComponent<T>();
			return made;
		}
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public void Init(string adUnitId)
	{
		print("AdMob: banner " + adUnitId);
	}

	public void SetInterstisialsUnitID(string unitId)
	{
		print("AdMob: interstitial unit " + unitId);
	}

	public void LoadInterstitialAd()
	{
		print("AdMob: load interstitial");
	}

	public void ShowInterstitialAd()
	{
		print("AdMob: show interstitial");
	}
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
	public void Init()
	{
		print("Facebook: init");
	}

	public void PostWithAuthCheck(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
	{
		print("Facebook: post " + linkName + " " + link + " " + linkCaption);
	}
}

public class TWResult
{
	public bool IsSucceeded;
}

public class AndroidTwitterManager : SA_Singleton<AndroidTwitterManager>
{
	public Action<TWResult> OnAuthCompleteAction;

	public void Init(string consumerKey, string consumerSecret)
	{
		print("Twitter: init");
	}

	// Answers as a sign-in that succeeded
	public void AuthenticateUser()
	{
		print("Twitter: sign in");
		if (OnAuthCompleteAction != null) OnAuthCompleteAction(new TWResult { IsSucceeded = true });
	}
}

public class AndroidRateUsPopUp
{
	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		Console.WriteLine("Rate: " + title + " - " + message + " " + url);
		return new AndroidRateUsPopUp();
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, string packageNamePattern)
	{
		Console.WriteLine("Share: " + caption + " - " + message + " (" + packageNamePattern + ")");
	}
}
