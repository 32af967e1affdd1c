/*
 * Grows a random root chain as soon as the object wakes. GrowRoot places a starting segment and a
 * second prefab, then getNewRoot recursively hangs one new segment under the previous one until
 * the remaining count drops below zero. Each segment is parented to the previous one, tilted by a
 * random angle from minMaxAngle around the parent angle, linked through Root.top and pushed
 * rootOffset units along its own down axis. rootSegments needs at least two prefabs, and the first
 * one must carry a Root component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RootController : MonoBehaviour
{
    public int length;
    public GameObject[] rootSegments; 
    public float rootOffset;
    public Vector2 minMaxAngle;
    public float branchChance;
    void Awake()
    {
        StartCoroutine(GrowRoot());
    }

    void getNewRoot(Root r, int remaining, float parentAngle)
    {

        // Clears r's existing children before growing; Destroy takes effect at frame end, so
        // childCount stays fixed during the loop.
        for (int i = 0; r != null && i < r.transform.childCount; i++)
        {
            Destroy(r.transform.GetChild(i).gameObject);
        }
        // Ends the recursion; with length 3, the calls at 3, 2, 1 and 0 each add one segment, and
        // the call at -1 stops here.
        if (remaining < 0 || r == null)
        {
            Debug.Log("Remaining < 0 or root == null");
            return;
        }


        float rNum = Random.value;
        int numChildren = r.bottom.Count;
        // Taken only when r has no bottom children and the roll falls below branchChance.
        if (rNum < branchChance && numChildren == 0)
        {
            GameObject newSegment = Instantiate(rootSegments[0], r.transform);
            // Draws two random bounds from the parent's range and then picks a value between them,
            // so the angle stays inside parentAngle plus minMaxAngle.
            Vector2 nextGrowAngle = new Vector2(Random.Range(parentAngle + minMaxAngle.x, parentAngle + minMaxAngle.y), Random.Range(parentAngle + minMaxAngle.x, parentAngle + minMaxAngle.y));
            float finalAngle = Random.Range(nextGrowAngle.x, nextGrowAngle.y);
            // Keeps the x and y Euler angles and sets z from the parent's rotation.z, which is a
            // quaternion component, minus the chosen angle.
            newSegment.transform.rotation = Quaternion.Euler(newSegment.transform.rotation.eulerAngles.x, newSegment.transform.rotation.eulerAngles.y, -r.transform.rotation.z - finalAngle);
            // Links the segment first, as setting top also places it above the parent, then moves it
            // rootOffset units down its own rotated up axis, away from the parent.
            Root newRoot = newSegment.GetComponent<Root>();
            newRoot.top = r;
            Vector3 newPos = -newSegment.transform.up * rootOffset;
            newSegment.transform.position = r.transform.position + newPos;
            // Passes the new rotation's quaternion z component as the next parentAngle, whereas
            // the other path passes 0.
            getNewRoot(newRoot, remaining - 1, newSegment.transform.rotation.z);
        }
        else
        {
            GameObject newSegment = Instantiate(rootSegments[0], r.transform);
            // For example, a parentAngle of 0 with minMaxAngle (-20, 20) gives a tilt between -20
            // and 20 degrees.
            float finalAngle = Random.Range(parentAngle + minMaxAngle.x, parentAngle + minMaxAngle.y);
            newSegment.transform.rotation = Quaternion.Euler(newSegment.transform.rotation.eulerAngles.x, newSegment.transform.rotation.eulerAngles.y, -r.transform.rotation.z - finalAngle);
            Root newRoot = newSegment.GetComponent<Root>();
            newRoot.top = r;
            Vector3 newPos = -newSegment.transform.up * rootOffset;
            newSegment.transform.position = r.transform.position + newPos;
            getNewRoot(newRoot, remaining - 1, 0);
        }
    }
    /// <summary>
    /// Scales a chance by 0.95, so 0.5 becomes 0.475.
    /// </summary>
    float DecreaseBranching(float branching)
    {
        return branching * 0.95f;
    }

    IEnumerator GrowRoot()
    {
        // Growth begins from a copy of the first prefab in rootSegments, placed under this object.
        Root r = Instantiate(rootSegments[0], transform).GetComponent<Root>();
        // The second prefab is placed under this object but is not linked into the Root chain.
        Instantiate(rootSegments[1], transform);
        getNewRoot(r, length, 0);
        // The whole chain is built synchronously before this wait of GameManager.speed seconds.
        yield return new WaitForSeconds(GameManager.speed);
    }
}
