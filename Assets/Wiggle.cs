/*
 * Pulls the tail toward the head each frame, moving a tenth of the remaining distance and slowly
 * turning to face the head, until the two are within 0.1 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wiggle : MonoBehaviour {
    public Transform head;
    public Transform tail;
    
    private Vector3[] points;
    private int index;
   
    // Use this for initialization
    void Start() {
        points = new Vector3[10];
    }
   
    // Update is called once per frame
    void Update() {
        points[0] = head.transform.position;     
      
        if (Vector3.Distance(tail.transform.position, points[0]) > .1f) {
            tail.transform.position = Vector3.Lerp(tail.transform.position, points[0], .1f);
            // Rotation eases by only 1% per frame, so turning lags well behind the position.
            tail.transform.rotation = Quaternion.Lerp(tail.transform.rotation, Quaternion.LookRotation(points[0] - tail.transform.position), .01f);
        }
    }

    IEnumerator follow() {
        while (true) {
            yield return new WaitForSeconds(.1f);

            points[0] = head.transform.position;

            if (index < points.Length) {
                index++;
            }
            else {
                index = 0;
            }
        }
    }
}
