/*
 * State asset that steers the agent toward the scene object whose name matches the serialized
 * target. Initialize marks the state as new. The first doState call after that clears the old
 * path, and every call re-aims at the object's current position.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "GoTo", menuName = "States/Movement/GoTo")]
public class StateGoTo : ScriptableObject, IBasicState
{
    [SerializeField] private GameObject target;
    private GameObject foundObject;
    private bool newState;

    public void Initialize()
    {
        newState = true;
        // Looked up again on entering the state, as the asset may have loaded before this scene.
        foundObject = GameObject.Find(target.name);
    }

    void OnEnable()
    {
        // Runs when the asset loads, which may be before the scene holding the object exists.
        foundObject = GameObject.Find(target.name);
    }

    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {
        if (newState)
        {
            agent.ResetPath();
            newState = false;
        }

        // If no object with that name is found, the agent stays still after the reset.
        if (foundObject != null)
        {
            agent.SetDestination(foundObject.transform.position);
        }
    }
}
