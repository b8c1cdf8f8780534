// Stand-in for iTween, not the library itself: MoveTo, ScaleTo and ShakePosition play over the engine
// stand-in's frames, end exactly on their target, and MoveTo and ScaleTo then send oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	float duration, elapsed;
	Action<float> apply;
	GameObject completeTarget;
	string complete;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		bool local = Equals(args["islocal"], true);
		Vector3 from = local ? t.localPosition : t.position, to = (Vector3)args["position"];
		// Moves in a straight line from start to target; iTween itself eases by default and reads
		// further keys such as easetype and delay, which this stub ignores.
		Play(target, (float)args["time"], f => { if (local) t.localPosition = from + (to - from) * f; else t.position = from + (to - from) * f; }, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 from = t.localScale, to = (Vector3)args["scale"];
		Play(target, (float)args["time"], f => t.localScale = from + (to - from) * f, args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Transform t = target.transform;
		Vector3 rest = t.localPosition;
		var jolt = new System.Random();
		Func<float, float> within = a => (float)(jolt.NextDouble() * 2 - 1) * a;
		Play(target, time, f => t.localPosition = f < 1f ? rest + new Vector3(within(amount.x), within(amount.y), within(amount.z)) : rest, new Hashtable());
	}

	static void Play(GameObject target, float time, Action<float> apply, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.duration = time;
		tween.apply = apply;
		tween.completeTarget = args["oncompletetarget"] as GameObject;
		tween.complete = args["oncomplete"] as string;
	}

	void Update()
	{
		if (elapsed >= duration) return;
		elapsed = Mathf.Min(elapsed + Time.deltaTime, duration);
		apply(elapsed / duration);
		if (elapsed < duration) return;
		Destroy(this);
		if (complete != null) completeTarget.SendMessage(complete);
	}
}
