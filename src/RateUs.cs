/*
 * Handles the three buttons of the rate prompt. Yes grants Constant.RATEUS_REWARD cash, opens the
 * store page and records the rating; No only records it; Maybe just hides the prompt, so
 * getRatedUs stays false.
 */
using UnityEngine;

public class RateUs : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void onMayBePressed(){
		Debug.Log ("MayBe");
		gameObject.SetActive (false);
	}

	void onYesPressed(){
		Debug.Log ("Yes");

		PreferenceManager.addCash (Constant.RATEUS_REWARD);
		Application.OpenURL("market://details?id=com.example.app");
		PreferenceManager.hasRatedUs ();
		gameObject.SetActive (false);
	}
	
	void onNoPressed(){		
		Debug.Log ("No");
		PreferenceManager.hasRatedUs ();
		gameObject.SetActive (false);
	}
}
