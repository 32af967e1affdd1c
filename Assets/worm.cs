/*
 * Holds a speed value and defines no behaviour.
 */
using UnityEngine;

public class worm : MonoBehaviour
{
    public float speed;
}
