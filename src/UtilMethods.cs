using UnityEngine;

public class UtilMethods
{
	public static void ignoreCollision(GameObject obj, string tag)
	{
		foreach (GameObject other in GameObject.FindGameObjectsWithTag(tag))
		{
			Physics.IgnoreCollision(obj.collider, other.collider);
		}
	}

	/// <summary>
	/// Ignores every tank with the tag except the target.
	/// </summary>
	public static void ignoreCollisionForTanks(GameObject obj, string tag, GameObject target)
	{
		foreach (GameObject tank in GameObject.FindGameObjectsWithTag(tag))
		{
			if (tank != target)
			{
				Physics.IgnoreCollision(obj.collider, tank.collider);
			}
		}
	}

	/// <summary>
	/// The angle from origin to target in radians, 0 along +x.
	/// </summary>
	public static float getAngle(Vector3 target, Vector3 origin)
	{
		return Mathf.Atan2(target.y - origin.y, target.x - origin.x);
	}

	public static bool checkTag(GameObject obj, string tag)
	{
		return obj.tag == tag;
	}
}
