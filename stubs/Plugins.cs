// Stand-ins for the Vungle video-ad plug-in and the Appjolt EULA plug-in.
using UnityEngine;

public static class VungleAndroid
{
	static bool soundEnabled = true;

	public static void playAd (bool incentivized, string user)
	{
		Debug.Log ("Vungle video plays, sound " + (soundEnabled ? "on" : "off"));
	}

	public static void setSoundEnabled (bool isEnabled)
	{
		soundEnabled = isEnabled;
	}
}

public class AppjoltUnity : MonoBehaviour
{
	// False here: this is no Google Play install.
	public bool googlePlayInstall;

	public bool isGooglePlayInstall ()
	{
		return googlePlayInstall;
	}

	public void showEULA ()
	{
		Debug.Log ("EULA shown");
	}
}
