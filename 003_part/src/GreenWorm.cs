/*
 * Holds a NavMeshAgent and a coroutine that waits frame by frame until the agent's remaining
 * distance reaches its stopping distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class GreenWorm : MonoBehaviour
{
    public NavMeshAgent nav;

    IEnumerator TimedTravel()
    {
        while (nav.remainingDistance > nav.stoppingDistance)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
