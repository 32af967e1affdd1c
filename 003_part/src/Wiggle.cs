/*
 * Turns this object to face the tail's position every frame; WiggleBody only waits until the end
 * of one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Wiggle : MonoBehaviour
{
    public Transform head;
    public Transform tail;

    private void Update()
    {
        transform.LookAt(tail.position);
    }

    private IEnumerator WiggleBody()
    {
        yield return new WaitForEndOfFrame();
    }
}
