/*
 * Behaviour that sets the agent's velocity to full speed along its own local backward axis,
 * converted to world space.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Backward", menuName = "Behaviours/Movement/Backward")]
public class Backward : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        agent.velocity = agent.transform.TransformDirection(Vector3.back) * agent.speed;
    }
}
