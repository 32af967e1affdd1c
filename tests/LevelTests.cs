/*
 * Plays the Menu, Level1 and Level2 scenes through click commands on named objects. It checks the
 * queued-behaviour game and the state game, then calls GraphOfWaypoints.Dijkstra and
 * AimLogic.FindClosestTarget directly. Load sets up the game, loads a scene and runs one frame, so
 * Start has run before any click. Level1 tests queue moves, press Start and advance time in steps
 * around one second, reading QueuedText, QueueText, RoundText and every Button's interactable
 * flag. Level2 tests press state buttons on StateGameLogic and watch the player's NavMeshAgent
 * move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The behaviour and state game (scenes Menu, Level1, Level2 as the example builds them) and the
// rules it rests on: the queue and turn limits, the state-change limit, Dijkstra and target search.
public class LevelTests : IDisposable
{
    // A win or a loss stops time for every scene after it.
    public void Dispose() => Time.timeScale = 1;

    static void Load(string scene)
    {
        Game.Setup();
        Game.Command("load " + scene);
        Host.Frame(0.02f);
    }

    static void Click(string line) => Game.Command("click " + line);
    static GameObject Find(string name) => Game.Find(name);
    static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;
    static Vector3 Player => Find("Player").transform.position;
    /// <summary>
    /// Collects the interactable flag of every Button among the loaded objects. A test asserts that
    /// no true is present (all buttons locked) or that no false is present (all unlocked).
    /// </summary>
    static IEnumerable<bool> ButtonsOn => Host.Objects.Select(g => g.GetComponent<Button>()).Where(b => b).Select(b => b.interactable);
    static int Projectiles => Host.Objects.Count(g => g.name == "Projectile(Clone)");

    /// <summary>
    /// The default tolerance of 0.01 fits positions reached exactly. Moving agents and projectiles
    /// get a wider tolerance.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) < within, $"{actual} is not at {expected}");

    [Fact]
    public void MenuLoadsALevelAndExitQuits()
    {
        Load("Menu");
        Click("Menu ButtonPressLevelChange 1");
        Assert.Equal("Level1", Host.ActiveSceneName);
        Load("Menu");
        Click("Menu ButtonPressExit");
        Assert.True(Host.QuitRequested);
    }

    [Theory]
    [InlineData("ButtonPressExitToMenu", "Menu")]
    [InlineData("ButtonPressRetryLevel", "Level1")]
    [InlineData("ButtonPressNextLevel", "Level2")]
    public void PanelButtonsLoadTheirScene(string method, string scene)
    {
        Load("Level1");
        // Queueing Backward and starting walks the player into the danger, which shows LosePanel
        // within a second.
        Click("GameLogic ButtonPressBackward");
        Click("GameLogic ButtonPressStart");
        Host.Run(1);
        Assert.True(Find("LosePanel").activeSelf);
        Click("LosePanel " + method);
        Host.Frame(0.02f);
        Assert.Equal(scene, Host.ActiveSceneName);
        // After a scene load the panel may no longer exist, so a missing object counts as hidden.
        Assert.False(Find("LosePanel")?.activeSelf ?? false);
    }

    [Fact]
    public void StartRunsTheQueueOneSecondApart()
    {
        Load("Level1");
        // The fourth click finds the three slots full and is dropped. Forward shows as Up in the
        // queue text.
        foreach (var b in new[] { "Right", "Forward", "Left", "Backward" }) Click("GameLogic ButtonPress" + b);
        Assert.Equal("Queued: 3/3", Text("QueuedText"));
        Assert.Equal("Right, Up, Left", Text("QueueText"));
        Click("GameLogic ButtonPressStart");
        // Every button stays locked while the queue runs.
        Assert.DoesNotContain(true, ButtonsOn);
        Assert.Equal("Round: 1/10", Text("RoundText"));
        // Moves are taken one second apart. The first 2-unit step is done by 0.9 s, the second by
        // 1.9 s and the third by 3.1 s. The queue is then empty and the buttons unlock.
        Host.Run(0.9f);
        Near(new Vector3(2, 0, 0), Player);
        Host.Run(1);
        Near(new Vector3(2, 0, 2), Player);
        Host.Run(1.2f);
        Near(new Vector3(0, 0, 2), Player);
        Assert.Equal("Queued: 0/3", Text("QueuedText"));
        Assert.DoesNotContain(false, ButtonsOn);
    }

    // Up to three behaviours; a pair needs two free slots.
    [Theory]
    [InlineData(2, "ButtonPressShootLeft", "Queued: 3/3")]
    [InlineData(3, "ButtonPressShootLeft", "Queued: 3/3")]
    [InlineData(1, "ButtonPressRightForward", "Queued: 3/3")]
    [InlineData(2, "ButtonPressRightForward", "Queued: 2/3")]
    [InlineData(2, "ButtonPressLeftForward", "Queued: 2/3")]
    public void QueueLimitAndTwoSlotRule(int queued, string method, string shown)
    {
        // Two queued Rights leave room for ShootLeft, but three do not. A pair fits after one
        // queued move (1 + 2 = 3) but not after two.
        Load("Level1");
        for (int i = 0; i < queued; i++) Click("GameLogic ButtonPressRight");
        Click("GameLogic " + method);
        Assert.Equal(shown, Text("QueuedText"));
    }

    [Fact]
    public void TheTenthRoundWithoutAWinLoses()
    {
        Load("Level1");
        // Nine empty Starts count nine rounds. The tenth without a win shows LosePanel and locks
        // every button.
        for (int i = 0; i < 9; i++) Click("GameLogic ButtonPressStart");
        Assert.Equal("Round: 9/10", Text("RoundText"));
        Assert.False(Find("LosePanel").activeSelf);
        Assert.DoesNotContain(false, ButtonsOn);
        Click("GameLogic ButtonPressStart");
        Assert.True(Find("LosePanel").activeSelf);
        Assert.DoesNotContain(true, ButtonsOn);
    }

    [Fact]
    public void AShotHidesTheTargetAndItsBlock()
    {
        Load("Level1");
        Click("GameLogic ButtonPressShootLeft");
        Click("GameLogic ButtonPressStart");
        // One frame after Start the projectile is already on the negative x side.
        Host.Frame(0.02f);
        Assert.True(Find("Projectile(Clone)").transform.position.x < 0);
        Host.Run(1);
        Assert.False(Find("TargetA").activeSelf);
        Assert.False(Find("Block").activeSelf);
        // The ground's NavMeshSurface is expected to have built exactly once by then.
        Assert.Equal(1, Find("Ground").GetComponent<NavMeshSurface>().builds);
        Assert.Equal(0, Projectiles);
    }

    [Fact]
    public void AShotFliesAlongItsAxisToItsRange()
    {
        Load("Level1");
        Click("GameLogic ButtonPressShootRight");
        Click("GameLogic ButtonPressStart");
        Host.Run(1.9f);
        // The shot is near x 19 at 1.9 s and has been removed by 2.1 s.
        Near(new Vector3(19, 0, 0), Find("Projectile(Clone)").transform.position, 0.05f);
        Host.Run(0.2f);
        Assert.Equal(0, Projectiles);
    }

    [Fact]
    public void RunAwaySendsTheAgentAwayFromTheNearestTarget()
    {
        Load("Level1");
        var agent = Find("Player").GetComponent<NavMeshAgent>();
        // Calls the behaviour directly on the agent, outside the queue. The expected velocity is
        // along +x at full agent speed, so after one second the player is about agent.speed along
        // x.
        ScriptableObject.CreateInstance<RunAway>().doBehaviour(agent);
        Near(new Vector3(agent.speed, 0, 0), agent.velocity);
        Host.Run(1);
        Near(new Vector3(agent.speed, 0, 0), Player, 0.05f);
    }

    [Theory]
    [InlineData("RightForward Right", "WinPanel", "LosePanel")]
    [InlineData("Backward", "LosePanel", "WinPanel")]
    public void TouchingTheWinAreaOrTheDangerEndsTheGame(string moves, string shown, string hidden)
    {
        Load("Level1");
        // RightForward then Right reaches the win area. Backward alone reaches the danger.
        foreach (var m in moves.Split(' ')) Click("GameLogic ButtonPress" + m);
        Click("GameLogic ButtonPressStart");
        Host.Run(3);
        Assert.True(Find(shown).activeSelf);
        Assert.False(Find(hidden).activeSelf);
        // A timeScale of 0 shows that either ending froze the game.
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain(true, ButtonsOn);
    }

    [Fact]
    public void ReloadsLeaveOneListenerPerEvent()
    {
        Load("Level1");
        Load("Level1");
        Load("Level2");
        // Reads the private static event field and counts its subscribers. A null field counts as
        // none.
        int Listeners(Type t, string name) =>
            (t.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) as Delegate)?.GetInvocationList().Length ?? 0;
        // Three loads in a row must leave exactly one subscriber per event. The Menu scene leaves
        // none.
        Assert.Equal(1, Listeners(typeof(DangerCollision), "OnDangerCollisionEvent"));
        Assert.Equal(1, Listeners(typeof(WinArea), "OnWinAreaEvent"));
        Load("Menu");
        Assert.Equal(0, Listeners(typeof(DangerCollision), "OnDangerCollisionEvent"));
    }

    [Theory]
    [InlineData("Wait", "Wait", "Waiting")]
    [InlineData("GoToWinArea", "GoToWinArea", "Going to Green")]
    [InlineData("GoToYellowSphere", "GoToYellowSphere", "Going to Yellow Sphere")]
    [InlineData("GoToBlueSphere", "GoToBlueSphere", "Going to Cyan Sphere")]
    [InlineData("Dijkstra", "Dijkstra", "Following blue cubes")]
    [InlineData("NaiveShooting", "NaiveShooting", "Shooting using naive aim")]
    [InlineData("PredictiveShooting", "PredictiveShooting", "Shooting using predictive aim")]
    public void EachStateButtonLoadsItsStateAndCounts(string button, string asset, string label)
    {
        Load("Level2");
        var logic = Find("StateGameLogic").GetComponent<StateGameLogic>();
        // Level2 starts in the Wait state with no change counted. Each button swaps in the state
        // asset of its own name and counts one change.
        Assert.Equal("Wait", logic.state.name);
        Assert.Equal("State changed: 0/10", Text("ChangesText"));
        Click("StateGameLogic ButtonPressState" + button);
        Assert.Equal(asset, logic.state.name);
        Assert.Equal(label, Text("StateText"));
        Assert.Equal("State changed: 1/10", Text("ChangesText"));
    }

    [Fact]
    public void TheTenthStateChangeLoses()
    {
        Load("Level2");
        // Choosing Wait again still counts as a change, so the tenth press shows LosePanel and
        // locks the buttons.
        for (int i = 0; i < 9; i++) Click("StateGameLogic ButtonPressStateWait");
        Assert.False(Find("LosePanel").activeSelf);
        Click("StateGameLogic ButtonPressStateWait");
        Assert.True(Find("LosePanel").activeSelf);
        Assert.DoesNotContain(true, ButtonsOn);
    }

    [Theory]
    [InlineData("WinArea")]
    [InlineData("YellowSphere")]
    [InlineData("BlueSphere")]
    public void GoToWalksTheAgentToTheNamedObject(string target)
    {
        Load("Level2");
        Click("StateGameLogic ButtonPressStateGoTo" + target);
        Host.Run(4);
        // The win area stops the game as the agent touches its edge.
        Near(Find(target).transform.position, Player, target == "WinArea" ? 2 : 0.01f);
        Assert.Equal(target == "WinArea", Find("WinPanel").activeSelf);
    }

    // The state asset may load before the scene that holds its target, as in the editor.
    [Fact]
    public void GoToFindsATargetThatCameAfterItsAsset()
    {
        Game.Setup();
        // The state asset loads before Level2 is built, so the target it names does not exist yet
        // when the asset loads. GoTo must look the target up later.
        Host.AddScene("Level2AfterItsAsset", () => { Resources.Load("States/GoToYellowSphere"); Scenes.Level2(); });
        Host.Load("Level2AfterItsAsset");
        Host.Frame(0.02f);
        Click("StateGameLogic ButtonPressStateGoToYellowSphere");
        Host.Run(4);
        Near(Find("YellowSphere").transform.position, Player);
    }

    [Fact]
    public void DijkstraWalksTheCheaperRouteWaypointByWaypoint()
    {
        Load("Level2");
        Click("StateGameLogic ButtonPressStateDijkstra");
        // A waypoint within 0.2 counts as reached, and the agent turns to the next one there.
        var visited = new List<string>();
        // 250 frames of 0.02 s cover 5 s. Each waypoint is recorded once, on arrival, in the order
        // reached.
        for (int i = 0; i < 250; i++)
        {
            Host.Frame(0.02f);
            var at = Host.Objects.FirstOrDefault(g => g.GetComponent<Waypoint>() && Vector3.Distance(g.transform.position, Player) < 0.2f);
            if (at != null && visited.LastOrDefault() != at.name) visited.Add(at.name);
        }
        Assert.Equal(new[] { "W0", "W1", "W2" }, visited);
    }

    [Fact]
    public void WaitHoldsTheAgentStill()
    {
        Load("Level2");
        Click("StateGameLogic ButtonPressStateGoToBlueSphere");
        Host.Run(0.5f);
        Click("StateGameLogic ButtonPressStateWait");
        // One frame runs after choosing Wait before the position is sampled, so the stop has taken
        // effect.
        Host.Frame(0.02f);
        var at = Player;
        Host.Run(1);
        Near(at, Player);
    }

    // Both hit the still target first; only the predictive aim leads the moving one.
    [Theory]
    [InlineData("NaiveShooting", true)]
    [InlineData("PredictiveShooting", false)]
    public void ShootingStatesFireAtTheNearestTargetEachSecond(string state, bool movingTargetLeft)
    {
        Load("Level2");
        Click("StateGameLogic ButtonPressState" + state);
        // No shot exists at 0.9 s and exactly one exists at 1.1 s, so the first shot fires one
        // second after the state is chosen.
        Host.Run(0.9f);
        Assert.Equal(0, Projectiles);
        Host.Run(0.2f);
        Assert.Equal(1, Projectiles);
        Host.Run(1);
        Assert.False(Find("TargetA").activeSelf);
        // After eight more seconds only the predictive aim has hit the moving target.
        Host.Run(8);
        Assert.Equal(movingTargetLeft, Find("MovingTarget").activeSelf);
    }

    [Fact]
    public void TargetsGoBackAndForthBetweenTheirPoints()
    {
        Load("Level1");
        var xs = new List<float>();
        // 350 frames cover 7 s. TargetA stays on z 0 and within x -7..-4, and it comes near both
        // ends.
        for (int i = 0; i < 350; i++)
        {
            Host.Frame(0.02f);
            var p = Find("TargetA").transform.position;
            Assert.Equal(0, p.z);
            xs.Add(p.x);
        }
        Assert.True(xs.Min() < -6.9f && xs.Max() > -4.1f && xs.All(x => x >= -7 && x <= -4));
    }

    [Fact]
    public void DijkstraFindsTheCheaperRouteOrNone()
    {
        Load("Menu");
        Waypoint At(float x, float z)
        {
            var g = new GameObject("W");
            g.transform.position = new Vector3(x, 0, z);
            return g.AddComponent<Waypoint>();
        }
        // By straight-line distance, a-b-d is about 1.41 + 1.41 = 2.83 and a-c-d about 5 + 5.39 =
        // 10.39. The alone waypoint has no neighbours.
        Waypoint a = At(0, 0), b = At(1, 1), c = At(0, 5), d = At(2, 0), alone = At(9, 9);
        foreach (var (p, q) in new[] { (a, b), (b, d), (a, c), (c, d) })
        {
            p.neighbors.Add(q);
            q.neighbors.Add(p);
        }
        var graph = new GameObject("Graph").AddComponent<GraphOfWaypoints>();
        graph.goalWaypoint = d;
        Assert.Equal(new[] { a, b, d }, graph.Dijkstra(a));
        graph.goalWaypoint = alone;
        // A goal no link reaches gives an empty path. A start that equals the goal gives just that
        // waypoint.
        Assert.Empty(graph.Dijkstra(a));
        graph.goalWaypoint = a;
        Assert.Equal(new[] { a }, graph.Dijkstra(a));
    }

    [Fact]
    public void NoTargetIsFoundWhereNoneIsTagged()
    {
        Load("Menu");
        // The Menu scene has no tagged targets, so the search returns null.
        Assert.Null(AimLogic.FindClosestTarget(Vector3.zero));
    }
}
