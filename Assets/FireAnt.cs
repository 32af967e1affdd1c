using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// This has no behaviour yet.
/// </summary>
public class FireAnt : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
