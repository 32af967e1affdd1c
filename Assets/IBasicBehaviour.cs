/*
 * One action on a NavMeshAgent. StateGoTo runs several per call and sums their velocities.
 */
using UnityEngine;
using UnityEngine.AI;

public interface IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent);
}
