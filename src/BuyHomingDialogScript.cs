/*
 * A dialog that sends the player to the store. Yes saves the gameplay state through
 * GameplayScript, marks that the store was opened from gameplay and loads the Store scene. No only
 * hides the dialog.
 */
using UnityEngine;

public class BuyHomingDialogScript : MonoBehaviour {

    private GameplayScript GPScript;

	// Use this for initialization
	void Start () {
	
        GPScript = GameObject.FindGameObjectWithTag(Constant.Tags.GameRoot).gameObject.GetComponent<GameplayScript>();

        
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void OnYesPressed()
    {
        Constant.comingFromGameplay = true;
        // Saving must come before LoadLevel, which replaces the current scene.
        GPScript.setGameplayData();
        Application.LoadLevel(Constant.SceneNames.Store);
    }

    public void OnNoPressed()
    {
        this.gameObject.SetActive(false);
    }

}
