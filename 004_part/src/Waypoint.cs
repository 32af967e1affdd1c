/*
 * Graph node whose neighbors list holds its edges. The search reads neighbors[0], so the list must
 * not be empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Waypoint : MonoBehaviour
{
    public List<Waypoint> neighbors;
}
