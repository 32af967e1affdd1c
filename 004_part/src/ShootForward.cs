/*
 * Shooting behaviour that stops the agent and turns it to face the nearest object tagged "target".
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "ShootForward", menuName = "Behaviours/Shoot/Shoot Forward")]
public class ShootForward : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        agent.velocity = Vector3.zero;
        GameObject closestTarget = AimLogic.FindClosestTarget(agent.transform.position);
        agent.transform.LookAt(closestTarget.transform.position);
    }
}
