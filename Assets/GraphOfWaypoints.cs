/*
 * Runs Dijkstra's shortest path over Waypoint components, using straight-line distances between
 * listed neighbors as edge costs, and stops once goalWaypoint is chosen. The route is rebuilt from
 * a predecessor map and runs from start to goal. FindNearestWaypoint supplies the start node to
 * callers such as StatePathfindDijkstra.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphOfWaypoints : MonoBehaviour
{
    public Waypoint goalWaypoint;

    public List<Waypoint> Dijkstra(Waypoint start)
    {
        // Frontier
        List<Waypoint> pendingWaypointsToVisit = new List<Waypoint>();

        // Edges
        Dictionary<Waypoint, Waypoint> bestWaypoint = new Dictionary<Waypoint, Waypoint>();

        // Minimal distances
        Dictionary<Waypoint, float> bestDistancesToWaypoint = new Dictionary<Waypoint, float>();
        // Every waypoint in the scene starts at infinity, so the relaxation step can look up any
        // neighbor's distance.
        foreach (var waypoint in FindObjectsOfType<Waypoint>())
        {
            bestDistancesToWaypoint[waypoint] = Mathf.Infinity;
        }
        bestDistancesToWaypoint[start] = 0;
        pendingWaypointsToVisit.Add(start);

        while (pendingWaypointsToVisit.Count > 0)
        {
            // Select waypoint F with less cost
            Waypoint current = pendingWaypointsToVisit[0];
            // Picks the lowest-cost pending node with a linear scan. On a tie, the earliest
            // pending node is kept.
            foreach (var waypoint in pendingWaypointsToVisit)
            {
                if (bestDistancesToWaypoint[waypoint] < bestDistancesToWaypoint[current])
                {
                    current = waypoint;
                }
            }

            // Once the goal is selected its distance can no longer improve, so the search ends
            // early.
            if (current == goalWaypoint)
            {
                return ConstructPathFromEnd(bestWaypoint, current);
            }

            // Update F
            pendingWaypointsToVisit.Remove(current);

            // Add discovered waypoints in F 
            foreach (var neighbor in current.neighbors)
            {
                // Compute new costs 
                float newBestDistance = bestDistancesToWaypoint[current] + Vector3.Distance(current.transform.position, neighbor.transform.position);

                // Relaxation
                if (newBestDistance < bestDistancesToWaypoint[neighbor])
                {
                    bestDistancesToWaypoint[neighbor] = newBestDistance;
                    bestWaypoint[neighbor] = current;
                    // Skips a neighbor that is already pending, so no node is listed twice.
                    if (!pendingWaypointsToVisit.Contains(neighbor))
                    {
                        pendingWaypointsToVisit.Add(neighbor);
                    }
                }
            }            
        }
        // Reached when the goal cannot be reached from start, or when goalWaypoint is unset.
        return new List<Waypoint>();
    }

    private List<Waypoint> ConstructPathFromEnd(Dictionary<Waypoint, Waypoint> bestWaypoint, Waypoint end)
    {
        List<Waypoint> path = new List<Waypoint>();

        // The start node never gets a predecessor, so the walk stops there. With links {B:A, C:B}
        // and end C, the result is [A, B, C]. If start is the goal, the result is [start].
        while (bestWaypoint.ContainsKey(end))
        {
            path.Insert(0, end);
            end = bestWaypoint[end];
        }
        path.Insert(0, end);
        return path;
    }

    public Waypoint FindNearestWaypoint(Vector3 position)
    {
        float closestDistance = Mathf.Infinity;
        Waypoint closestWaypoint = null;

        foreach (var waypoint in FindObjectsOfType<Waypoint>())
        {
            float distance = Vector3.Distance(position, waypoint.transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestWaypoint = waypoint;
            }
        }

        // Null when the scene has no Waypoint.
        return closestWaypoint;
    }
}
