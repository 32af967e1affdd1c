/*
 * Eases the camera each frame toward the player plus the offset captured at start.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour {
    public GameObject player;
    private Vector3 camOffset;
    public float lerpSpeed;

    private void Start() {
        camOffset = transform.position - player.transform.position;
    }

    private void LateUpdate() {
        if (player != null) {
            // A lerpSpeed of 0 freezes the camera and 1 snaps it exactly.
            transform.position = Vector3.Lerp(transform.position, player.transform.position + camOffset, lerpSpeed);
        }
    }
}
