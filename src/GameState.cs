/*
 * A persistent object that starts the ads once, loads MainMenu one second after waking, and
 * handles the Android back key according to Constant.Current_Scene. From gameplay and pause it
 * switches Current_Scene between the two and presses the HUD pause or resume. Other scenes load
 * their parent menu, quit, or ignore the key. On every other resume it shows ad content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameState : MonoBehaviour
{
    public float EXIT_TIME = 1.5f;
    bool isTouchEnabled = true;
    bool doneInit= false;
    bool shownOnce = false;

    public bool TouchEnabled
    {
        get
        {
            return isTouchEnabled;
        }

        set
        {
            isTouchEnabled = value; 
        
        
        }
    }

	void Awake()
	{
		// Kept across scene loads so back-key handling and resume ads keep working in every scene.
		DontDestroyOnLoad(gameObject);

		 // The static flag stops a second GameState from initialising the ads again.
		 if (!AdManager.areAdsInit) {
            AdManager.areAdsInit = true;
            AdManager.loadBanner();
            AdManager.loadInterstitial();
            AdManager.initTapJoy();
        }

		StartCoroutine(loadMainMenu());
	}

	IEnumerator loadMainMenu()
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("MainMenu");
	}

	void Update()
	{
		onBackPressed();
	}

	public void onBackPressed()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				// Each scene has to keep Current_Scene up to date, because the back action is
				// chosen from it alone.
				switch(Constant.Current_Scene)
				{
					case Constant.Scenes.MainMenu :
						Application.Quit();
						break;
					
					case Constant.Scenes.EpisodeSelect :
						Application.LoadLevel(Constant.SceneNames.MainMenu);
						break;
						
					case Constant.Scenes.LevelSelect :
						Application.LoadLevel(Constant.SceneNames.Episode_Select);
						break;
						
					case Constant.Scenes.Gameplay :
					{
				         // The state changes before the HUD lookup, so it switches to GamePause
				         // even when no HUD is found.
				         Constant.Current_Scene = Constant.Scenes.GamePause;
				         GameObject HUD = GameObject.FindGameObjectWithTag("HUD");
						 if(HUD)
						 {
							 Debug.Log("not null");
						     HUD.GetComponent<HUDScript>().onPausePressed();
					     }
					     else
					     {
							Debug.Log("HUD not found");
					     }
						 break;     
					}
					
					// Fail and complete screens ignore the back key.
					case Constant.Scenes.LevelFail :
						break;
						
					case Constant.Scenes.LevelComplete :
						break;
						
					case Constant.Scenes.Store :
						Constant.resetGameplayData();
						Application.LoadLevel(Constant.SceneNames.MainMenu);
						break;
						
					case Constant.Scenes.GamePause :
						 {
						 Constant.Current_Scene = Constant.Scenes.Gameplay;
						 GameObject pausePanel = GameObject.FindGameObjectWithTag("PausePanel");
						 if(pausePanel)
						 {
						      pausePanel.GetComponent<PauseScript>().onResumePressed();
						 }
						 
						 break;
						 }
				     
				     // GameObject.Find only returns active objects, so back from BuyCoin closes
				     // the purchase panel only while it is shown. Current_Scene is set back to
				     // Store either way.
				     case Constant.Scenes.BuyCoin:
					     Constant.Current_Scene = Constant.Scenes.Store;
						 GameObject InAppPanel = GameObject.Find("InAppPanel");
					     if(InAppPanel)
					     {
						      InAppPanel.GetComponent<InAppScreenHandler>().BackButtonPressed();
						      InAppPanel.SetActive(false);
				          }else{
						// Do nothing
					      }
						 break;
						
					default :
						Application.LoadLevel(Constant.SceneNames.MainMenu);
						break;
				}
				
			}
		}
	}

    void OnApplicationPause(bool pauseStatus)
    {
        // The first call is only recorded and never shows content.
        if (!doneInit)
            doneInit = true;
        else {
            if (pauseStatus)
            {
                // Do nothing

            }
            else
            {
                // shownOnce alternates, so content appears on the first, third, fifth and later
                // odd-numbered resumes.
                if (!shownOnce) {
                    shownOnce = true;
                    AdManager.ShowPHContent("game_resume");
                }
                else { shownOnce = false; }
                print("On Resume");
            }   
        }
    }


	public void exitApp()
	{
		Application.Quit();
	}
}
