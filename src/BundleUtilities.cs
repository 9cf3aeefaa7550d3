/*
 * Serializable build configuration records, plus static helpers that read the running Android
 * app's package name and version through Unity's Java bridge. Every property starts from the
 * current activity, which is fetched afresh from UnityPlayer on each access. The version
 * properties then ask that activity's PackageManager for the PackageInfo of its own package and
 * read one field from it. Nothing is cached between calls, so each read repeats the Java lookups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Configuration
{
	public string name;
	public string bundleID;
	public string iosID;
	public List<PlatformConfiguration> platformConfigs;
	public string pushwooshID;
	public string googleConsoleID;
	public string defineSymbols;

}

/// <summary>
/// Holds the ad unit IDs for one runtime platform; a Configuration keeps a list of these.
/// </summary>
[Serializable]
public class PlatformConfiguration
{
	public RuntimePlatform platform;
	public string unityAdsID;
	public string admobBannerID;
	public string admobInterstitialID;
}

public class BundleUtilities
{
	public static string BundleIdentifier
	{
		get{
			return CurrentActivity.Call<string>("getPackageName");
		}
	}

	private static string WPBundleID
	{
		get{
			string bundleID =  string.Empty;

			return bundleID;
		}
	}

	public static string BundleVersion
	{
		get{
			AndroidJavaObject mCurrentActivity = CurrentActivity;
			string packageName = mCurrentActivity.Call<string> ("getPackageName");
			AndroidJavaObject pi = GetPackageInfo (packageName, mCurrentActivity, options: 0);
			return pi.Get<string> ("versionName");
		}
	}

	public static int BundleVersionCode
	{
		get{
			AndroidJavaObject mCurrentActivity = CurrentActivity;
			string packageName = mCurrentActivity.Call<string>("getPackageName");
			AndroidJavaObject pi = GetPackageInfo(packageName, mCurrentActivity, options: 0);
			return pi.Get<int>("versionCode");
		}
	}

	private static AndroidJavaObject CurrentActivity
	{
		get
		{
			var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			return unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	/// <summary>
	/// Falls back to a freshly fetched current activity when none is passed. Options is the
	/// PackageManager flags value, and 0 asks for the basic package details only.
	/// </summary>
	private static AndroidJavaObject GetPackageInfo(string packageName, AndroidJavaObject mCurrentActivity = null, int options = 0)
	{
		if (mCurrentActivity == null)
			mCurrentActivity = CurrentActivity;

		return mCurrentActivity.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getPackageInfo", packageName, options);
	}

}
