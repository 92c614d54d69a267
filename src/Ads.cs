/*
 * Shows a bottom smart banner through the Google Mobile Ads SDK, and on some calls an
 * interstitial. The banner is built once and kept in a static field. Its load callbacks set
 * isAdLoaded, which later banner shows check before calling hideAdsOff. showFullScreen only
 * requests the interstitial, and the OnAdLoaded handler shows it once loading finishes.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class Ads
{
    static bool isAdLoaded;
    public static BannerView bannerView;
    public static string adUnitId1 = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    public static string adUnitId2 = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    public static string android_ads1 = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    public static string android_ads2 = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    public static string ios_ads1 = "YOUR_IOS_BANNER_AD_UNIT_ID";
    public static string ios_ads2 = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
    public static void showBanner()
    {
        MethodUtils.Instance.showAdsOff();
        showAdmob();

    }
    static void showAdmob()
    {
        // Both unit IDs are overwritten from the android fields on every banner show, so
        // showFullScreen uses the android interstitial value once any banner has been shown.
        adUnitId1 = android_ads1;
        adUnitId2 = android_ads2;
        // The view is created and requested only on the first call; later calls reuse it and just
        // show it.
        if (bannerView == null)
        {
            bannerView = new BannerView(adUnitId1, AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
            bannerView.OnAdLoaded += HandleBannerLoaded;
            bannerView.OnAdFailedToLoad += HandleBannerFailedLoaded;
        }
        if (isAdLoaded)
        {
            MethodUtils.Instance.hideAdsOff();
        }
        bannerView.Show();

    }

    public static void hideBanner()
    {
        MethodUtils.Instance.hideAdsOff();
        if (bannerView != null)
        {
            bannerView.Hide();

        }
    }
    static InterstitialAd interstitial;
    public static void showFullScreen(int size)
    {
        // Call counter kept in PlayerPrefs under "Ads", which reads as 0 when missing. With size 3
        // the stored value goes 1, then 2, then reaches 3, resets to 0 and loads an interstitial,
        // so every third call loads one; a size of 1 or less loads on every call.
        int ad = PlayerPrefs.GetInt("Ads");
        ad++;
        if (ad >= size)
        {
            ad = 0;
            interstitial = new InterstitialAd(adUnitId2);
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
            interstitial.OnAdLoaded += HandleAdLoaded;

        }
        PlayerPrefs.SetInt("Ads", ad);
    }
    /// <summary>
    /// Shows whatever the static interstitial field holds when the load event fires.
    /// </summary>
    public static void HandleAdLoaded(object sender, System.EventArgs args)
    {
        interstitial.Show();
    }
    public static void HandleBannerFailedLoaded(object sender, System.EventArgs args)
    {
        isAdLoaded = false;
    }
    public static void HandleBannerLoaded(object sender, System.EventArgs args)
    {
        isAdLoaded = true;
        MethodUtils.Instance.hideAdsOff();
    }

}
