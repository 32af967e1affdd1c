/*
 * A state: Initialize prepares its fields, and doState acts on the agent, optionally with a
 * waypoint graph.
 */
using UnityEngine;
using UnityEngine.AI;

public interface IBasicState
{
    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null);
    public void Initialize();
}
