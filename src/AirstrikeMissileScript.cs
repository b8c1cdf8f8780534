/*
 * Steers a pooled missile toward a target object, shrinking it as it closes in, and makes dummy
 * missiles play a blast near the end of their flight. launchMissile stores the target, sets up
 * collisions, resets the per-flight state and starts followShot, which moves and turns the missile
 * each frame. Update scales the sprite by the remaining distance over the starting distance. When
 * a dummy's scale falls to 0.1 the blast animation starts, and its frame events then hide the
 * missile and destroy the target object.
 */
using UnityEngine;
using System.Collections;

public class AirstrikeMissileScript : MonoBehaviour
{

    private const float SPEED_STEP = 8f;
    private const float MAX_SPEED = 20f; 

    private GameObject TargetEnemy;
    private bool isLaunched = false;
    private float maxDistance = 0f;
    private float currentDistance = 0f;
    private float currentScale = 0f;
    private float lastAngle = 0f;
    private bool isDummyMissile = false;
    private bool isBlastPlayed = false;

    public tk2dSpriteAnimator BlastAnim;

    float speed = 0.0001f;
    float X_SPEED = 15f;
    /// <summary>
    /// Largest turn per second, in degrees, that followShot lets the heading change through
    /// MoveTowardsAngle.
    /// </summary>
    float tolerance = 180f;
    private bool initailOutOfBounds = true;
    // Use this for initialization
    void Start()
    {
    }
    public void launchMissile(GameObject targetVector, bool isDummy)
    {
        this.TargetEnemy = targetVector;
        this.isDummyMissile = isDummy;
        // Dummy missiles have no collider, so they pass through everything and only show their
        // blast.
        collider.enabled = !isDummyMissile;
        // Starting distance, kept as the reference that Update divides by to get the shrink
        // factor.
        maxDistance = Vector3.Distance(gameObject.transform.position, this.TargetEnemy.transform.position);
        isLaunched = true;
        if (!isDummyMissile)
        {
            UtilMethods.ignoreCollision(this.gameObject, "Bullet");
            UtilMethods.ignoreCollision(this.gameObject, "Button");
            UtilMethods.ignoreCollision(this.gameObject, "ButtonPause");
			UtilMethods.ignoreCollisionForTanks(this.gameObject, "enemy", this.TargetEnemy);
        }

		// Inital Sequence
		StopAllCoroutines();
		// Pooled missiles are reused, so the old followShot is stopped and the scale, speed, angle
		// and blast are reset before each flight.
		transform.localScale = Vector3.one;
		speed = 0.0001f;
		lastAngle = 0f;
		isBlastPlayed = false;
		StartCoroutine(followShot());
    }

    // Update is called once per frame
    void Update()
    {
        if (isLaunched && TargetEnemy != null)
        {
            currentDistance = Vector3.Distance(gameObject.transform.position, TargetEnemy.transform.position);
            // Example: a missile launched 500 units away that is now 250 away gets scale 0.5, and
            // a dummy blasts once it is within 50 units (scale 0.1).
            currentScale = currentDistance / maxDistance;
            transform.localScale = new Vector3(currentScale, currentScale, 1); 

            // isBlastPlayed stops the blast from restarting on every later frame while the scale
            // stays under 0.1.
            if (isDummyMissile && currentScale <= 0.1f && !isBlastPlayed)
            {
				if(audio != null)
				{
					audio.Play();
				}
                isBlastPlayed = true;
				BlastAnim.gameObject.SetActive(true);
                BlastAnim.PlayFrom(0.0f);
                BlastAnim.AnimationEventTriggered = HandleAnimationEvent;
            }


        }
    }

	IEnumerator followShot()
	{
		while(true)
		{
			initailOutOfBounds = false;

			// A target that no longer exists compares equal to null, so the missile deactivates
			// itself and ends the flight.
			if(TargetEnemy == null)
            {
				gameObject.SetActive(false);
				StopAllCoroutines();
                yield break;
            }
			yield return new WaitForEndOfFrame();
			// The target can be destroyed during the wait, so the loop goes back to the check at
			// the top, which then shuts the missile down.
			if(TargetEnemy == null)
			{
				continue;
			}
			// Speed rises per second but is applied per frame: at 60 fps it grows by about 0.13
			// each frame and reaches the cap of 20 after 2.5 seconds.
			speed = speed + SPEED_STEP * Time.deltaTime;
			speed = speed > MAX_SPEED ? MAX_SPEED : speed;
            gameObject.transform.Translate(new Vector3(speed, 0, 0));

            float pAngle = UtilMethods.getAngle(TargetEnemy.transform.position, transform.position);
            // Capping the turn at 180 degrees per second makes the missile curve toward the
            // target, and lastAngle carries the heading from one frame to the next.
            float angle = Mathf.MoveTowardsAngle(lastAngle, Mathf.Rad2Deg * pAngle, tolerance * Time.deltaTime);
            transform.localRotation = Quaternion.Euler(0, 0, angle);
            lastAngle = angle;

			yield return null;
		}
	}
	
	
	#region Animation Handler
	
	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
	{
		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);
		
		if (frame.eventInfo.Equals("DisbleRenderOfParent"))
		{
			print("game object false");
            // Unparenting the blast keeps it visible after the missile object is deactivated on
            // the next line.
            BlastAnim.gameObject.transform.parent = null;
			gameObject.SetActive(false);
			// Only dummies blast; their target is the empty object AirstrikeScript made for them.
			Destroy(TargetEnemy);
		}
		if(frame.eventInfo.Equals("AnimationEnded"))
        {
            BlastAnim.gameObject.SetActive(false);
			print("in end");
        }
        
	}
	
	#endregion
	
}
