/*
 * Keeps one state asset in the `state` field, and Update calls its doState every frame with the
 * agent, adding the waypoint graph when one is assigned. Each button handler loads a state asset
 * from Resources, calls Initialize on every state except Wait, sets the display label, counts the
 * switch and refreshes the text. Start first switches to Wait, which brings the counter to 0. A
 * loss comes from the counter reaching its maximum or from the danger event, and a win comes from
 * the win-area event; both freeze scaled time and turn off the buttons.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Runs one state asset every frame. Each switch counts toward a loss limit.
/// </summary>
public class StateGameLogic : MonoBehaviour
{
    /// <summary>
    /// Passed to the current state each frame and steered only by it.
    /// </summary>
    [SerializeField] private NavMeshAgent navMeshAgent;
    [SerializeField] private TextMeshProUGUI currentStateText;
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI numberOfStateChangesText;
    [SerializeField] private GameObject winPanel;
    [SerializeField] private GameObject losePanel;
    [SerializeField] private string currentState = "Waiting";
    /// <summary>
    /// Starts at -1 because Start's switch to Wait raises it to 0, so that first switch is free.
    /// </summary>
    [SerializeField] private int numberOfStateChanges = -1;
    [SerializeField] private int numberOfMaxStateChanges = 10;
    [SerializeField] private List<Button> buttons = new List<Button>();

    /// <summary>
    /// A null asset, or one that does not implement IBasicState, makes Update do nothing, so the
    /// agent is not steered.
    /// </summary>
    public ScriptableObject state;
    public GraphOfWaypoints graph;

    void Start()
    {
        ButtonPressStateWait();
        // timeScale is global, so a frozen value left by a win or loss is undone here.
        Time.timeScale = 1;
    }

    /// <summary>
    /// The graph is passed only when set, and the Dijkstra state needs it.
    /// </summary>
    void Update()
    {
        if (state is IBasicState stateScript)
        {
            if(graph != null)
            { 
                stateScript.doState(navMeshAgent, graph);
            }else
            {
                stateScript.doState(navMeshAgent);
            }
        }
    }


    void OnEnable()
    {
        // These events are reached through their types, not an instance, so OnDisable removes the
        // handlers again to keep a disabled object from being called.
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
        // Scaled-time movement stops, but Update keeps calling doState every frame.
        Time.timeScale = 0;
        foreach (var button in buttons)
        {
            button.interactable = false;
        }
    }

    void PlayerLose()
    {
        losePanel.SetActive(true);
        // Can run twice, from the counter and from the event; a second call only repeats the same
        // settings.
        Time.timeScale = 0;
        foreach (var button in buttons)
        {
            button.interactable = false;
        }
    }

    private void IncreaseStateChangeCounter()
    {
        numberOfStateChanges++;
        // With the maximum at 10, the tenth switch by the player loses the game.
        if (numberOfStateChanges >= numberOfMaxStateChanges)
        {
            PlayerLose();
        }
    }

    public void UpdateText()
    {
        // A null state name shows as empty text.
        currentStateText.text = currentState ?? "";
        titleText.text = "Current State";
        numberOfStateChangesText.text = $"State changed: {numberOfStateChanges}/{numberOfMaxStateChanges}";
    }

    public void ButtonPressStateWait()
    {
        // Wait needs no Initialize because it keeps no per-activation data.
        state = Resources.Load<ScriptableObject>("States/Wait");
        currentState = "Waiting";
        IncreaseStateChangeCounter();
        UpdateText();
    }

    public void ButtonPressStateGoToWinArea()
    {
        state = Resources.Load<ScriptableObject>("States/GoToWinArea");
        // The loaded asset keeps its fields between switches, so Initialize re-arms its
        // first-frame setup.
        if (state is IBasicState stateScript)
        {
            stateScript.Initialize();
        }
        currentState = "Going to Green";
        // Counted after `state` is assigned, so a switch that reaches the limit still installs its
        // state before time freezes. UpdateText comes last so the shown count includes this
        // switch.
        IncreaseStateChangeCounter();
        UpdateText();

    }

    public void ButtonPressStateGoToYellowSphere()
    {
        state = Resources.Load<ScriptableObject>("States/GoToYellowSphere");
        if (state is IBasicState stateScript)
        {
            stateScript.Initialize();
        }
        currentState = "Going to Yellow Sphere";
        IncreaseStateChangeCounter();
        UpdateText();
    }

    public void ButtonPressStateGoToBlueSphere()
    {
        state = Resources.Load<ScriptableObject>("States/GoToBlueSphere");
        if (state is IBasicState stateScript)
        {
            stateScript.Initialize();
        }
        currentState = "Going to Cyan Sphere";
        IncreaseStateChangeCounter();
        UpdateText();
    }

    public void ButtonPressStateDijkstra()
    {
        // This state gets the graph only through Update's two-argument call, so `graph` must be
        // assigned in the scene.
        state = Resources.Load<ScriptableObject>("States/Dijkstra");
        if (state is IBasicState stateScript)
        {
            stateScript.Initialize();
        }
        currentState = "Following blue cubes";
        IncreaseStateChangeCounter();
        UpdateText();
    }

    public void ButtonPressStateNaiveShooting()
    {
        state = Resources.Load<ScriptableObject>("States/NaiveShooting");
        if (state is IBasicState stateScript)
        {
            stateScript.Initialize();
        }
        currentState = "Shooting using naive aim";
        IncreaseStateChangeCounter();
        UpdateText();
    }

    public void ButtonPressStatePredictiveShooting()
    {
        state = Resources.Load<ScriptableObject>("States/PredictiveShooting");
        if (state is IBasicState stateScript)
        {
            stateScript.Initialize();
        }
        // The label is display text only and has no effect on which state runs.
        currentState = "Shooting using predictive aim";
        IncreaseStateChangeCounter();
        UpdateText();
    }
}
