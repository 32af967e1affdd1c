/*
 * Behaviour that moves the agent at full speed directly away from the nearest object tagged
 * "target".
 */
using UnityEngine;
using UnityEngine.AI;

public partial class RunAway : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        GameObject closestTarget = AimLogic.FindClosestTarget(agent.transform.position);
        agent.velocity = (agent.transform.position - closestTarget.transform.position).normalized *agent.speed;
    }
}
