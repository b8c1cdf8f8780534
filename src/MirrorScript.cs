using UnityEngine;

/// <summary>
/// A glass piece. When hit it breaks: its collider goes off, its animation plays, and it is hidden
/// when the animation ends.
/// </summary>
public class MirrorScript : MonoBehaviour
{
	public void playAnimation()
	{
		collider.enabled = false;
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		animator.PlayFrom(0.0f);
		animator.AnimationEventTriggered = HandleAnimationEvent;
	}

	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
	{
		if (clip.GetFrame(frameNo).eventInfo.Equals("AnimationEnded"))
		{
			gameObject.SetActive(false);
		}
	}
}
