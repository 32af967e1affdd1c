/*
 * Behaviour asset that moves the NavMeshAgent multiplier units toward world right (positive X)
 * from where it stands.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Rightward", menuName = "Behaviours/Movement/Rightward")]
public class Rightward : ScriptableObject, IBasicBehaviour
{
    [SerializeField] private int multiplier = 1;

    public void doBehaviour(NavMeshAgent agent)
    {
        Vector3 target = agent.transform.position + Vector3.right * multiplier;
        // With a multiplier of 0 the target is the agent's own position, so no destination is set.
        if (target != agent.transform.position)
        {
            agent.SetDestination(target);
        }

    }
}
