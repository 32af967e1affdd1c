/*
 * Idle state: every call clears the agent's path so it stands still, and entering the state needs
 * no setup.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Wait", menuName = "States/Movement/Wait")]
public class StateWait : ScriptableObject, IBasicState
{
    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {
        agent.ResetPath();
    }

    public void Initialize()
    {
        
    }
}
