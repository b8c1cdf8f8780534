/// <summary>
/// A weapon's limits: hits before a hit-based bullet is recycled, and the lifetime of a time-based one.
/// </summary>
public class BulletDTO
{
	public int MaxBulletHits;
	public float MaxTime;
}
