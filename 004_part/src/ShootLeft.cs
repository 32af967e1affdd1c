using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "ShootLeft", menuName = "Behaviours/Shoot/Shoot Left")]
public class ShootLeft : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        agent.velocity = Vector3.zero;
        GameObject closestTarget = AimLogic.FindClosestTarget(agent.transform.position);
        agent.transform.LookAt(closestTarget.transform.position);
        // A quarter turn about Y after facing the target puts the left side toward it.
        agent.transform.Rotate(0f, 90f, 0f);
    }
}
