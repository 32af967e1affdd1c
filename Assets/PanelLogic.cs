/*
 * Panel buttons that load build index 0, reload the active scene, or load the next scene in build
 * order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelLogic : MonoBehaviour
{
    public void ButtonPressExitToMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void ButtonPressRetryLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ButtonPressNextLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
