/// <summary>
/// A wooden box behind glass breaks as a mirror does.
/// </summary>
public class WoodenBoxScript : MirrorScript
{
}
