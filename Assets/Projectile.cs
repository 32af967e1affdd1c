/*
 * Moves along its own forward axis at the given speed. It destroys itself on any collision, or
 * once it is distance units from where it was enabled.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField] private float speed = 10;
    [SerializeField] private int distance = 100;

    private Vector3 startPosition;

    void OnEnable()
    {
         // The start point is taken at enable time, so range is measured from the spawn position.
         startPosition = transform.position; 
    }

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
        if(Vector3.Distance(startPosition, transform.position) >= distance)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Destroy(gameObject);
    }
}
