/*
 * Raises the static OnDangerCollisionEvent when an object tagged "Player" starts touching this
 * object.
 */
using UnityEngine;
using UnityEngine.AI;

public class DangerCollision : MonoBehaviour
{
    static public event System.Action OnDangerCollisionEvent;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            OnDangerCollisionEvent?.Invoke();
        }
    }

}
