/*
 * Stores a player object and a lerp speed, and defines no behaviour.
 */
using UnityEngine;
using TMPro;

public class CameraFollower : MonoBehaviour
{
    public GameObject player;
    public float lerpSpeed;
}
