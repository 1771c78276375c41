// Stands in for the ad plugin: no network and no banner drawn. Init marks it set up; a banner is
// not loaded until the host answers for the ad network (LoadBanners); Show and Hide print a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAd
{
	static readonly List<GoogleMobileAdBanner> s_Banners = new List<GoogleMobileAdBanner>();

	public static bool IsInited { get; private set; }

	public static void Init() { IsInited = true; }

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
		s_Banners.Add(banner);
		return banner;
	}

	/// <summary>Not the plugin's API: the ad network's answer, which loads every banner made.</summary>
	public static void LoadBanners()
	{
		foreach (GoogleMobileAdBanner banner in s_Banners.ToArray())
			if (!banner.IsLoaded) banner.Load();
	}
}

public class GoogleMobileAdBanner
{
	public event Action<GoogleMobileAdBanner> OnLoadedAction = delegate { };
	public event Action<GoogleMobileAdBanner> OnOpenedAction = delegate { };
	public event Action<GoogleMobileAdBanner> OnFailedLoadingAction = delegate { };

	public bool IsLoaded { get; private set; }
	public bool IsOnScreen { get; private set; }

	internal void Load()
	{
		IsLoaded = true;
		OnLoadedAction(this);
	}

	public void Show()
	{
		IsOnScreen = true;
		Console.WriteLine("banner shown");
	}

	public void Hide()
	{
		IsOnScreen = false;
		Console.WriteLine("banner hidden");
	}
}
