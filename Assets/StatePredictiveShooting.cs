/*
 * Same as naive shooting, except it aims where the nearest target will be when the shot arrives.
 * AimLogic reads the target's Rigidbody velocity, so each target needs a Rigidbody.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "PredictiveShooting", menuName = "States/Shoot/PredictiveShooting")]
public class StatePredictiveShooting : ScriptableObject, IBasicState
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

        time += Time.deltaTime;

        // For a target 10 units away moving right at 2 units/s with a projectile speed of 10, the
        // flight time is 1 s, so the aim point is 2 units right of the target.
        if (closestTarget != null && time > timeToShoot)
        {
            // Determine shooting direction (Predictive approach)
            Vector3 shootingDirection = AimLogic.PredictDirectionToTargetPosition(closestTarget, agent.transform.position, 10);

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
