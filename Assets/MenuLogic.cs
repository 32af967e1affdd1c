/*
 * Menu button handlers that load a scene by its build index or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuLogic : MonoBehaviour
{
    public void ButtonPressLevelChange(int levelNumber)
    {
        SceneManager.LoadScene(levelNumber);
    }


    public void ButtonPressExit()
    {
        Application.Quit(); 
    }
}
