/*
 * Holds a score count; WinGame has an empty body.
 */
using UnityEngine;
using TMPro;

public class Victory : MonoBehaviour
{
    public int scoreNum;
    public void WinGame()
    {

    }
}
