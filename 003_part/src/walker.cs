/*
 * Holds a single layer mask and defines no behaviour.
 */
using UnityEngine;

public class Walker : MonoBehaviour
{
    public LayerMask mask;
}
