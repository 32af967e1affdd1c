/*
 * Spawns one projectile at the agent with no rotation. Projectile moves along its local forward,
 * so it travels toward world forward.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "ShootForward", menuName = "Behaviours/Shoot/Shoot Forward")]
public class ShootForward : ScriptableObject, IBasicBehaviour
{
    [SerializeField] private GameObject projectile;

    public void doBehaviour(NavMeshAgent agent)
    {
        Instantiate(projectile, agent.transform.position, Quaternion.identity);
    }
}
