// Stand-in for 2D Toolkit's sprites and sprite animation (tk2d), not the toolkit itself: a sprite
// keeps its spriteId, and an animator steps through a clip that the host gives it, frame by frame,
// raising AnimationEventTriggered for each frame reached that carries an event.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
}

public class tk2dSpriteAnimationFrame
{
	public string eventInfo = "";
}

public class tk2dSpriteAnimationClip
{
	public float fps = 10f;
	public tk2dSpriteAnimationFrame[] frames;

	public tk2dSpriteAnimationFrame GetFrame(int frame) => frames[frame];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip clip;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	float clipTime;
	int lastFrame;
	bool playing;

	public void PlayFrom(float clipStartTime)
	{
		clipTime = clipStartTime;
		lastFrame = (int)(clipStartTime * clip.fps) - 1;
		playing = true;
	}

	void Update()
	{
		if (!playing) return;
		clipTime += Time.deltaTime;
		int reached = Math.Min((int)(clipTime * clip.fps), clip.frames.Length - 1);
		while (lastFrame < reached)
		{
			lastFrame++;
			if (clip.frames[lastFrame].eventInfo != "" && AnimationEventTriggered != null)
				AnimationEventTriggered(this, clip, lastFrame);
		}
		playing = lastFrame < clip.frames.Length - 1;
	}
}
