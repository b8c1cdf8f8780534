using UnityEngine;

/// <summary>
/// On the GameRoot object. Completes and saves the level when its last tank is destroyed.
/// </summary>
public class GameplayScript : MonoBehaviour
{
	public bool isLevelComplete = false;

	void Start()
	{
		EnemyCollisionScript.onTankDestroyed += onTankDestroyed;
	}

	void OnDestroy()
	{
		EnemyCollisionScript.onTankDestroyed -= onTankDestroyed;
	}

	/// <summary>
	/// Tanks not yet destroyed: a destroyed tank's collider is off before it is hidden.
	/// </summary>
	public int getTotalEnemies()
	{
		int count = 0;
		foreach (GameObject tank in GameObject.FindGameObjectsWithTag("enemy"))
		{
			if (tank.collider.enabled)
			{
				count++;
			}
		}
		return count;
	}

	void onTankDestroyed(string objectName)
	{
		if (getTotalEnemies() == 0)
		{
			isLevelComplete = true;
			Constant.Current_Scene = Constant.Scenes.LevelComplete;
			PreferenceManager.SetIsLevelComplete(Constant.CURRENT_EPISODE, Constant.CURRENT_LEVEL, true);
			Debug.Log("Level complete");
		}
	}

	public void onLevelFailed()
	{
		Constant.Current_Scene = Constant.Scenes.LevelFail;
		Debug.Log("Level failed");
	}

	/// <summary>
	/// Keeps the shells left and the score for the return from the store.
	/// </summary>
	public void setGameplayData()
	{
		Constant.GameplayData.Bullets = Constant.totalBullets;
		Constant.GameplayData.Score = Constant.totalScore;
	}
}
