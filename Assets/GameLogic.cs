/*
 * Button presses queue behaviour assets loaded from Resources, and pressing Start plays them in
 * order on one NavMeshAgent, one per second, counting each run as a round. choosenBehaviourList,
 * textToDisplay and numberOfChosenBehaviours are kept in step: every queue button adds to all
 * three, and DoBehaviours removes one label and one count per item it runs. Winning and losing
 * arrive as static events from WinArea and DangerCollision. Both outcomes show a panel, set
 * timeScale to 0 and disable the buttons. Using up the last round without winning is also a loss.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Holds plain ScriptableObjects. An item that is not an IBasicBehaviour, including a null from
    /// a failed Resources.Load, is skipped but still uses up its label and count.
    /// </summary>
    [SerializeField] private List<ScriptableObject> choosenBehaviourList = new List<ScriptableObject>();
    [SerializeField] private List<string> textToDisplay = new List<string>();
    [SerializeField] private NavMeshAgent navMeshAgent;
    [SerializeField] private TextMeshProUGUI behaviourListText;
    [SerializeField] private TextMeshProUGUI behaviourNumberText;
    [SerializeField] private TextMeshProUGUI numberOfTurnsText;
    [SerializeField] private GameObject winPanel;
    [SerializeField] private GameObject losePanel;
    [SerializeField] private int numberOfMaxUseBehaviours = 3;
    [SerializeField] private int numberOfChosenBehaviours;
    [SerializeField] private int numberOfMaxTurns = 10;
    [SerializeField] private int numberOfTurns;
    [SerializeField] private List<Button> buttons= new List<Button>();

    /// <summary>
    /// Buttons stay disabled while this runs, so nothing can be queued in the middle of a round.
    /// The round is counted even when the queue is empty.
    /// </summary>
    IEnumerator DoBehaviours()
    {
        DisableButtons();
        numberOfTurns++;
        UpdateText();
        foreach (var bso in choosenBehaviourList)
        {
            if(bso is IBasicBehaviour behaviour)
            {
                behaviour.doBehaviour(navMeshAgent);
                // The lists were filled in the same order, so the front label always belongs to
                // the item that just ran.
                textToDisplay.RemoveAt(0);
                numberOfChosenBehaviours--;
                UpdateText();
                // WaitForSeconds uses scaled time. If a win or loss sets timeScale to 0, the
                // coroutine stays paused here.
                yield return new WaitForSeconds(1);
                // Stops the agent whether or not it has arrived, so each step gets at most one
                // second of movement.
                navMeshAgent.ResetPath();                
            }
            else
            {
                textToDisplay.RemoveAt(0);
                numberOfChosenBehaviours--;
                UpdateText();
            }
        }
        // The list is cleared after the loop because it cannot be changed while foreach is
        // iterating over it.
        choosenBehaviourList.Clear();
        // With numberOfMaxTurns 10, the tenth Start press raises numberOfTurns to 10, and the test
        // 10 < 10 fails, so the player loses.
        if (numberOfTurns < numberOfMaxTurns)
        {
            EnableButtons();
        }else
        {
            PlayerLose();
        }
               
    }

    private void Start()
    {
        UpdateText();
        // Time.timeScale persists across scene loads, so without this a retry after a win or loss
        // would start frozen.
        Time.timeScale = 1;
    }

    public void UpdateText()
    {
        behaviourListText.text = string.Join(", ", textToDisplay);
        // For example, with 2 items queued and a cap of 3 this shows "Queued: 2/3".
        behaviourNumberText.text = $"Queued: {numberOfChosenBehaviours}/{numberOfMaxUseBehaviours}";
        numberOfTurnsText.text = $"Round: {numberOfTurns}/{numberOfMaxTurns}";
    }

    void OnEnable()
    {
        // The events are static and hold a reference to this instance; OnDisable removes it so a
        // destroyed GameLogic is not called after a scene change.
        DangerCollision.OnDangerCollisionEvent += PlayerLose;
        WinArea.OnWinAreaEvent += PlayerWin;
    }

    void OnDisable()
    {
        DangerCollision.OnDangerCollisionEvent -= PlayerLose;
        WinArea.OnWinAreaEvent -= PlayerWin;
    }

    void PlayerWin()
    {
        winPanel.SetActive(true);
        Time.timeScale = 0;
        foreach (var button in buttons)
        {
            button.interactable = false;
        }
    }

    void PlayerLose()
    {
        losePanel.SetActive(true);
        Time.timeScale = 0;
        foreach(var button in buttons)
        {
            button.interactable = false;
        }
    }

    public void ButtonPressStart()
    {
        StartCoroutine(DoBehaviours());
    }

    public void ButtonPressRight()
    {
        // Each single-step button adds an item only while a slot is free below
        // numberOfMaxUseBehaviours.
        if (numberOfChosenBehaviours < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/Rightward"));
            textToDisplay.Add("Right");
            numberOfChosenBehaviours++;
            UpdateText();
        }       
    }

    public void ButtonPressLeft()
    {
        if (numberOfChosenBehaviours < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/Leftward"));
            textToDisplay.Add("Left");
            numberOfChosenBehaviours++;
            UpdateText();
        }
    }

    public void ButtonPressForward()
    {
        if (numberOfChosenBehaviours < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/Foreward"));
            textToDisplay.Add("Up");
            numberOfChosenBehaviours++;
            UpdateText();
        }
    }

    public void ButtonPressBackward()
    {
        if (numberOfChosenBehaviours < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/Backward"));
            textToDisplay.Add("Down");
            numberOfChosenBehaviours++;
            UpdateText();
        }
    }

    public void ButtonPressShootForeward()
    {
        if (numberOfChosenBehaviours < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/ShootForward"));
            textToDisplay.Add("S-Up");
            numberOfChosenBehaviours++;
            UpdateText();
        }
    }

    public void ButtonPressShootBackward()
    {
        if (numberOfChosenBehaviours < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/ShootBack"));
            textToDisplay.Add("S-Down");
            numberOfChosenBehaviours++;
            UpdateText();
        }
    }

    public void ButtonPressShootLeft()
    {
        if (numberOfChosenBehaviours < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/ShootLeft"));
            textToDisplay.Add("S-Left");
            numberOfChosenBehaviours++;
            UpdateText();
        }
    }

    public void ButtonPressShootRight()
    {
        if (numberOfChosenBehaviours < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/ShootRight"));
            textToDisplay.Add("S-Right");
            numberOfChosenBehaviours++;
            UpdateText();
        }
    }

    public void ButtonPressRightForward()
    {
        // The + 1 requires two free slots. With a cap of 3 and 1 queued, 2 < 3 passes and the
        // count becomes 3. With 2 queued, 3 < 3 fails and nothing is added.
        if (numberOfChosenBehaviours + 1 < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/Rightward"));
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/Foreward"));
            textToDisplay.Add("Right");
            textToDisplay.Add("Up");
            numberOfChosenBehaviours+=2;
            UpdateText();
        }
    }

    public void ButtonPressLeftForward()
    {
        if (numberOfChosenBehaviours + 1 < numberOfMaxUseBehaviours)
        {
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/Leftward"));
            choosenBehaviourList.Add(Resources.Load<ScriptableObject>("Behaviours/Foreward"));
            textToDisplay.Add("Left");
            textToDisplay.Add("Up");
            numberOfChosenBehaviours+=2;
            UpdateText();
        }
    }

    private void DisableButtons()
    {
        foreach (var button in buttons)
        {
            button.interactable = false;
        }
    }

    private void EnableButtons()
    {
        foreach (var button in buttons)
        {
            button.interactable = true;
        }
    }
}
