/*
 * Holds the player, water, camera, focus point and menu panel, two music sources, a blend value
 * and a clip; StartGame has an empty body.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public GameObject player;
    public GameObject water;
    public GameObject cam;
    public Transform camMenuFocus;
    public GameObject menuPanel;
    public AudioSource menuMusic;
    public AudioSource gameMusic;
    public float audioBlend;
    public AudioClip taDa;


    public void StartGame()
    {

    }
}
