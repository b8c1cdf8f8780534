// Stand-in for the ad services behind AdManager (banner, interstitial, PlayHaven content), not the
// services themselves: it prints each request and shows nothing.
using UnityEngine;

public static class AdService
{
	public static void Request(string ad) => Debug.Log("Ad service: " + ad + " requested, nothing shown");
}
