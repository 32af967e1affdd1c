/*
 * Any collision with this object raises a static event, which GameLogic handles as a loss.
 */
using System;
using UnityEngine;

public class DangerCollision : MonoBehaviour
{
    public static event Action OnDangerCollisionEvent;

    private void OnCollisionEnter(Collision collision)
    {
        OnDangerCollisionEvent?.Invoke();
    }
}
