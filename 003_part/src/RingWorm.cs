/*
 * Holds one AudioSource reference and defines no behaviour.
 */
using UnityEngine;

public class RingWorm : MonoBehaviour
{
    public AudioSource audioS;
}
