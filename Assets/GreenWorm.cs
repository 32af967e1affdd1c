using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

// animals that move in straight and curved paths, back and forth a certain distance in a game

public class GreenWorm : MonoBehaviour
{
    // relay for the points
    [SerializeField] private List<GameObject> relayPoints;

    // random set will not return the last value from the set
    private int prevIndex = 5;

    public NavMeshAgent nav;
    
    // Start is called before the first frame update
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        StartCoroutine("Move");
    }

    IEnumerator Move()
    {
        // randomly calls a value from the array, preventing prev values from repeating
        int i = Random.Range(0, relayPoints.Count);

        // With one relay point the loop is skipped, so repeats are allowed; an empty list makes
        // Range return 0 and the indexing throw.
        while (i == prevIndex && relayPoints.Count > 1)
        {
            i = Random.Range(0, relayPoints.Count);
        }
        // sets the random variable to prev value
        prevIndex = i;

        // locates desired place on the map
        GameObject current = relayPoints[i];

        // sends object to this location
        nav.SetDestination(current.transform.position);

        // waits
        yield return new WaitForSeconds(10);
        
        // finally, starts the original function again and lets this run end.
        StartCoroutine(Move());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
