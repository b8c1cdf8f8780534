/*
 * A barrel that explodes when a bullet hits it (Bullet.barrelHit calls playBlast) or when an
 * object tagged WoodenMovePieces collides with it. It plays its sound, switches to sprite 7, plays
 * the blast animation and hides the blast when the clip reports its end.
 */
using UnityEngine;

public class BarrelScript : MonoBehaviour
{

    public tk2dSpriteAnimator BlastAnim;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

	public void playBlast()
	{
		audio.Play();
		// Turning the collider off keeps later bullets or pieces from starting the blast again.
		collider.enabled = false;
		gameObject.GetComponent<tk2dSprite>().spriteId = 7;
		BlastAnim.gameObject.SetActive(true);
		BlastAnim.PlayFrom(0.0f);
		// The handler is assigned rather than added, so each blast leaves exactly one handler on
		// the animator.
		BlastAnim.AnimationEventTriggered = HandleAnimationEvent;

	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("WoodenMovePieces"))
        {
            onCollisionWithSteelBox();
        }
    }


    void onCollisionWithSteelBox()
    {
        playBlast();
    }

    void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
    {
        tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);
        if (frame.eventInfo.Equals("DisbleRenderOfParent"))
        {
        }
        else if (frame.eventInfo.Equals("AnimationEnded"))
        {
            print("in end");
            BlastAnim.gameObject.SetActive(false);
        }

    }
}
