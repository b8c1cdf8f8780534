using UnityEngine;

/// <summary>
/// A side gun (top1, top2). Its first child marks the muzzle; its shells are not counted.
/// </summary>
public class SubFireScript : MonoBehaviour
{
	[SerializeField]
	private Bullet BulletPrefab;
	public float bulletSpeed;

	public void Fire()
	{
		Vector3 muzzle = transform.GetChild(0).position;
		Vector3 facing = (muzzle - transform.position).normalized;
		Bullet shell = ObjectPool.Spawn<Bullet>(BulletPrefab, muzzle, transform.rotation);
		shell.resetBullet();
		shell.gameObject.rigidbody.AddForce(new Vector3(facing.x, facing.y, 0) * bulletSpeed, ForceMode.Impulse);
	}
}
