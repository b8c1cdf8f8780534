/*
 * Only the first instance to start keeps its object across scene loads and plays the music,
 * because the static counter passes 1 only once.
 */
using UnityEngine;

public class BGAudio : MonoBehaviour {

	static int objectCounts = 0;

	void Start () 
	{
		objectCounts ++;
		if(objectCounts == 1)
		 {
		    DontDestroyOnLoad(gameObject);
			audio.Play();
		 }
	}
}
