/*
 * Shows a bottom banner ad through the Google Mobile Ads plugin when the player's user data has
 * banner mode on. The BannerView is created, loaded and shown in one call to Init and is held only
 * in a local.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.SocialPlatforms;

public class ADMobManager : SingletonMono<ADMobManager> {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void Init()
    {
        if (Singleton<DataManager>.Instance.userData.GetBannerMode())
        {
            BannerView bannerView = new BannerView ("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
            bannerView.Show ();
        }
    }
}
