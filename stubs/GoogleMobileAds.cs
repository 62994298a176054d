// Stand-in for the Google Mobile Ads SDK (not the ad service): loading marks an ad loaded; showing
// and loading print a line.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public enum AdSize { Banner }

    public enum AdPosition { Top }

    public class InterstitialAd
    {
        readonly string _unitId;
        bool _loaded;
        public InterstitialAd(string unitId) { _unitId = unitId; }
        /// <summary>
        /// The ad is loaded at once here; the SDK fetches it over the network, so IsLoaded turns
        /// true later.
        /// </summary>
        public void LoadAd(AdRequest request) { _loaded = true; Console.WriteLine("[AdMob] load interstitial " + _unitId); }
        public bool IsLoaded() { return _loaded; }
        public void Show() { Console.WriteLine("[AdMob] show interstitial " + _unitId); }
        public void Destroy() { _loaded = false; Console.WriteLine("[AdMob] destroy interstitial " + _unitId); }
    }

    public class BannerView
    {
        readonly string _unitId;
        public BannerView(string unitId, AdSize size, AdPosition position) { _unitId = unitId; }
        public void LoadAd(AdRequest request) { Console.WriteLine("[AdMob] load banner " + _unitId); }
        public void Destroy() { Console.WriteLine("[AdMob] destroy banner " + _unitId); }
    }
}
