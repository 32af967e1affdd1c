using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Victory : MonoBehaviour
{
   [SerializeField] private GameObject player; // insert player prefab
   [SerializeField] private GameObject victory;
   [SerializeField] private GameObject endBox; // victory collider
   [SerializeField] private GameObject endScore;
   private Text scoreText;
   /// <summary>
   /// The score count is set by Consume once ten nutrients are collected; before that it stays 0.
   /// </summary>
    public int scoreNum;
   // Start is called before the first frame update
    void Start()
    {
        endScore.SetActive(false);
        scoreText = endScore.GetComponent<Text>();
    }

        // call this when the win condition is met
    public void WinGame()
    {
        victory.SetActive(true); // activates the victory card
        player.SetActive(false);
        endScore.SetActive(true);
        scoreText.text = "Score: " + scoreNum;
        endScore.GetComponent<Text>().text = scoreText.text;
        Debug.Log(scoreText.text);
        // The reload is called by method name after two seconds, giving time for the victory card
        // to show.
        Invoke("reloadScene", 2);
    }

   void reloadScene()
   {
       SceneManager.LoadScene(SceneManager.GetActiveScene().name);
   }

   // Update is called once per frame
    void Update()
    {
        
    }
}
