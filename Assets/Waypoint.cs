/*
 * Graph node whose neighbors are one-way edges followed by GraphOfWaypoints.Dijkstra, with
 * distance as the cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    public List<Waypoint> neighbors = new List<Waypoint>();
}
