/*
 * Counts frames over windows of about one second and draws the last window's count at the top
 * left.
 */
using UnityEngine;

public class FPSScript : MonoBehaviour {

    float timeA; 
    public int fps;
    public int lastFPS;
    public GUIStyle textStyle;
	// Use this for initialization
	void Start () 
    {
        timeA = Time.timeSinceLevelLoad;
    }
	
	// Update is called once per frame
	void Update () {
        if (Time.timeSinceLevelLoad - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The +1 counts the frame that closes the window, which resets fps instead of
            // incrementing it.
            lastFPS = fps+1;
            timeA = Time.timeSinceLevelLoad;
            fps = 0;
        }
    }
    void OnGUI()
    {
        GUI.Label(new Rect(10,10,30,30),"FPS : "+lastFPS,textStyle);
    }
}
