/*
 * Shooting state that fires at the current position of the nearest "Target"-tagged object on a
 * fixed interval. Initialize must be called on entering the state; the first doState call after it
 * stops the agent and restarts the timer.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "NaiveShooting", menuName = "States/Shoot/NaiveShooting")]
public class StateNaiveShooting : ScriptableObject, IBasicState
{
    [SerializeField] private GameObject projectile;
    [SerializeField] private float timeToShoot = 1f;
    [SerializeField] private float time;
    private bool newState;

    public void doState(NavMeshAgent agent, GraphOfWaypoints graph = null)
    {
        if (newState)
        {
            agent.ResetPath();
            time = 0;
            newState = false;
        }

        GameObject closestTarget = AimLogic.FindClosestTarget(agent.transform.position);

        // The timer keeps running while no target exists. A shot therefore fires on the first
        // frame a target appears once the interval has passed.
        time += Time.deltaTime;

        // With timeToShoot 1, a shot fires on the first frame the accumulated time exceeds one
        // second, and then the count restarts from 0.
        if (closestTarget != null && time > timeToShoot)
        {
            // Determine shooting direction
            Vector3 shootingDirection = (closestTarget.transform.position - agent.transform.position).normalized;

            // Instantiate a projectile at the player's position facing the shooting direction
            Instantiate(projectile, agent.transform.position, Quaternion.LookRotation(shootingDirection));
            time = 0;
        }
    }

    public void Initialize()
    {
        newState = true;
    }
}
