/*
 * Behaviour that sets the agent's velocity to full speed along its own local right axis, in world
 * space.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Rightward", menuName = "Behaviours/Movement/Rightward")]
public class Rightward : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        agent.velocity = agent.transform.TransformDirection(Vector3.right) * agent.speed;
    }
}
