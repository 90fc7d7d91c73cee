using UnityEngine;
using GoogleMobileAds.Api;

public class AdScript : MonoBehaviour
{
    private BannerView bannerView;


    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);
        RequestBanner();
    }

    private void RequestBanner()
    {
        #region UNITY_EDITOR
        string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
        #endregion

        // Full screen width at the standard banner height, 50 dp.
        AdSize adSize = new AdSize(AdSize.FullWidth, AdSize.Banner.Height);

        // Create a full-width banner at the bottom of the screen
        this.bannerView = new BannerView(adUnitId, adSize, AdPosition.Bottom);

        // Create an empty ad request
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request
        bannerView.LoadAd(request);
    }
}
