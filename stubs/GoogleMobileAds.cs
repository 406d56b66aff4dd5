// Stand-in for the Google Mobile Ads plug-in: nothing is fetched; each ad logs what it shows.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition { Bottom }

	public class BannerView
	{
		readonly string id;

		public BannerView (string id, AdSize size, AdPosition position)
		{
			this.id = id;
		}

		public void LoadAd (AdRequest request)
		{
			Debug.Log ("Banner " + id + " requested");
			Show ();
		}

		public void Show ()
		{
			Debug.Log ("Banner shown");
		}

		public void Hide ()
		{
			Debug.Log ("Banner hidden");
		}
	}

	public class InterstitialAd
	{
		readonly string id;
		bool loaded;

		public InterstitialAd (string id)
		{
			this.id = id;
		}

		public void LoadAd (AdRequest request)
		{
			// The ad loads at once here. The plug-in fetches it over the network, and IsLoaded is
			// false until an ad arrives.
			loaded = true;
			Debug.Log ("Interstitial " + id + " requested");
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			loaded = false;
			Debug.Log ("Interstitial shown");
		}
	}
}
