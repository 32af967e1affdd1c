using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This builds the main root chain at start; the branch component handles nested branches.
/// </summary>
public class RootController : MonoBehaviour {
    // set length of the plant
    public int length;

    // holds root prefabs
    public GameObject[] rootSegments;

    // gap between each root
    public float rootOffset;

    // min and max rotation angle for each root
    public Vector2 minMaxAngle;

    // rng for a chance for the root to branch off into a new root 50/50
    public float branchChance;

    private List<GameObject> roots = null; // list that holds roots

    private int step; // steps the roots systems

    // creates the plant upon entering the game
    private void Start() {
        createRoot();
    }

    // creates the root plant
    private void createRoot() {
        roots = new List<GameObject>();
        GameObject rootObj = GameObject.Instantiate(rootSegments[0]);
        roots.Add(rootObj);

        // rootSegments must hold at least length entries.
        for (int i = 0; i < (length - 1); i++) {
            GameObject rootSeg = Instantiate(rootSegments[i + 1]);
            roots.Add(rootSeg);
            if (Random.value < branchChance) {
                // Branches start with a 0.125 reduction, twice the rate of 0.25 used deeper down,
                // so the first level branches more often.
                rootSeg.GetComponent<branch>().createRoot(i, 0.125f);
            }
        }

        // Each segment is parented to the next one and placed rootOffset below it, so the chain
        // builds downward from the last segment.
        for (int i = 0; i < roots.Count - 1; i++) {
            // sets the roots to organize on top of one another with no gaps.
            roots[i].transform.SetParent(roots[i + 1].transform);
            roots[i].transform.position = roots[i].transform.parent.transform.position +
                (this.transform.up * -rootOffset);
            roots[i].transform.localRotation = Quaternion.Euler(0, 0, Random.Range(minMaxAngle.x, minMaxAngle.y));

            // gives each root a top and bottom so that they can all connect like a linkedlist
            roots[i].GetComponent<Root>().top = roots[i].transform.parent.GetComponent<Root>();
        }

        // anchor is assigned to bottom of the root chain
        roots[roots.Count - 1].transform.position = this.transform.position;
        roots[roots.Count - 1].transform.SetParent(this.transform);
        // A random tilt of the whole plant is applied after the anchor is parented so that every
        // segment turns with it.
        this.transform.rotation = Quaternion.Euler(0, 0, Random.Range(minMaxAngle.x, minMaxAngle.y));
    }

    // root animator for the growth of the roots
    private IEnumerator grow() {
        roots = new List<GameObject>();
        GameObject rootObj = GameObject.Instantiate(rootSegments[0]);
        roots.Add(rootObj);

        // Because step starts at 0 and increments before use, segment 1 is skipped and index step
        // + 1 reaches length, so rootSegments needs length + 1 entries.
        while (step < (length - 1)) {
            step++;
            GameObject rootSeg = Instantiate(rootSegments[step + 1]);
            roots.Add(rootSeg);
            if (Random.value < branchChance) {
                roots[step].GetComponent<branch>().createRoot(step, 0.125f);
            }

            yield return new WaitForSeconds(.25f);
        }
        for (int i = 0; i < roots.Count - 1; i++) {
            // sets the roots to organize on top of one another with no gaps.
            roots[i].transform.SetParent(roots[i + 1].transform);
            roots[i].transform.position = roots[i].transform.parent.transform.position +
                (this.transform.up * -rootOffset);
            roots[i].transform.localRotation = Quaternion.Euler(0, 0, Random.Range(minMaxAngle.x, minMaxAngle.y));
        }
        // anchor is assigned to bottom of the root chain
        roots[roots.Count - 1].transform.position = this.transform.position;
        roots[roots.Count - 1].transform.SetParent(this.transform);
        this.transform.rotation = Quaternion.Euler(0, 0, Random.Range(minMaxAngle.x, minMaxAngle.y));
    }
}
