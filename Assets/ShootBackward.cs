/*
 * Spawns one projectile at the agent turned 180° about Y. Projectile moves along its local
 * forward, so it travels toward world back.
 */
using UnityEngine;
using UnityEngine.AI;

[CreateAssetMenu(fileName = "ShootBack", menuName = "Behaviours/Shoot/Shoot Backward")]
public class ShootBackward : ScriptableObject, IBasicBehaviour
{
    [SerializeField] private GameObject projectile;

    public void doBehaviour(NavMeshAgent agent)
    {
        Instantiate(projectile, agent.transform.position, Quaternion.Euler(0, 180, 0));
    }
}
