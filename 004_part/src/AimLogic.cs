/*
 * Static aiming helpers. FindClosestTarget picks the object tagged "target" that lies nearest a
 * position. PredictDirectionToTargetPosition returns a unit direction that leads that target,
 * built from the partial class's CalculateSpeed and GetTargetDirection.
 */
using UnityEngine;

public partial class AimLogic : MonoBehaviour
{
    public static Vector3 PredictDirectionToTargetPosition(GameObject closestTarget, Vector3 playerPosition, float projectileSpeed)
    {
        Vector3 deltaPosition = closestTarget.transform.position - playerPosition;
        // The first time estimate divides the distance by the target's own speed from
        // CalculateSpeed, not by the projectile speed.
        float timeToTargetFromPlayer = deltaPosition.magnitude / AimLogic.CalculateSpeed(closestTarget);

        Vector3 estimatedTargetPosition = closestTarget.transform.position + timeToTargetFromPlayer * AimLogic.GetTargetDirection(closestTarget);

        float timeToCollision = (estimatedTargetPosition - playerPosition).magnitude / projectileSpeed;// time for projectile to collide with estimated target position

        // The aim point is the target's position moved by timeToCollision times
        // GetTargetDirection. With an estimate 50 units away and projectileSpeed 100, the lead is
        // 0.5 times that direction.
        estimatedTargetPosition = closestTarget.transform.position + timeToCollision * AimLogic.GetTargetDirection(closestTarget);

        return (estimatedTargetPosition - playerPosition).normalized;
    }
    public static GameObject FindClosestTarget(Vector3 playerPosition)
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag("target");
        // targets[0] throws when no active object is tagged "target". Because the comparison is
        // strict, ties keep the earlier object.
        GameObject closestTarget = targets[0];
        float smallestDistance = (closestTarget.transform.position - playerPosition).magnitude;

        foreach (GameObject target in targets)
        {
            float distanceToPlayer = (target.transform.position - playerPosition).magnitude;

            if (distanceToPlayer < smallestDistance)
            {
                closestTarget = target;
                smallestDistance = distanceToPlayer;
            }
        }
        return closestTarget;
    }
}
