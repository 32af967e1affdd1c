/*
 * Movement state that walks the agent along the Dijkstra route from the waypoint nearest to it to
 * the graph's goal. The route is computed once, on the first doState call after Initialize. Later
 * calls move on to the next waypoint whenever the agent is within 0.2 units of the current one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "Dijkstra", menuName = "States/Movement/Dijkstra")]
public class StatePathfindDijkstra : ScriptableObject, IBasicState
{
    private List<Waypoint> currentPath;
    private int currentIndex;
    private bool newState;

    public void Initialize()
    {
        newState = true;
    }

    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {

        if (newState)
        {
            agent.ResetPath();
            // This branch dereferences graph, so a graph must be passed whenever the state is new.
            Waypoint startWaypoint = graph.FindNearestWaypoint(agent.transform.position);

            if (startWaypoint == null)
            {
                // Returns before newState is cleared, so the next call tries again.
                return;
            }
            currentPath = graph.Dijkstra(startWaypoint);            
            currentIndex = 0;

            if (currentPath.Count > 0)
            {
                agent.SetDestination(currentPath[0].transform.position);
            }
            newState = false;
        }

        // After the last waypoint, currentIndex keeps growing but the bounds check stops further
        // destinations.
        if (!agent.pathPending && agent.remainingDistance < 0.2f)
        {
            currentIndex++;
            if (currentIndex < currentPath.Count)
            {
                agent.SetDestination(currentPath[currentIndex].transform.position);
            }
        }
    }
}
