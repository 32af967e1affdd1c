/*
 * Button handlers for direct player commands and for refreshing the shortest-path display. Every
 * command plays the press sound and builds fresh behaviour instances from their class names. When
 * the StateGameLogic on the same object holds a StateGoTo, those instances become that state's
 * complete behaviour list, its waypoint lock is dropped and it is reinitialized. Buttons that name
 * two behaviours have their velocities summed by StateGoTo. ButtonPressStart schedules UpdateText
 * for one frame later through UpdateTexts. UpdateText passes the waypoint nearest the object named
 * "player" to GraphWayPointManager.SelectWayPoint.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Utilities.Sound;
using UnityEngine.SceneManagement;


public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Unlike StateGameLogic.UpdateText, this searches with the player's full position, height
    /// included. It also finds the graph in the scene on each call instead of using an assigned
    /// field.
    /// </summary>
    public void UpdateText()
    {
        // update shortest path text element
        GraphOfWaypoints graph = GameObject.FindObjectOfType<GraphOfWaypoints>();
        // GameObject.Find returns null if no active object is named "player", and this line then
        // throws.
        Waypoint start = graph.FindNearestWaypoint(GameObject.Find("player").transform.position);
        // filter path
        GraphWayPointManager graphWayPointManager = GameObject.FindObjectOfType<GraphWayPointManager>();
        graphWayPointManager.SelectWayPoint(start);
    }
    /// <summary>
    /// The sound always plays. The refresh starts only in scenes whose name begins "County", and
    /// Substring(0, 6) throws for a scene name shorter than six characters.
    /// </summary>
    public void ButtonPressStart()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);

        // execute waypoint update in very next frame (allows for the showing up of bounding cubes)
        if(SceneManager.GetActiveScene().name.Substring(0, 6) == "County")
            StartCoroutine(UpdateTexts());
    }
    public void ButtonPressRight()
    {
        // sound
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        // Each directional button replaces StateGoTo's behaviours and resets its waypoint lock.
        // Buttons do nothing unless the current state is StateGoTo.
        // CreateInstance by type name; renaming a behaviour class breaks this lookup silently
        // until the cast fails.
        IBasicBehaviour toMake = (IBasicBehaviour)ScriptableObject.CreateInstance("Rightward");
        // Without a StateGameLogic on this object GetComponent yields null and this line throws. A
        // state of any other type fails the pattern, so the body is skipped.
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[]{ toMake };
            // With the lock cleared, the next doState locks onto whichever waypoint is nearest at
            // that moment.
            _stateGoTo.finalWaypoint = null;
            // Initialize keeps this array, because it only supplies a default Foreward when
            // behaviours is null.
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressLeft()
    {
        //also sound
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        IBasicBehaviour toMake = (IBasicBehaviour)ScriptableObject.CreateInstance("Leftward");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake };
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressForward()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        // The names passed to CreateInstance match the class names exactly, including the spelling
        // "Foreward".
        IBasicBehaviour toMake = (IBasicBehaviour)ScriptableObject.CreateInstance("Foreward");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake };
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressBackward()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        IBasicBehaviour toMake = (IBasicBehaviour)ScriptableObject.CreateInstance("Backward");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake };
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressShootForeward()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        // Shoot behaviours zero the velocity and turn the agent toward the nearest target. Under
        // StateGoTo the summed velocity is therefore zero and the agent turns in place.
        IBasicBehaviour toMake = (IBasicBehaviour)ScriptableObject.CreateInstance("ShootForward");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake };
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressShootBackward()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        IBasicBehaviour toMake = (IBasicBehaviour)ScriptableObject.CreateInstance("ShootBackward");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake };
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressShootLeft()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        IBasicBehaviour toMake = (IBasicBehaviour)ScriptableObject.CreateInstance("ShootLeft");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake };
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressShootRight()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        IBasicBehaviour toMake = (IBasicBehaviour)ScriptableObject.CreateInstance("ShootRight");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake };
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressRightForward()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        IBasicBehaviour toMake1 = (IBasicBehaviour)ScriptableObject.CreateInstance("Foreward");
        IBasicBehaviour toMake2 = (IBasicBehaviour)ScriptableObject.CreateInstance("Rightward");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            // StateGoTo adds the two velocities. Forward and right at speed 3 give a local (3, 0,
            // 3), about 4.24 long, so the diagonal is faster than either button alone.
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake1 , toMake2};
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    public void ButtonPressLeftForward()
    {
        SoundManager.PlaySound(SoundManager.Sound.ButtonPress);
        IBasicBehaviour toMake1 = (IBasicBehaviour)ScriptableObject.CreateInstance("Foreward");
        IBasicBehaviour toMake2 = (IBasicBehaviour)ScriptableObject.CreateInstance("Leftward");
        if (this.GetComponent<StateGameLogic>().state is StateGoTo _stateGoTo)
        {
            _stateGoTo.behaviours = new IBasicBehaviour[] { toMake1, toMake2 };
            _stateGoTo.finalWaypoint = null;
            _stateGoTo.Initialize();
        }
    }
    private IEnumerator UpdateTexts()
    {
        // yield return null resumes on the next frame, after that frame's Update calls. UpdateText
        // then runs once and the coroutine ends.
        yield return null;
        UpdateText();
    }

    
}
