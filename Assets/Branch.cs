using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Each segment prefab is expected to carry both a branch and a Root component, because createRoot
/// calls GetComponent on them for each.
/// </summary>
public class branch : MonoBehaviour {
    public GameObject[] rootSegments; // holds root prefabs
    public float rootOffset; // gap between roots
    public Vector2 minMaxAngle; // min and max rotation angle for each root
    public float branchChance; // rng for a chance for the root to branch off into a new root 50/50
    private List<GameObject> roots = null; // list that holds roots

    private int step; // steps the roots systems
    
    private int length;
    private float addChance;

    // recursive way of creating a new branch of roots
    public void createRoot(int len, float branchChanceDrop) {
        // The chance drops by branchChanceDrop on every nested call, so deeper branches split less
        // often and the recursion stops once branchChance falls below zero.
        branchChance -= branchChanceDrop;
        transform.rotation = Quaternion.Euler(0, 0, 0);

        roots = new List<GameObject>();
        GameObject rootObj = GameObject.Instantiate(rootSegments[0]);
        roots.Add(rootObj);
        rootObj.transform.position = this.transform.position;

        // rootSegments must hold at least len entries, since index i + 1 reaches len - 1; with len
        // 0 or 1 no loop runs and a single segment is made.
        for (int i = 0; i < (len - 1); i++) {
            GameObject rootSeg = Instantiate(rootSegments[i + 1]);
            if (Random.value < branchChance) {
                // This branches from the earlier segment with length i, so a branch made at step 3
                // is three segments long.
                roots[i].GetComponent<branch>().createRoot(i, 0.25f);
            }
            roots.Add(rootSeg);
        }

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
    }
}
