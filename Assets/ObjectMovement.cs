/*
 * Moves this object back and forth between two marker objects at a constant speed.
 */
using UnityEngine;

public class ObjectMovement : MonoBehaviour
{
    [SerializeField] private GameObject startPoint;
    [SerializeField] private GameObject endPoint;
    [SerializeField] private float speed = 1;

    private Vector3 positionStartPoint;
    private Vector3 positionEndPoint;
    private float pathDuration;

    private void Start()
    {
        // The marker positions are read once, so moving the markers later has no effect.
        positionStartPoint = startPoint.transform.position;
        positionEndPoint = endPoint.transform.position;

        float distance = Vector3.Distance(positionStartPoint, positionEndPoint);
        pathDuration = distance / speed;
    }

    private void Update()
    {
        // PingPong rises from 0 to pathDuration and falls back, and the division turns that into t
        // from 0 to 1. With distance 4 and speed 2, pathDuration is 2, and at time 3 t is 0.5.
        float t = Mathf.PingPong(Time.time, pathDuration) / pathDuration;
        transform.position = Vector3.Lerp(positionStartPoint, positionEndPoint, t);
    }
}
