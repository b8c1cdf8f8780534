/*
 * Counts trigger hits on an enemy tank, returns the projectile that hit it to its pool, and
 * destroys the tank on the hit that makes the count equal MaxHits. Destruction turns off the
 * collider, plays a sound when music is on, raises the static onTankDestroyed event with the
 * object's name, vibrates, shakes the background and hero, and plays the blast. The blast's frame
 * events then hide the tank and reset the blast's scale.
 */
using UnityEngine;

public class EnemyCollisionScript : MonoBehaviour
{
	public int MaxHits = 1;
	private int Hits = 0;

	/// <summary>
	/// Static, so one subscriber hears about every tank.
	/// </summary>
	public static event System.Action<string> onTankDestroyed;

	public tk2dSpriteAnimator BlastAnim;

	private GameObject gameBg;
	private GameObject hero;

	public float BGintensity = 25.0f;
	public float TankIntensity = 10.0f;

    void Start()
    {
		gameBg = GameObject.FindGameObjectWithTag(Constant.Tags.GameBG).gameObject;
		hero = GameObject.FindGameObjectWithTag(Constant.Tags.Hero).gameObject;
    }

    void Update()
    {
    }

	void OnTriggerEnter(Collider collision)
	{
        // Any object entering the trigger counts as a hit, whatever its type.
        Hits++;
        Bullet bullet = collision.gameObject.GetComponent<Bullet>();
        HunterMissileMovementScript hunter = collision.gameObject.GetComponent<HunterMissileMovementScript>();
        AirstrikeMissileScript airstrike = collision.gameObject.GetComponent<AirstrikeMissileScript>();
        if (bullet)
        {
            // Laser bullets keep flying through tanks, and every other bullet type is recycled.
            if (Constant.CurrentBulletType != Constant.BulletType.LASER && Constant.CurrentBulletType != Constant.BulletType.TWINLASER)
            {
                bullet.Recycle<Bullet>();
            }

        }
        else if (hunter)
        {
            hunter.Recycle<HunterMissileMovementScript>();
        }
        else if (airstrike)
        {
			airstrike.Recycle<AirstrikeMissileScript>();
        }
        // The test is equality: the collider goes off at MaxHits, so Hits stops there, and a
        // MaxHits of 0 is never reached.
        if (MaxHits == Hits)
        {
            collider.enabled = false;
			// The sound and the event need a subscriber, but the shake and blast run either way.
			if(onTankDestroyed != null)
			{

				if(Constant.isMusicEnabled)
				{
					audio.Play();
				}
				onTankDestroyed(gameObject.name);
			}
		    Handheld.Vibrate();
			iTween.ShakePosition(gameBg, new Vector3(BGintensity, BGintensity, gameBg.transform.position.z), 1.0f);
			iTween.ShakePosition(hero, new Vector3(TankIntensity, TankIntensity, hero.transform.position.z), 1.0f);

			BlastAnim.gameObject.SetActive(true);
			BlastAnim.PlayFrom(0.0f);
			BlastAnim.AnimationEventTriggered = HandleAnimationEvent;
        }
	}

	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
	{
		tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);
		
		if (frame.eventInfo.Equals("DisbleRenderOfParent"))
		{
            // Unparenting keeps the blast playing after the tank object is deactivated.
            BlastAnim.gameObject.transform.parent = null;
			gameObject.SetActive(false);
            
		}
		else if(frame.eventInfo.Equals("AnimationEnded"))
        {
			BlastAnim.gameObject.transform.localScale = new Vector3(1, 1, 1);
			print("in end");
        }
        
	}
}
