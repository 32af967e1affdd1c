/*
 * Rises steadily with a small sideways sway and ends the round when the player touches it: it
 * shows the defeat card, hides the player and nutrient objects, shows the final score only when
 * the shared score is above zero, and reloads the scene two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndCard : MonoBehaviour
{
    public float speed;

    [SerializeField] private GameObject defeat; // defeat elements
    [SerializeField] private GameObject score;
    [SerializeField] private GameObject endScore;
    private Text scoreText;
    public int scoreNum;

    [SerializeField] private GameObject nutrient; // reset the nutrient
    [SerializeField] private GameObject nutrientNum;
    
    // Start is called before the first frame update
    void Start()
    {
        defeat.SetActive(false);
        endScore.SetActive(false);
        scoreText = endScore.GetComponent<Text>();

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The score is read back from the shared Text, so that text must hold an integer or
            // int.Parse throws.
            if (int.Parse(score.GetComponent<Text>().text) > 0)
            {
                scoreNum = int.Parse(score.GetComponent<Text>().text);
                defeat.SetActive(true);
                other.gameObject.SetActive(false);
                endScore.SetActive(true);
                scoreText.text = "Score: " + scoreNum;
                endScore.GetComponent<Text>().text = scoreText.text;
                nutrient.SetActive(false);
                nutrientNum.SetActive(false);
                // The coroutine is started by name, so the string must match the private Reload
                // method.
                StartCoroutine("Reload");
            }
            else
            {
                defeat.SetActive(true);
                other.gameObject.SetActive(false);
                nutrient.SetActive(false);
                nutrientNum.SetActive(false);
                StartCoroutine("Reload");
            }
            
        }
    }

    private IEnumerator Reload() // load the current scene after death
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // Update is called once per frame
    void Update()
    {
        // The sway is Sin(Time.time) times 0.01 each frame, so unlike the upward motion it is not
        // scaled by deltaTime.
        transform.position += transform.up * speed * Time.deltaTime + transform.right * Mathf.Sin(Time.time) * .01f;
    }
}
