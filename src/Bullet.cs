/*
 * A pooled projectile that turns to face its velocity, reacts to what it hits by tag, and returns
 * itself to the pool by hit count, time limit or wall type. resetBullet reloads the properties for
 * Constant.CurrentBulletType and clears counters and motion on each reuse. Update tracks the time
 * limit and remembers the last position before a collision. When a cluster bullet leaves a
 * collision, fireCluster uses that position to fire two bullets at plus and minus 45 degrees
 * through PlayerControlScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{

    public Constant.BulletType BulletType;
    private int currentDestroyCount = 0;
    public BulletDTO BulletProperties;
    public Color BulletColor;
    [SerializeField]
    private GameObject Thurster;
    public bool isHitBased = false;
    public bool isTimeBased = false;
    private float timer = 0;
    private bool isTimerOn = false;
    public float AngleOffset = 0f;
    public Constant.BulletColor bColor;
    private bool isButtonUp = true;
    private PlayerControlScript PlayerScript;
    private Vector3 tempPos;
    /// <summary>
    /// While true, Update stops refreshing tempPos, so fireCluster spawns from the point just
    /// before contact.
    /// </summary>
    private bool isBulletColliding = false;

    // Use this for initialization
    void Start()
    {
        // Assumes the PlayerControlScript sits on the second child of the Hero-tagged object.
        PlayerScript = GameObject.FindGameObjectWithTag(Constant.Tags.Hero).gameObject.transform.GetChild(1).gameObject.GetComponent<PlayerControlScript>();
    }

    public void resetBullet()
    {
        Constant.setBulletColor(gameObject, bColor);
        BulletProperties = Constant.getBulletProperties(Constant.CurrentBulletType);
        Constant.setBulletSprites(gameObject);
        currentDestroyCount = 0;
        timer = 0f;
        // Restarts the time limit. Update switches it off after recycling, so a bullet recycles
        // once per flight.
        isTimerOn = true;
        isBulletColliding = false;
        this.renderer.material.color = BulletColor;
        // Clears motion and rotation left over from the bullet's previous use in the pool.
        this.rigidbody.angularVelocity = Vector3.zero;
        this.rigidbody.velocity = Vector3.zero;
        gameObject.transform.eulerAngles = Vector3.zero;
        

    }

    public bool isOutOfBound()
    {
        Vector3 pos = gameObject.transform.position;
        // Bounds form a square from -1000 to 1000 on both axes around the origin.
        if ((pos.x < -1000f || pos.x > 1000f || pos.y > 1000f || pos.y < -1000f))
        {
            return true;
        }
        return false;
    }

	private IEnumerator Timer() 
	{
		while(true)
		{
			if(isOutOfBound())
			{
				this.Recycle<Bullet>();
			}
			
			yield return new WaitForEndOfFrame();
		}
	}

    void OnCollisionEnter(Collision collision)
    {
        isBulletColliding = true;
        bulletCollisionFunctionality(collision);
    }

	void OnCollisionExit(Collision collision)
	{

		// Splitting happens on exit, after the bounce, while tempPos still holds the position from
		// before contact.
		if(BulletType == Constant.BulletType.CLUSTER )
		{
			fireCluster();
		}
		isBulletColliding = false;
	}

	public void fireCluster()
	{

		Vector3 position = tempPos;
		float localAngle = transform.eulerAngles.z;
		print("local angle : " + localAngle);
		// Anticlock - rightside
		Bullet b1 = PlayerScript.fireForCluser(position, localAngle + 45, null, gameObject);

		// Clock - leftside
		PlayerScript.fireForCluser(position, localAngle - 45, b1, gameObject);
		// Becoming MORTAR stops a second split on the next collision exit.
		BulletType = Constant.BulletType.MORTAR;
	}

    public void ignoreCollision()
    {
       GameObject[] allBullets = GameObject.FindGameObjectsWithTag("Bullet");

       for (int j = 0; j < allBullets.Length; j++)
       {
           // Only bullets that exist at the moment of the call are ignored.
           Physics.IgnoreCollision(gameObject.collider, allBullets[j].collider);
       }
    }

    public void bulletCollisionFunctionality(Collision collisionObject)
    {
        switch (collisionObject.gameObject.tag)
        {
            case Constant.Tags.ConcreteWall: concreteWall(); break;
            case Constant.Tags.GlassWall: glassWall(collisionObject); break;
            case Constant.Tags.ReflectingWall: playHitSound(collisionObject);reflectingWall(); break;
            case Constant.Tags.WoodenMovePieces: playHitSound(collisionObject);woodenMovePieces(); break;
            case Constant.Tags.Button: buttonHit(collisionObject); break;
            case Constant.Tags.ButtonWallDoor: doorHit(); break;
            // Bullets hitting each other do nothing.
            case Constant.Tags.Bullet: break;
            case Constant.Tags.Barrel: barrelHit(collisionObject); break;
            default: break;
        }
    }

    public void bulletHitStuff()
    {
        if (isHitBased)
        {
            // In the code shown only reflecting walls call this. With MaxBulletHits 3, the third
            // bounce recycles the bullet.
            currentDestroyCount++;

            if (currentDestroyCount >= this.BulletProperties.MaxBulletHits)
            {
                this.Recycle<Bullet>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isTimeBased && isTimerOn)
        {
            timer += Time.deltaTime;
            // Example: with MaxTime 2, a time-based bullet is recycled after two seconds of
            // frames.
            if (timer >= BulletProperties.MaxTime)
            {
                this.Recycle<Bullet>();
                timer = 0;
                isTimerOn = false;
            }
        }
        bulletRotation();

        if (!isBulletColliding)
        {
            tempPos = this.transform.position;
        }
    }

    private void bulletRotation()
    {
        Vector3 velocity = gameObject.rigidbody.velocity;
        // Atan2 gives the travel direction: a velocity of (0, -5) gives -90 degrees, so the sprite
        // points down.
        float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        transform.localRotation = Quaternion.Euler(0, 0, angle);
    }

    private void reflectingWall()
    {
        bulletHitStuff();
    }

    private void concreteWall()
    {
        this.Recycle<Bullet>();
    }

    private void glassWall(Collision collision)
    {
		MirrorScript mirror = collision.gameObject.GetComponent<MirrorScript>();
		// A glass-wall object carries either a MirrorScript or a WoodenBoxScript. Either one
		// animates, and the bullet is always recycled.
		if (mirror)
		{
			mirror.playAnimation();
		}
		else
		{
			WoodenBoxScript wooden = collision.gameObject.GetComponent<WoodenBoxScript>();
			wooden.playAnimation();
		}
		
		this.Recycle<Bullet>();
    }

    private void woodenMovePieces()
    {
    }



    private void buttonHit(Collision collision)
    {
        DoorButtonScript button = collision.gameObject.GetComponent<DoorButtonScript>();
        if (button)
        {
            // One hit toggles both linked doors, and each door ignores the call while it is still
            // moving.
            button.Door1.openCloseDoor();
            button.Door2.openCloseDoor();
        }
    }

    private void doorHit()
    {
    }

    private void barrelHit(Collision collision)
    {
        BarrelScript barrel = collision.gameObject.GetComponent<BarrelScript>();
        if (barrel)
        {
            barrel.playBlast();
        }
        this.Recycle<Bullet>();
    }

    public void onBarrelAnimComplete(tk2dSpriteAnimator pAnimator, tk2dSpriteAnimationClip mAnimClip)
    {

    }

    public void playHitSound(Collision collisionObject)
    {
        if (collisionObject.gameObject.audio != null)
        {
            collisionObject.gameObject.audio.Play();
        }
    }
}
