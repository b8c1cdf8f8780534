using UnityEngine;

public class SceneSwitcher : MonoBehaviour {

	// Use this for initialization
	void Start () {

				// The scene name comes from episode and level, so episode 2 level 4 loads
				// "ep2lvl4".
				Application.LoadLevel ("ep" + Constant.CURRENT_EPISODE + "lvl" + Constant.CURRENT_LEVEL);
	}
	

}
