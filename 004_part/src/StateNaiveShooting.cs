/*
 * Shooting state that stops the agent and turns it toward the nearest "target"-tagged object's
 * current position, with no lead. Initialize has nothing to set up.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "NaiveShooting", menuName = "States/Shoot/NaiveShooting")]
public class StateNaiveShooting : ScriptableObject, IBasicState
{
    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {
        agent.velocity = Vector3.zero;
        GameObject closestTarget = AimLogic.FindClosestTarget(agent.transform.position);
        Vector3 directionToClosestTarget = (closestTarget.transform.position - agent.transform.position).normalized;
        // Looking at a point one unit along the direction gives the same facing as looking at the
        // target itself.
        agent.transform.LookAt(agent.transform.position + directionToClosestTarget);
    }
    public void Initialize()
    {

    }
}
