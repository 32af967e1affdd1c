using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// Scene 3 Roots: the root and worm game. The surface is at y 0; the player starts underground at
// (0, -3) facing +x, and ten nutrients lie ahead of it at x 2, 4, .. 20. After the tenth, the
// end box shows at the surface above the last one: turn left (axis Horizontal 1 for 0.6 s turns
// 90 degrees) and walk up. The water is the rising hazard; it starts far below and rises slowly.
//   wait 0.1; click Menu StartGame           start the game (the menu sets itself up 0.01 s in)
//   axis Vertical 1 / axis Horizontal 1      walk along the player's right axis / turn it
//   set Water EndCard.speed 20               bring the hazard up at once
public static partial class Scenes
{
    public static void Roots()
    {
        GameObject Make(string name, float x, float y, float z = 0, string tag = "Untagged")
        {
            var g = new GameObject(name) { tag = tag };
            g.transform.position = new Vector3(x, y, z);
            return g;
        }
        GameObject Label(string name, string text)
        {
            var g = new GameObject(name);
            g.AddComponent<Text>().text = text;
            return g;
        }
        void Box(GameObject g, Vector3 size, bool trigger)
        {
            var c = g.AddComponent<BoxCollider>();
            c.size = size;
            c.isTrigger = trigger;
        }

        var cam = Make("Main Camera", 0, -3, -10);
        cam.AddComponent<Camera>().orthographicSize = 8;
        var follower = cam.AddComponent<CameraFollower>();
        var focus = Make("CamMenuFocus", 10, 4, -10);

        var panel = Label("MenuPanel", "Roots");
        panel.AddComponent<Button>();
        var menuMusic = new GameObject("MenuMusic").AddComponent<AudioSource>();
        var gameMusic = new GameObject("GameMusic").AddComponent<AudioSource>();
        var nutrientLabel = Label("NutrientLabel", "Nutrients:");
        var scoreNum = Label("ScoreNum", "0");
        var defeat = Label("Defeat", "Defeat");
        var victory = Label("Victory", "Victory!");
        var endScore = Label("EndScore", "");
        var toSurface = Label("ReturnToSurface", "Return to the surface!");

        var player = Make("Player", 0, -3, tag: "Player");
        var endBox = Make("EndBox", 20, 0, tag: "Finish");
        follower.player = player;
        Fill(player.AddComponent<Walker>(), ("player", player), ("victory", endBox), ("speed", 5f), ("augment", 3f));
        Fill(player.AddComponent<EndReader>(), ("endBox", endBox));
        Box(player, Vector3.one, false);
        player.AddComponent<Rigidbody>();
        player.AddComponent<CircleCollider2D>().isTrigger = true;

        Fill(endBox.AddComponent<Victory>(), ("player", player), ("victory", victory), ("endBox", endBox), ("endScore", endScore));
        Box(endBox, new Vector3(4, 2, 1), true);

        for (int k = 1; k <= 10; k++)
        {
            var n = Make("Nutrient" + k, 2 * k, -3, tag: "Nutrient");
            Fill(n.AddComponent<Consume>(), ("nutrient", n), ("player", player), ("victory", victory),
                ("returnToSurface", toSurface), ("endBox", endBox)).scoreNum = scoreNum;
            n.AddComponent<SphereCollider>().isTrigger = true;
            n.AddComponent<CircleCollider2D>();
        }

        var water = Make("Water", 10, -25);
        Fill(water.AddComponent<EndCard>(), ("defeat", defeat), ("score", scoreNum), ("endScore", endScore),
            ("nutrient", nutrientLabel), ("nutrientNum", scoreNum)).speed = .5f;
        Box(water, new Vector3(60, 2, 2), true);

        var menu = new GameObject("Menu").AddComponent<Menu>();
        menu.player = player;
        menu.water = water;
        menu.cam = cam;
        menu.camMenuFocus = focus.transform;
        menu.menuPanel = panel;
        menu.menuMusic = menuMusic;
        menu.gameMusic = gameMusic;
        menu.audioBlend = .05f;
        menu.taDa = new AudioClip { name = "taDa" };

        // Each segment's branch grows from copies of the segment itself, as a prefab that names
        // itself does; the chance of a further branch drops with every level.
        var segment = Host.Prefab("RootSegment", g =>
        {
            g.tag = "Root";
            g.AddComponent<Root>().width = .2f;
            var b = g.AddComponent<branch>();
            b.rootSegments = Enumerable.Repeat(g, 8).ToArray();
            b.rootOffset = .8f;
            b.minMaxAngle = new Vector2(-30, 30);
            b.branchChance = .5f;
            g.AddComponent<CircleCollider2D>().radius = .4f;
        });
        var roots = Make("RootController", 6, 0).AddComponent<RootController>();
        roots.length = 8;
        roots.rootSegments = Enumerable.Repeat(segment, 8).ToArray();
        roots.rootOffset = .8f;
        roots.minMaxAngle = new Vector2(-15, 15);
        roots.branchChance = .5f;

        var relays = new List<GameObject> { Make("Relay1", 10, -6), Make("Relay2", 14, -8), Make("Relay3", 18, -6) };
        var worm = Make("GreenWorm", 14, -6);
        worm.AddComponent<NavMeshAgent>().speed = 1;
        Fill(worm.AddComponent<GreenWorm>(), ("relayPoints", relays));
        var wiggle = worm.AddComponent<Wiggle>();
        wiggle.head = worm.transform;
        wiggle.tail = Make("GreenWormTail", 13, -6).transform;

        // The ring worm's end sits one unit off its axis, so its position shows the turn.
        var ring = Make("RingWorm", 4, -7);
        ring.AddComponent<RingWorm>().audioS = ring.AddComponent<AudioSource>();
        Make("RingWormEnd", 5, -7).transform.SetParent(ring.transform);

        var quad = Make("WebcamQuad", 10, 2, 1);
        quad.AddComponent<Renderer>();
        quad.AddComponent<webcam>();
    }
}
