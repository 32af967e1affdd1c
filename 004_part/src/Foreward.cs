/*
 * Behaviour that sets the agent's velocity to full speed along its own local forward axis, in
 * world space.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Foreward", menuName = "Behaviours/Movement/Foreward")]
public class Foreward : ScriptableObject, IBasicBehaviour
{
    public void doBehaviour(NavMeshAgent agent)
    {
        agent.velocity = agent.transform.TransformDirection(Vector3.forward) * agent.speed;
    }
}
