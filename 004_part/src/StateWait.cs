/*
 * Idle state: every doState call sets the agent's velocity to zero, and Initialize does nothing.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Wait", menuName = "States/Movement/Wait")]
public class StateWait : ScriptableObject, IBasicState
{
    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {
        agent.velocity = Vector3.zero; // stop
    }
    public void Initialize()
    {
        
    }
}
