using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "ShootRight", menuName = "Behaviours/Shoot/Shoot Right")]
public class ShootRight : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        agent.velocity = Vector3.zero;
        GameObject closestTarget = AimLogic.FindClosestTarget(agent.transform.position);
        agent.transform.LookAt(closestTarget.transform.position);
        // A quarter turn back about Y after facing the target puts the right side toward it.
        agent.transform.Rotate(0f, -90f, 0f);
    }
}
