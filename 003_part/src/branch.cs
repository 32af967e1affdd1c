/*
 * Holds root-growth settings like RootController's; createRoot has an empty body.
 */
using UnityEngine;

public class branch : MonoBehaviour
{
    public GameObject[] rootSegments; 
    public float rootOffset;
    public Vector2 minMaxAngle;
    public float branchChance;

    public void createRoot(int len, float branchChanceDrop) 
    {

    }
}
