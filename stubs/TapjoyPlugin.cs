// Stand-in for the Tapjoy plugin, not the plugin itself: no ad network is reachable here, so a
// connect request is answered with connectCallFailed.
using System;
using UnityEngine;

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	static string callbackHandler;

	// The stand-in keeps no log of its own.
	public static void EnableLogging(bool enable) { }

	public static void SetCallbackHandler(string handlerName) => callbackHandler = handlerName;

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		Debug.Log("Tapjoy: connect requested for " + callbackHandler + "; no ad network here");
		connectCallFailed?.Invoke();
	}
}
