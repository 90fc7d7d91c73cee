// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), an ad service that is not rebuilt: it prints
// the app id it is started with and the banner it is asked to load.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("MobileAds: initialized, app id " + appId);
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public const int FullWidth = -1;
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; }
        public int Height { get; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            string width = size.Width == AdSize.FullWidth ? "full width" : size.Width.ToString();
            Debug.Log($"BannerView: loads banner {adUnitId}, {width} x {size.Height}, at the {position}");
        }
    }
}
