/*
 * Keeps a single persistent ad object across scene loads and drives a bottom banner and an
 * interstitial through GoogleMobileAds. Start requests both unless the REMOVE_ADS preference is
 * nonzero. Until then the show and hide calls do nothing, because their fields stay null.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class AdMobController : MonoBehaviour
{
	public static AdMobController instance;
	private InterstitialAd interstitial;
	private BannerView bannerViewBot, bannerViewMid;
	private AdRequest request;

	string idBanner = "YOUR_ADMOB_BANNER_UNIT_ID";
	string idInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	

	void Awake ()
	{
		if (instance) {
			// Later copies are destroyed so that the static instance stays the first one.
			DestroyImmediate (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
	}

	// Use this for initialization
	void Start ()
	{
		if (PlayerPrefs.GetInt ("REMOVE_ADS", 0) == 0) {
			RequestInterstitial ();
			RequestBannerBot();
		}
	}

	//reference ads full
	public void RequestInterstitial ()
	{
		this.interstitial = new InterstitialAd (idInterstitial);
		this.interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	//show ads 
	public void ShowInterstitial ()
	{
		if (this.interstitial != null) {
			if (this.interstitial.IsLoaded ()) {
				interstitial.Show ();
				// Requests the next interstitial right away so that a later call can show it.
				RequestInterstitial ();
			} else {
				Debug.Log ("Interstitial isn't Loaded !");
			}
		}
	}

	public void RequestBannerBot ()
	{
		if (bannerViewBot == null) {
			this.bannerViewBot = new BannerView (idBanner, AdSize.Banner, AdPosition.Bottom);
			request = new AdRequest.Builder ().Build ();
		}
		this.bannerViewBot.LoadAd (request);
	}
	

	public void HideBot ()
	{
		if (this.bannerViewBot != null) {
			this.bannerViewBot.Hide ();
		}
	}

	public void ShowBot ()
	{	
		if (this.bannerViewBot != null) {
			this.bannerViewBot.Show ();
		}
	}
}
