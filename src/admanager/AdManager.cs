/*
 * Keeps ad state in static fields: a restart counter, the current AdMob interstitial and banner,
 * and flags that block repeat requests. Callers request an interstitial, count restarts, and ask
 * shouldDisplayAdMobInterstitial whether to show it. They call notifyShowInterstitial after
 * showing it, so the next request builds a fresh ad. A remove-ads key in PlayerPrefs turns every
 * display check off.
 */
using UnityEngine;
using System.Security.Cryptography;
using GoogleMobileAds;
using GoogleMobileAds.Api;

namespace admanager
{
	public class AdManager : MonoBehaviour{

		private const int INTERSTITIAL_FREQUENCY = 4;

		public static int _restarts;

		private static bool _interstitialLoaded;
		private static InterstitialAd _adMobInterstitial;
		private static BannerView _bannerView;
		private static bool _interstitialShown;

		private static bool _adMobbannerLoaded;

		// Use this for initialization
		void Start () {
			_restarts = 0;

			_interstitialLoaded = false;
			_interstitialShown = false;

			_adMobbannerLoaded = false;
		}

		public static void notifyRestart() {
			_restarts++;
		}

		public static void notifyShowInterstitial() {
			_interstitialLoaded = false;
			_interstitialShown = true;
		}
	
		public static bool shouldDisplayAds() {
			if (PlayerPrefs.HasKey(GameConstants.REMOVE_ADS)) {
				return false;
			}
			return true;
		}

		public static bool shouldDisplayAdMobInterstitial() {
			if (!shouldDisplayAds ()) {
				return false;
			}

			// Reads _adMobInterstitial without a null check, so RequestInterstitial must run
			// first.
			if (!_adMobInterstitial.IsLoaded () || _interstitialShown)
				return false;

			// Fires once the fourth restart is counted, then starts the count again from zero.
			if (_restarts >= INTERSTITIAL_FREQUENCY) {
				_restarts = 0;
				return true;
			}
			return false;
		}

		public static InterstitialAd RequestInterstitial()
		{
			if (_interstitialLoaded) {
				return _adMobInterstitial;
			}
			string InterstitialID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
			if (_adMobInterstitial != null) {
				_adMobInterstitial.Destroy ();
			}
			_adMobInterstitial = new InterstitialAd(InterstitialID);

			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();

			// Load the interstitial with the request.
			_adMobInterstitial.LoadAd(request);
			// Set as soon as loading starts, not when it finishes. It only stops a second request
			// from replacing this ad until notifyShowInterstitial clears it.
			_interstitialLoaded = true;
			_interstitialShown = false;
			return _adMobInterstitial;
		}

		public static void RequestBanner()
		{
			if (_adMobbannerLoaded) {
				return;
			}
			string bannerID = "YOUR_ADMOB_BANNER_UNIT_ID";
			_bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Top);



			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();
			// Load the banner with the request.
			_bannerView.LoadAd(request);
			_adMobbannerLoaded = true;
		}

		public static void RemoveBanner()
		{
			_bannerView.Destroy ();
			_adMobInterstitial.Destroy ();	
		}

		void Awake()
		{
			// Keeps this object across scene loads, so its Start, and the reset of the static
			// counters there, runs only once for it.
			DontDestroyOnLoad(this);
		}
	}
}
