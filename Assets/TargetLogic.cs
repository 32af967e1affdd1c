/*
 * When hit by a collider tagged "Projectile", hides the linked block and this target, then
 * rebuilds the NavMesh without them. Nothing happens when block is unset.
 */
using Unity.AI.Navigation;
using UnityEngine;

public class TargetLogic : MonoBehaviour
{
    [SerializeField] private GameObject block;
    [SerializeField] private NavMeshSurface navMeshSurface;

    private void OnCollisionEnter(Collision collision)
    {
        if(block != null && collision.collider.tag == "Projectile")
        {
            block.SetActive(false);
            gameObject.SetActive(false);
            navMeshSurface.BuildNavMesh();
        }
        
    }

}
