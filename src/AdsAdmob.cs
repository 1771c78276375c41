/*
 * Wraps a GoogleMobileAd banner behind the BaseAds show and hide calls. Init sets up the SDK if
 * needed, makes one smart-size banner anchored at the lower centre, and subscribes three handlers.
 * Show and Hide only touch a banner that has loaded, so a request made earlier is kept in the
 * inherited m_IsShow flag. The load and open handlers read that flag to show the banner or keep it
 * hidden. Destroy hides the banner, unsubscribes the handlers and drops it.
 */
using UnityEngine;

public class AdsAdmob : BaseAds
{
    private GoogleMobileAdBanner m_Banner;
    private GADBannerSize m_Size = GADBannerSize.SMART_BANNER;
    private TextAnchor m_Anchor = TextAnchor.LowerCenter;
    private RuntimePlatform m_Platform;

    public override bool Init()
    {
        base.Init();

        // Init is called only when the SDK is not yet set up; if it is still not set up
        // afterwards, no banner is made and Init returns false.
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
        }
        if (GoogleMobileAd.IsInited)
        {
            m_Banner = GoogleMobileAd.CreateAdBanner(m_Anchor, m_Size);

            m_Banner.OnLoadedAction += OnBannerLoadedAction;
            m_Banner.OnOpenedAction += OnBannerOpenedAction;
            m_Banner.OnFailedLoadingAction += OnFailedLoadingAction;
        }

        return null != m_Banner;
    }

    public override void Show()
    {
        base.Show();
        // Before loading, base.Show has still set m_IsShow, which OnBannerLoadedAction later uses
        // to put the banner on screen.
        if (null != m_Banner && m_Banner.IsLoaded)
        {
            if (!m_Banner.IsOnScreen)
                m_Banner.Show();
        }
    }

    public override void Hide()
    {
        base.Hide();
        if (null != m_Banner && m_Banner.IsLoaded)
        {
            if (m_Banner.IsOnScreen)
                m_Banner.Hide();
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        // Hide clears m_IsShow and takes a loaded banner off screen before the banner reference is
        // dropped.
        Hide();
        if (null != m_Banner)
        {
            m_Banner.OnLoadedAction -= OnBannerLoadedAction;
            m_Banner.OnOpenedAction -= OnBannerOpenedAction;
            m_Banner.OnFailedLoadingAction -= OnFailedLoadingAction;
            m_Banner = null;
        }
    }

    private void OnBannerLoadedAction( GoogleMobileAdBanner banner )
    {
        // The handler removes itself, so it runs once per subscription. If showing is not wanted,
        // Hide clears the flag and hides the banner if it is on screen.
        m_Banner.OnLoadedAction -= OnBannerLoadedAction;
        if (!m_IsShow)
        {
            Hide();
            return;
        }
        m_Banner.Show();
    }

    private void OnBannerOpenedAction( GoogleMobileAdBanner banner )
    {
        m_Banner.OnOpenedAction -= OnBannerOpenedAction;
        if (!m_IsShow)
        {
            Hide();
            return;
        }
        m_Banner.Show();
    }

    private void OnFailedLoadingAction( GoogleMobileAdBanner banner )
    {
        m_Banner.OnFailedLoadingAction -= OnFailedLoadingAction;
    }
}
