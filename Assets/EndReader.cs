using UnityEngine;

public class EndReader : MonoBehaviour
{
    [SerializeField] private GameObject endBox;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Only objects tagged Finish trigger the win, and endBox must carry a Victory component.
        if (other.CompareTag("Finish"))
        {
            endBox.GetComponent<Victory>().WinGame();
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
