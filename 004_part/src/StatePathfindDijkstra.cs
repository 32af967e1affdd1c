/*
 * Pathfinding state. Each call finds the waypoint nearest the agent and runs the graph's Dijkstra
 * search from it. It moves the object tagged "other" to the path's last waypoint, then runs the
 * inner StateGoTo that Initialize creates.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Dijkstra", menuName = "States/Movement/Dijkstra")]
public class StatePathfindDijkstra : ScriptableObject, IBasicState
{
    private StateGoTo goTo;
    public void Initialize(){
        this.goTo = (StateGoTo)ScriptableObject.CreateInstance("StateGoTo");
    }
    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {
        Waypoint closestWaypoint = graph.FindNearestWaypoint(agent.transform.position);
        // Dijkstra runs twice with the same start: once for the list and once for its Count.
        Waypoint finalWaypoint = graph.Dijkstra(closestWaypoint)[graph.Dijkstra(closestWaypoint).Count - 1];
        GameObject other = GameObject.FindGameObjectWithTag("other");
        other.transform.position = finalWaypoint.transform.position;
        this.goTo.doState(agent, graph); // update goal for goTo state
    }
}
