/*
 * Spawns one projectile at the agent turned -90° about Y. Projectile moves along its local
 * forward, so it travels toward world left.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "ShootLeft", menuName = "Behaviours/Shoot/Shoot Left")]
public class ShootLeft : ScriptableObject, IBasicBehaviour
{
    [SerializeField] private GameObject projectile;

    public void doBehaviour(NavMeshAgent agent)
    {
        Instantiate(projectile, agent.transform.position, Quaternion.Euler(0, -90, 0));
    }
}
