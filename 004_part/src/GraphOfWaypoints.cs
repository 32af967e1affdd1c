using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class GraphOfWaypoints : MonoBehaviour
{
    public Waypoint goalWaypoint;
    /// <summary>
    /// Despite the name, this is a greedy depth-first walk: it steps to the unvisited neighbor
    /// nearest the goal and backtracks on dead ends. Edge weights are ignored, so the path need not
    /// be shortest.
    /// </summary>
    public List<Waypoint> Dijkstra(Waypoint start)
    {
        List<Waypoint> priorityTrack = new List<Waypoint>();
        HashSet<Waypoint> visited = new HashSet<Waypoint>();

        Waypoint current = start;
        // Loops until it reaches goalWaypoint, which is never added to the result. If the goal is
        // unreachable, backtracking eventually empties the list and indexing throws.
        while (current != goalWaypoint)
        {
            priorityTrack.Add(current);
            visited.Add(current);
            // Every waypoint needs at least one neighbor, or this index throws.
            Waypoint greedy = current.neighbors[0];
            foreach (var neighbor in current.neighbors)
                if (!visited.Contains(neighbor) && (visited.Contains(greedy) || (neighbor.transform.position - this.goalWaypoint.transform.position).magnitude < (greedy.transform.position - this.goalWaypoint.transform.position).magnitude))
                //!visited.Contains(neighbor) indicates the neighbor node has not been visited yet, 
                //visited.Contains(greedy) indicates that our greedy node has been visited before, and we wish to look through all the nodes to ensure that there are no nodes that have yet to be visited
                //(neighbor.transform.position - this.goalWaypoint.transform.position).magnitude < (greedy.transform.position - this.goalWaypoint.transform.position).magnitude used to indicate that the node is closer in proximity to the goal than the greedy node, and so we update greedy to this node. This allows for greedy to not be locked in to local maxima
                {
                    greedy = neighbor;

                }
            if (!visited.Contains(greedy))
            {
                current = greedy;
            }
            else
            {
                // The first removal drops the dead-end node. The second drops the node we step
                // back to, because the next pass re-adds it.
                priorityTrack.RemoveAt(priorityTrack.Count - 1);
                current = priorityTrack[priorityTrack.Count - 1];
                priorityTrack.RemoveAt(priorityTrack.Count - 1); // if we have visited all of the neighbors of the node, we backtrack to our previous node and avoid including node in path
                //RemoveAt(Count -1 ) used as the last node in the path is the node in which our current node is connected to; therefore, we must delete both this node we are backtracking to and it's most recent path node (i.e. we have two deletions)
            }
        }

        return priorityTrack;
    }

    /// <summary>
    /// Searches every Waypoint in the scene, not only this graph's. At least one must exist.
    /// </summary>
    public Waypoint FindNearestWaypoint(Vector3 position)
    {
        Waypoint[] waypoints = GameObject.FindObjectsOfType<Waypoint>();
        Waypoint closestWaypoint = waypoints[0];
        float smallestDistance = (position - waypoints[0].transform.position).magnitude;
        // find closest waypoint
        foreach (Waypoint waypoint in waypoints)
        {
            // compute new delta
            float delta = (position - waypoint.transform.position).magnitude;

            // check if this waypoint is nearer
            if (delta < smallestDistance)
            {
                closestWaypoint = waypoint;
                smallestDistance = delta;
            }
        }

        
        return closestWaypoint;
    }
}
