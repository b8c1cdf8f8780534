/*
 * Once isStarted is true, sets the agent's destination to the target's current position every
 * frame, so the agent follows a moving target.
 */
using UnityEngine;

public class NavMeshAi : MonoBehaviour
{
    public NavMeshAgent nav;
    public Transform target;
    public bool isStarted = false;

    void Start()
    {
       
    }


    void Update()
    {
        if (isStarted)
        {
            nav.destination = target.position;   
        }
       
    }
       
      
    }
