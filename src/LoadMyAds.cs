using UnityEngine;

public class LoadMyAds : MonoBehaviour
{
	// True while the ads panel shows; the game waits for it.
	public static bool isShowAd = false;

	void OnEnable ()
	{
		isShowAd = true;
	}

	void OnDisable ()
	{
		isShowAd = false;
	}
}
