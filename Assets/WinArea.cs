/*
 * Raises the static OnWinAreaEvent when an object tagged "Player" starts touching this area.
 */
using UnityEngine;
using UnityEngine.AI;

public class WinArea : MonoBehaviour
{
    static public event System.Action OnWinAreaEvent;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            OnWinAreaEvent?.Invoke();
        }
    }

}
