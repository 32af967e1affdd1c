using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// Scenes 0 Menu, 1 Level1 (the turn queue) and 2 Level2 (the state machine) of the behaviour and
// state game, and the Resources assets Behaviours/* and States/* that their logic loads.
// Both levels share one field, the agent "Player" at the origin, moves of 2 units along world axes:
//   WinArea (4,0,2)      Right, Right, Up (or RightForward, Right) reach it: the win panel
//   Danger (0,0,-2)      one Down hits it: the lose panel
//   TargetA              goes back and forth on x -4..-7 at z 0: S-Left hits it and opens Block
//   MovingTarget         from (4,0,-8) at velocity (1.5,0,0); predictive aim hits it, naive misses
//   YellowSphere (-5,0,3), BlueSphere (5,0,-3)   where the GoTo states walk
//   Level2's waypoints W0 (0,0,2) - W1 (-3,0,4) - W2 (-3,0,8) goal, and the longer W0 - W3 (1,0,8) - W2
//   click GameLogic ButtonPressRight         Level1's buttons (ButtonPressStart runs the queue)
//   click StateGameLogic ButtonPressStateDijkstra   Level2's buttons (after a first `wait`: its
//                                            Start sets the state Wait on the first frame)
//   click LosePanel ButtonPressRetryLevel    the panels (ButtonPressExitToMenu, ButtonPressNextLevel)
public static partial class Scenes
{
    public static void Menu() => new GameObject("Menu").AddComponent<MenuLogic>();

