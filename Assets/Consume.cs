using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This expects scoreNum's text to hold only an integer, or int.Parse throws.
/// </summary>
public class Consume : MonoBehaviour
{
    [SerializeField] private GameObject nutrient; // nutrient object
    [SerializeField] private GameObject player; // obj of player
    [SerializeField] private GameObject victory;
    [SerializeField] private GameObject returnToSurface;
    [SerializeField] private GameObject endBox; // victory collider
    public GameObject scoreNum; // text component
    private int score; // score read from the text
    private Text scoreText; // score text
    private Text finalScore;
    public bool deactivate;

    private void Start()
    {
        // The count lives in the shared Text and is read back from it, so several nutrients can
        // add to one count.
        score = int.Parse(scoreNum.GetComponent<Text>().text);
        scoreText = scoreNum.GetComponent<Text>();

        victory.SetActive(false); // sets the victory card
        returnToSurface.SetActive(false);
        endBox.SetActive(false);
    }

    private IEnumerator Reload() // load the current scene after death
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // if the player triggers the nutrient
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            consumed();
        }
    }

    void consumed() // function called when player has triggered the nutrient
    {
        // This re-reads the text because other nutrients may have changed it since Start.
        score = int.Parse(scoreNum.GetComponent<Text>().text);
        
        score++;
        scoreText.text = "" + score;
        scoreNum.GetComponent<Text>().text = scoreText.text;

        // Ten nutrients unlock the surface exit and pass the score on; each one after that raises
        // it again.
        if (score >= 10)
        {
            returnToSurface.SetActive(true);
            endBox.SetActive(true);
            endBox.GetComponent<Victory>().scoreNum = score;
        }
        // Turning off the nutrient object keeps it from scoring twice.
        nutrient.SetActive(false); // deactivates the nutrient
        
    }

    void reloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
