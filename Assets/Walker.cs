using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Input is read in Update and applied in FixedUpdate, so the physics step uses the latest axis
/// values.
/// </summary>
public class Walker : MonoBehaviour {
    [SerializeField] private GameObject player; // inherit the player
    [SerializeField] private GameObject victory; // inherit the victory collider
    [SerializeField] private float speed;
    [SerializeField] private float h; // x
    [SerializeField] private float v; // y

    [SerializeField] private Vector3 location; // holds these values


    // variables with a snake system in mind
    [SerializeField] private float rotator; // rotates the head towards the x-axis
    [SerializeField] private float augment; // controls the speed of the rotation
    [SerializeField] private GameObject currentRoot; // returns the current root object underneath the player
    [SerializeField] private CircleCollider2D rootCollider; // returns the root collider

    public LayerMask mask; // plans to make an underground layer



    private void Start() {
    }
    /// <summary>
    /// This only sets a flag; the score is handled by Consume's own 3D trigger.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Nutrient")) {
            other.GetComponent<Consume>().deactivate = true;
            Debug.Log("true");
        }
    }

    /// <summary>
    /// The last root overlapped in a physics step wins when several overlap.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other) {
        if (other.CompareTag("Root")) {
            currentRoot = other.gameObject;
            rootCollider = currentRoot.GetComponent<CircleCollider2D>();
        }
    }

    private void Update() {
        h = Input.GetAxis("Horizontal"); // saves the value
        v = Input.GetAxis("Vertical"); // saves the value
    }

    private void FixedUpdate() {
        // Normalizing makes movement all or nothing: any nonzero vertical input gives full speed,
        // and a negative input reverses it.
        location = (transform.right * v).normalized;

        rotator = h * augment;
        // Inside FixedUpdate, Time.deltaTime returns the fixed step.
        player.transform.position += location * speed * Time.deltaTime;
        // The turn is h times augment in degrees each physics step, so the rate of turning depends
        // on the fixed timestep.
        player.transform.Rotate(transform.forward, rotator);
    }
}