    static GameObject At(string name, float x, float z, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    static GameObject Solid(string name, float x, float z, float size = 1, string tag = "Untagged")
    {
        var g = At(name, x, z, tag);
        g.AddComponent<BoxCollider>().size = Vector3.one * size;
        return g;
    }

    static TextMeshProUGUI Label(string name, string text = "")
    {
        var t = new GameObject(name).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    // Sets a component's serialized fields, as the scene file would; the other scenes use it too.
    static T Fill<T>(T c, params (string field, object value)[] fields)
    {
        foreach (var (f, v) in fields) Host.Set(c, f, v);
        return c;
    }

    static List<Button> Buttons(params string[] names) =>
        names.Select(n => new GameObject(n).AddComponent<Button>()).ToList();

    // What both levels hold; returns the agent and the win and lose panels (inactive).
    static (NavMeshAgent agent, GameObject win, GameObject lose) Field()
    {
        var agent = Solid("Player", 0, 0, 1, "Player").AddComponent<NavMeshAgent>();
        Solid("WinArea", 4, 2, 2).AddComponent<WinArea>().gameObject.AddComponent<Rigidbody>();
        Solid("Danger", 0, -2).AddComponent<DangerCollision>().gameObject.AddComponent<Rigidbody>();
        var surface = At("Ground", 0, 0).AddComponent<NavMeshSurface>();
        var block = Solid("Block", -3, -2);

        GameObject Target(string name, float x, float z)
        {
            var t = Solid(name, x, z, 1, "Target");
            t.AddComponent<Rigidbody>();
            Fill(t.AddComponent<TargetLogic>(), ("block", block), ("navMeshSurface", surface));
            return t;
        }
        Fill(Target("TargetA", -4, 0).AddComponent<ObjectMovement>(),
            ("startPoint", At("PointA", -4, 0)), ("endPoint", At("PointB", -7, 0)));
        Target("MovingTarget", 4, -8).GetComponent<Rigidbody>().velocity = new Vector3(1.5f, 0, 0);
        At("YellowSphere", -5, 3);
        At("BlueSphere", 5, -3);

        GameObject Panel(string name, string text)
        {
            var p = Label(name, text).gameObject;
            p.AddComponent<PanelLogic>();
            p.SetActive(false);
            return p;
        }
        return (agent, Panel("WinPanel", "You won!"), Panel("LosePanel", "You lost!"));
    }

    public static void Level1()
    {
        var (agent, win, lose) = Field();
        Fill(new GameObject("GameLogic").AddComponent<GameLogic>(), ("navMeshAgent", agent),
            ("behaviourListText", Label("QueueText")), ("behaviourNumberText", Label("QueuedText")),
            ("numberOfTurnsText", Label("RoundText")), ("winPanel", win), ("losePanel", lose),
            ("buttons", Buttons("Right", "Left", "Up", "Down", "S-Up", "S-Down", "S-Left", "S-Right",
                "RightForward", "LeftForward", "Start")));
    }

    public static void Level2()
    {
        var (agent, win, lose) = Field();
        var graph = new GameObject("Graph").AddComponent<GraphOfWaypoints>();
        Waypoint Point(string name, float x, float z)
        {
            var w = At(name, x, z).AddComponent<Waypoint>();
            w.transform.SetParent(graph.transform);
            return w;
        }
        void Link(Waypoint a, Waypoint b)
        {
            a.neighbors.Add(b);
            b.neighbors.Add(a);
        }
        Waypoint w0 = Point("W0", 0, 2), w1 = Point("W1", -3, 4), w2 = Point("W2", -3, 8), w3 = Point("W3", 1, 8);
        Link(w0, w1);
        Link(w1, w2);
        Link(w0, w3);
        Link(w3, w2);
        graph.goalWaypoint = w2;

        var logic = Fill(new GameObject("StateGameLogic").AddComponent<StateGameLogic>(), ("navMeshAgent", agent),
            ("currentStateText", Label("StateText")), ("titleText", Label("TitleText")),
            ("numberOfStateChangesText", Label("ChangesText")), ("winPanel", win), ("losePanel", lose),
            ("buttons", Buttons("Wait", "GoToWinArea", "GoToYellowSphere", "GoToBlueSphere", "Dijkstra",
                "NaiveShooting", "PredictiveShooting")));
        logic.graph = graph;
    }

    // The Resources assets, made anew after each scene load as the engine loads them.
    public static void AddResources()
    {
        // Neither the projectile nor the agent has a Rigidbody, so a shot does not hit the agent
        // that fires it; the targets, the win area and the danger carry one.
        var projectile = Host.Prefab("Projectile", g =>
        {
            g.tag = "Projectile";
            Fill(g.AddComponent<Projectile>(), ("speed", 10f), ("distance", 20));
            g.AddComponent<SphereCollider>().radius = 0.1f;
        });

        void Move<T>(string name) where T : ScriptableObject =>
            Resources.Add("Behaviours/" + name, () => Host.Asset<T>(name, ("multiplier", 2)));
        void Shoot<T>(string name) where T : ScriptableObject =>
            Resources.Add("Behaviours/" + name, () => Host.Asset<T>(name, ("projectile", projectile)));
        Move<Rightward>("Rightward");
        Move<Leftward>("Leftward");
        Move<Foreward>("Foreward");
        Move<Backward>("Backward");
        Shoot<ShootForward>("ShootForward");
        Shoot<ShootBackward>("ShootBack");
        Shoot<ShootLeft>("ShootLeft");
        Shoot<ShootRight>("ShootRight");

        void GoTo(string name, string target) => Resources.Add("States/" + name,
            () => Host.Asset<StateGoTo>(name, ("target", Host.Prefab(target, _ => { }))));
        Resources.Add("States/Wait", () => Host.Asset<StateWait>("Wait"));
        GoTo("GoToWinArea", "WinArea");
        GoTo("GoToYellowSphere", "YellowSphere");
        GoTo("GoToBlueSphere", "BlueSphere");
        Resources.Add("States/Dijkstra", () => Host.Asset<StatePathfindDijkstra>("Dijkstra"));
        Resources.Add("States/NaiveShooting", () => Host.Asset<StateNaiveShooting>("NaiveShooting",
            ("projectile", projectile), ("timeToShoot", 1f)));
        Resources.Add("States/PredictiveShooting", () => Host.Asset<StatePredictiveShooting>("PredictiveShooting",
            ("projectile", projectile), ("timeToShoot", 1f)));
    }
}
