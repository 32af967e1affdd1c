/*
 * End-of-level panel buttons. Each plays the press sound, then loads scene 0, reloads the active
 * scene by name, or loads the next numbered level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Utilities.Scene;
using Utilities.Sound;

public class PanelLogic : MonoBehaviour
{
    public void ButtonPressExitToMenu()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        SceneChangeManager.Instance.ChangeScene(0);
    }

    public void ButtonPressRetryLevel()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        SceneChangeManager.Instance.ChangeScene(SceneManager.GetActiveScene().name);
    }

    public void ButtonPressNextLevel()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        // The level number is the single digit at index 5 of the scene name, so 3 loads 4. Shorter
        // names or a non-digit there throw.
        int current = int.Parse(SceneManager.GetActiveScene().name.Substring(5, 1));
        int next = current + 1;
        SceneChangeManager.Instance.ChangeScene(next);
    }
}
