using UnityEngine;

/// <summary>
/// Once enabled, turns the missile toward the nearest tank, at most tolerance degrees a second, as
/// the air strike missiles turn, and keeps its speed along its facing.
/// </summary>
public class HunterMissileMovementScript : MonoBehaviour
{
	public float tolerance = 180f;

	void Update()
	{
		GameObject target = null;
		float nearest = float.MaxValue;
		foreach (GameObject tank in GameObject.FindGameObjectsWithTag("enemy"))
		{
			float distance = Vector3.Distance(tank.transform.position, transform.position);
			if (distance < nearest)
			{
				nearest = distance;
				target = tank;
			}
		}
		if (target == null)
		{
			return;
		}

		float pAngle = Mathf.Rad2Deg * UtilMethods.getAngle(target.transform.position, transform.position);
		float angle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, pAngle, tolerance * Time.deltaTime);
		transform.localRotation = Quaternion.Euler(0, 0, angle);
		rigidbody.velocity = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0) * rigidbody.velocity.magnitude;
	}
}
