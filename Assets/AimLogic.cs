using UnityEngine;

/// <summary>
/// Static helpers shared by the shooting states for picking and leading targets.
/// </summary>
public class AimLogic : MonoBehaviour
{
    /// <summary>
    /// The target must carry a Rigidbody and projectileSpeed must be above zero. E.g. 20 units away
    /// at speed 10 gives 2 s, so a target moving (1,0,0) is aimed 2 units further along x.
    /// </summary>
    public static Vector3 PredictDirectionToTargetPosition(GameObject closestTarget, Vector3 playerPosition, float projectileSpeed)
    {
        // Get the velocity of the target
        Rigidbody rb = closestTarget.GetComponent<Rigidbody>();
        Vector3 targetVelocity = rb.velocity;

        // Get target position
        Vector3 targetPosition = closestTarget.transform.position;

        // Calculate the time it takes for the projectile to reach the target
        float timeToReachTarget = Vector3.Distance(playerPosition, targetPosition) / projectileSpeed;

        // Predict the position of the target
        Vector3 predictedPosition = targetPosition + targetVelocity * timeToReachTarget;

        // Calculate the direction from the player to the predicted position of the target
        Vector3 shootingDirection = (predictedPosition - playerPosition).normalized;

        return shootingDirection;
    }

    /// <summary>
    /// Returns null when nothing is tagged "Target". On equal distances the first one found is
    /// kept.
    /// </summary>
    public static GameObject FindClosestTarget(Vector3 playerPosition)
    {
        // Find all target cubes in the scene
        GameObject[] targetCubes = GameObject.FindGameObjectsWithTag("Target");

        // Set initial closest distance to max value and initialize closest target as null
        float closestDistance = Mathf.Infinity;
        GameObject closestTarget = null;

        // Find the closest target
        foreach (GameObject targetCube in targetCubes)
        {
            float distanceToPlayer = Vector3.Distance(targetCube.transform.position, playerPosition);

            // Update closest target if a closer one is found
            if (distanceToPlayer < closestDistance)
            {
                closestDistance = distanceToPlayer;
                closestTarget = targetCube;
            }

        }

        return closestTarget;
    }

}
