/*
 * Shooting behaviour that stops the agent and faces the nearest "target"-tagged object. It then
 * turns 180 degrees about Y, so its back points at that object.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "ShootBack", menuName = "Behaviours/Shoot/Shoot Backward")]
public class ShootBackward : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        agent.velocity = Vector3.zero;
        GameObject closestTarget = AimLogic.FindClosestTarget(agent.transform.position);
        agent.transform.LookAt(closestTarget.transform.position);
        agent.transform.Rotate(0f, 180f, 0f);
    }
}
