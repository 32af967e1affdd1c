/*
 * Holds the player's current state object and replaces it when a state button is pressed. Each
 * handler plays the press sound and creates a new state from its class name. The GoTo handlers set
 * the state's goal to the WinArea, or to the object tagged for the chosen sphere. UpdateText
 * ground-projects the player's position and passes the nearest waypoint to
 * GraphWayPointManager.SelectWayPoint.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities.Sound;

public class StateGameLogic : MonoBehaviour
{
    /// <summary>
    /// Typed as ScriptableObject so any state instance fits. GameLogic's buttons act only when it
    /// holds a StateGoTo.
    /// </summary>
    public ScriptableObject state;
    public GraphOfWaypoints graph;

    public void UpdateText()
    {
        // update shortest path text element
        Vector3 playerPos = GameObject.Find("player").transform.position;
        // Height is set to 0 before the search. If the waypoints also lie at height 0, the match
        // depends only on horizontal distance.
        playerPos.y = 0;
        Waypoint start = graph.FindNearestWaypoint(playerPos);
        // filter path
        GraphWayPointManager graphWayPointManager = GameObject.FindObjectOfType<GraphWayPointManager>();
        graphWayPointManager.SelectWayPoint(start);
    }

    public void ButtonPressStateWait()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);

        this.state = ScriptableObject.CreateInstance("StateWait");
    }
    public void ButtonPressStateGoToWinArea()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        
        // With no WinArea in the scene, FindObjectOfType yields null and the next line throws at
        // .gameObject.
        StateGoTo stateGoTo = (StateGoTo)ScriptableObject.CreateInstance("StateGoTo");
        stateGoTo.goal = GameObject.FindObjectOfType<WinArea>().gameObject;
        this.state = stateGoTo;
    }
    public void ButtonPressStateGoToYellowSphere()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);

        StateGoTo stateGoTo = (StateGoTo)ScriptableObject.CreateInstance("StateGoTo");
        // FindGameObjectWithTag returns null if no active object carries the tag, leaving goal
        // null.
        stateGoTo.goal = GameObject.FindGameObjectWithTag("yellowsphere");
        this.state = stateGoTo;
    }
    public void ButtonPressStateGoToBlueSphere()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);

        StateGoTo stateGoTo = (StateGoTo)ScriptableObject.CreateInstance("StateGoTo");
        stateGoTo.goal = GameObject.FindGameObjectWithTag("bluesphere");
        this.state = stateGoTo;
    }
    public void ButtonPressStateDijkstra()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);

        // Outside scenes whose name starts with "Maze", the graph's goal becomes the WinArea's
        // Waypoint. In maze scenes goalWaypoint keeps whatever it already held.
        this.state = ScriptableObject.CreateInstance("StatePathfindDijkstra");
        // set up final waypoint for graph for those not mazes
        if (!SceneManager.GetActiveScene().name.StartsWith("Maze"))
            graph.goalWaypoint = GameObject.FindObjectOfType<WinArea>().gameObject.GetComponent<Waypoint>();
    }
    public void ButtonPressStateNaiveShooting()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);

        this.state = ScriptableObject.CreateInstance("StateNaiveShooting");
    }
    public void ButtonPressStatePredictiveShooting()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);

        this.state = ScriptableObject.CreateInstance("StatePredictiveShooting");
    }
}
