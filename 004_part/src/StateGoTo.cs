/*
 * Movement state that runs its behaviours only while the agent stays near the waypoint it has
 * locked onto. On each doState it finds the nearest waypoint and re-locks when the agent has left
 * the locked waypoint's collider bounds. When the nearest waypoint is within 3 units of the lock,
 * it runs every behaviour and combines their velocities.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "GoTo", menuName = "States/Movement/GoTo")]
public class StateGoTo : ScriptableObject, IBasicState
{
    internal IBasicBehaviour[] behaviours;
    internal Waypoint finalWaypoint;
    internal GameObject goal;

    public void Initialize(){
        if (this.behaviours == null)
            this.behaviours = new IBasicBehaviour[]{(IBasicBehaviour)ScriptableObject.CreateInstance("Foreward")};
        this.finalWaypoint = null;
    }
    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {
        Waypoint closestWaypoint = graph.FindNearestWaypoint(agent.transform.position);
        
        // Re-locks when there is no lock yet or when the agent is outside the locked waypoint's
        // collider bounds. Each Waypoint needs a Collider for this check.
        if (this.finalWaypoint == null || !this.finalWaypoint.GetComponent<Collider>().bounds.Contains(agent.transform.position))
        {
            this.finalWaypoint = closestWaypoint;
        }
        // Right after a re-lock the distance is 0, so the behaviours run. If the nearest waypoint
        // is 5 units from the lock, the agent keeps its previous velocity.
        if ((closestWaypoint.transform.position - this.finalWaypoint.transform.position).magnitude < 3f)
        {
            // Each behaviour sets velocity outright, so their velocities are added up: forward and
            // right together move diagonally.
            Vector3 velocity = Vector3.zero;
            foreach (IBasicBehaviour behaviour in behaviours)
            {
                behaviour.doBehaviour(agent);
                velocity += agent.velocity;
            }
            agent.velocity = velocity;
        }
    }
}
