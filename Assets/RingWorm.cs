using UnityEngine;

public class RingWorm : MonoBehaviour
{
    public AudioSource audioS;

    private bool played;
    // Update is called once per frame
    void Update()
    {
        // rotate continuously around the y-axis
        transform.Rotate(0, 30 * Time.deltaTime, 0, Space.World);

        // At 30 degrees a second, this window opens for about a third of a second in each
        // twelve-second turn.
        if (transform.localEulerAngles.y > 0 && transform.localEulerAngles.y < 10)
        {
            if (!played)
            {
                played = true;
            }
        }
        else
        {
            played = false;
        }
    }
}
