/*
 * Main-menu buttons. One plays the press sound and asks the shared SceneChangeManager to load a
 * scene by number; the other quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Utilities.Scene;
using Utilities.Sound;

public class MenuLogic : MonoBehaviour
{
    public void ButtonPressLevelChange(int levelNumber)
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        SceneChangeManager.Instance.ChangeScene(levelNumber);
    }

    public void ButtonPressExit()
    {
        Application.Quit();
    }
}
