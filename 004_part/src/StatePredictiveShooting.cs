/*
 * Shooting state that stops the agent and faces it where AimLogic predicts the nearest target will
 * be when a shot arrives.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "PredictiveShooting", menuName = "States/Shoot/PredictiveShooting")]
public class StatePredictiveShooting : ScriptableObject, IBasicState
{
    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {
        agent.velocity = Vector3.zero;

        GameObject closestTarget = AimLogic.FindClosestTarget(agent.transform.position);
        // 100 is the projectile speed. It sets the flight time and so how far ahead the aim leads.
        Vector3 directionToTarget = AimLogic.PredictDirectionToTargetPosition(closestTarget, agent.transform.position, 100);

        agent.transform.LookAt(agent.transform.position + directionToTarget);
    }
    public void Initialize()
    {

    }
}
