/*
 * Connects to Tapjoy once per application run, using the static AdManager.TAPJOY_INIT flag so that
 * later instances skip the request, and logs whether the connection succeeded. Awake subscribes
 * the two result handlers to the plugin's static events, and OnDestroy removes them.
 */
using UnityEngine;

public class TapJoyScript : MonoBehaviour {
	
	public TapJoyScript() {
	}

	void Start () {
		if (AdManager.TAPJOY_INIT == false) {
			AdManager.TAPJOY_INIT = true;
			TapjoyPlugin.EnableLogging (false);
			TapjoyPlugin.SetCallbackHandler ("GOTapJoy");

			TapjoyPlugin.RequestTapjoyConnect (	"YOUR_TAPJOY_APP_ID","YOUR_TAPJOY_SECRET_KEY");
		}
	}
	
	void Awake()
	{
		print ("Awaking and adding Tapjoy Events");

		// Subscribing in Awake puts the handlers in place before Start sends the connect request.
		TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFail;
	}
	
	void OnDestroy()
	{
		TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFail;
	}
	
	public void HandleTapjoyConnectSuccess ()
	{
		Debug.Log ("****** TAPJOY       CONNECTED ***************");
	}
	
	public void HandleTapjoyConnectFail ()
	{
		Debug.Log ("****** TAPJOY       FAILED :( ***************");
	}
	
	

	
	// Update is called once per frame
	void Update () {
	
	} 
}
