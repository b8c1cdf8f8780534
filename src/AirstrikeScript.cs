/*
 * Fires one airstrike: a real missile from above at each enemy-tagged object, plus four to seven
 * dummy missiles aimed at random points for show. Missiles come from the pool that Start creates,
 * so Start must run before launchStrike.
 */
using UnityEngine;

public class AirstrikeScript : MonoBehaviour
{

    private const int MAX_STRIKE_COUNT = 8;
    private int RANDOM_STRIKE_COUNT;
    private GameObject[] EnemyTanks;
    private GameObject PlayerTank;

	[SerializeField] private AirstrikeMissileScript MissilePrefab;

    private Vector3[] bombSpawnPos = { 
       new Vector3(0, 650f, -10),
       new Vector3(700f, 650f, -10),
       new Vector3(0, -150f, -10),
       new Vector3(700f, -150f, -10)
       };


	// Use this for initialization
	void Start()
	{
		MissilePrefab.CreatePool();
	}

	#region Public Methods
	
    public void launchStrike()
    { 
		Debug.Log("Air strike launched");

        EnemyTanks = GameObject.FindGameObjectsWithTag("enemy");
        PlayerTank = GameObject.FindGameObjectWithTag(Constant.Tags.Hero);

        foreach (GameObject go in EnemyTanks)
        {
			AirstrikeMissileScript missileScript = MissilePrefab.Spawn(new Vector3(0, 600f, -10f));
			missileScript.launchMissile(go, false);
        }

        // The integer overload of Random.Range excludes the upper bound, so the count is 4 to 7.
        RANDOM_STRIKE_COUNT = UnityEngine.Random.Range(4, MAX_STRIKE_COUNT);

        for (int i = 0; i < RANDOM_STRIKE_COUNT; i++)
        {
			// i % 4 cycles the spawns through the four entries of bombSpawnPos.
			AirstrikeMissileScript missileScript = MissilePrefab.Spawn(bombSpawnPos[i % bombSpawnPos.Length]);
            // The empty object only marks the dummy's aim point, and the missile destroys it when
            // its blast event fires.
            GameObject randomTank = new GameObject();
            randomTank.transform.position = new Vector3(UnityEngine.Random.Range(200, 600), UnityEngine.Random.Range(200, 300), -2);
            missileScript.launchMissile(randomTank, true);
        }
    }
     
    #endregion
}
