using UnityEngine;

/// <summary>
/// Sets up the ads: banner, interstitial, PlayHaven content and Tapjoy.
/// </summary>
public class AdManager
{
	public static bool areAdsInit = false;
	public static bool TAPJOY_INIT = false;

	public static void loadBanner()
	{
		AdService.Request("banner");
	}

	public static void loadInterstitial()
	{
		AdService.Request("interstitial");
	}

	public static void ShowPHContent(string placement)
	{
		AdService.Request("PlayHaven content " + placement);
	}

	/// <summary>
	/// GOTapJoy is the handler name TapJoyScript gives Tapjoy; it lives across scene loads.
	/// </summary>
	public static void initTapJoy()
	{
		GameObject tapJoy = new GameObject("GOTapJoy");
		tapJoy.AddComponent<TapJoyScript>();
		Object.DontDestroyOnLoad(tapJoy);
	}
}
