/*
 * Chooses the button sprite for the current episode and holds the two doors that a bullet hit on
 * this button toggles.
 */
using UnityEngine;

public class DoorButtonScript : MonoBehaviour
{
    public DoorScript Door1;
    public DoorScript Door2;

    // Use this for initialization
	void Start()
	{
        tk2dSprite tk = gameObject.GetComponent<tk2dSprite>();
        if(tk)
        {
            tk.spriteId = getButtonId();
        }
	}

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Episodes 2, 3 and 5 get sprites 45, 46 and 49. Episodes 1 and 4 and any other value fall
    /// back to sprite 27.
    /// </summary>
    public int getButtonId()
    {
        switch (Constant.CURRENT_EPISODE)
        {
            case 1:
                return 27;

            case 2:
                return 45;

            case 3:
                return 46;

            case 4:
                return 27;

            case 5:
                return 49;

            default :
                return 27;
        }
    }
}
