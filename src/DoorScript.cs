/*
 * Slides a door along its local x axis with iTween, switching between open and closed on each call
 * and ignoring calls while a move is running.
 */
using System.Collections;
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    public Constant.DoorMovement DoorMovement;
    public float DOOR_OPEN_CLOSE_TIME = 2.0f;
    public float DOOR_OPEN_CLOSE_DISTANCE;
    bool isOpen = false;
    private bool isTweening = false;
    float doorMovementMultiplier = 0;
    // Use this for initialization
    void Start()
    {
    }

    public void openCloseDoor()
    {
        if (isTweening)
            return;

        // isTweening is cleared only in onDoorOpenCloseComplete, which iTween calls by name
        // through "oncomplete". Renaming that method would leave the door locked after its first
        // move.
        isTweening = true;
        isOpen = !isOpen;
        if (DoorMovement == Constant.DoorMovement.UP)
        {
            doorMovementMultiplier = -1;
        }
        else
        {
            doorMovementMultiplier = 1;
        }

        // Example: for an UP door with distance 100, opening moves x by -100 and closing moves it
        // by +100, so the door returns to where it started. Other directions reverse both signs.
        Vector3 newPos = new Vector3(transform.localPosition.x + DOOR_OPEN_CLOSE_DISTANCE * (isOpen ? doorMovementMultiplier : -doorMovementMultiplier), transform.localPosition.y, transform.localPosition.z);
        Hashtable option = new Hashtable();
        option.Add("position", newPos);
        option.Add("time", DOOR_OPEN_CLOSE_TIME);
        option.Add("oncompletetarget", gameObject);
        option.Add("oncomplete", "onDoorOpenCloseComplete");
        option.Add("islocal", true);
        iTween.MoveTo(gameObject, option);
    }

    void onDoorOpenCloseComplete()
    {
        print("door open complete");
        isTweening = false;
    }
}
