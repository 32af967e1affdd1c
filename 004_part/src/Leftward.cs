/*
 * Behaviour that sets the agent's velocity to full speed along its own local left axis, in world
 * space.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Leftward", menuName = "Behaviours/Movement/Leftward")]
public class Leftward : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        agent.velocity = agent.transform.TransformDirection(Vector3.left) * agent.speed;
    }
}
