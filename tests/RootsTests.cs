/*
 * Plays the Roots scene through semicolon-separated Game commands (load, wait, click, axis, set).
 * It checks the menu, the player's walking and turning, nutrients and score, the rising water, the
 * end box, the root chain, the worms and the camera. Load seeds UnityEngine's Random before
 * loading, so root angles, branches and green-worm relays repeat from run to run. It also clears
 * the held axes. Start adds the StartGame click, and Dispose clears the axes again so no input
 * stays held into the next test. Host.Get reads private fields such as currentRoot and prevIndex
 * by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene Roots (the root and worm game) played through the example's commands, and the
// rules its jobs rest on.
public class RootsTests : System.IDisposable
{
    public void Dispose() => Host.Axes.Clear();

    static void Play(string commands)
    {
        foreach (var line in commands.Split(';')) Game.Command(line);
    }

    static GameObject F(string name) => Game.Find(name);
    static T C<T>(string name) => F(name).GetComponent<T>();
    static string Text(string name) => C<Text>(name).text;
    /// <summary>
    /// Maps an Euler angle from 0..360 to -180..180, so 350 becomes -10.
    /// </summary>
    static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

    // Loads the scene (with a seed, as the roots and the green worm draw random numbers).
    static void Load(int seed = 1, string before = "")
    {
        Game.Setup();
        Host.Axes.Clear();
        Random.InitState(seed);
        // Because before starts with a semicolon, its command runs after the load but ahead of the
        // 0.1 s of frames in which the scene builds.
        Play("load Roots" + before + ";wait 0.1");
    }

    static void Start(int seed = 1)
    {
        Load(seed);
        Play("click Menu StartGame;wait 0.1");
    }

    [Fact]
    public void MenuShowsThenStartGameBringsThePlayerIn()
    {
        Load();
        Assert.False(F("Player").activeSelf);
        Assert.False(F("Water").activeSelf);
        Assert.True(F("MenuPanel").activeSelf);
        Assert.Equal(F("CamMenuFocus").transform.position, F("Main Camera").transform.position);
        Assert.Equal(.3f, C<AudioSource>("MenuMusic").volume);
        Assert.Equal(0f, C<AudioSource>("GameMusic").volume);

        // The zoom starts with the game, however long the menu was shown.
        Play("wait 3;click Menu StartGame;wait 0.1");
        // After 0.1 s of zoom the size is still between 7.5 and 7.8. 2.9 s later it has reached 2,
        // and the player and water are shown.
        Assert.InRange(C<Camera>("Main Camera").orthographicSize, 7.5f, 7.8f);
        Play("wait 2.9");
        Assert.True(F("Player").activeSelf && F("Water").activeSelf);
        Assert.False(F("MenuPanel").activeSelf);
        Assert.Equal("taDa", C<AudioSource>("MenuMusic").lastOneShot.name);
        Assert.Equal(2f, C<Camera>("Main Camera").orthographicSize);
        // The music crossfades: the menu track drops to about .15 and the game track rises to
        // about .051.
        Assert.InRange(C<AudioSource>("MenuMusic").volume, .14f, .16f);
        Assert.InRange(C<AudioSource>("GameMusic").volume, .05f, .052f);
    }

    [Fact]
    public void PlayerWalksAlongItsRightAxisAndTurns()
    {
        Start();
        var player = F("Player").transform;
        Play("axis Vertical 1;wait 0.5");
        // Vertical input moves the player along its right axis, here +x, reaching x 2.4 after 0.5
        // s.
        Assert.True(Vector3.Distance(new Vector3(2.4f, -3, 0), player.position) < .001f);
        Play("axis Vertical 0;axis Horizontal 1;wait 0.6");
        // Horizontal input turns the player, and after 0.6 s its right axis points up.
        Assert.True(player.right.y > .99f);
        // Input read in Update moves the player from the next physics step on.
        Play("axis Horizontal 0;axis Vertical 1;wait 0.4");
        Assert.InRange(player.position.y, -1.11f, -1.09f);
    }

    [Fact]
    public void RootThePlayerTouchesBecomesItsCurrentRoot()
    {
        Start();
        var walker = C<Walker>("Player");
        // Before anything is touched, currentRoot is null. After 2 s of walking it holds a
        // Root-tagged object, and that object's collider is kept in rootCollider.
        Assert.Null(Host.Get(walker, "currentRoot"));
        Play("axis Vertical 1;wait 2");
        var root = (GameObject)Host.Get(walker, "currentRoot");
        Assert.True(root.CompareTag("Root") && root.GetComponent<Root>() != null);
        Assert.Same(root.GetComponent<CircleCollider2D>(), Host.Get(walker, "rootCollider"));
    }

    [Fact]
    public void NutrientsTouchedAreFlaggedScoredAndHidden()
    {
        Start();
        // 1.3 s of walking eats three nutrients. The fourth is still ahead, untouched and not
        // flagged.
        Play("axis Vertical 1;wait 1.3");
        Assert.Equal("3", Text("ScoreNum"));
        Assert.All(new[] { "Nutrient1", "Nutrient2", "Nutrient3" }, n => Assert.False(F(n).activeSelf));
        Assert.True(C<Consume>("Nutrient3").deactivate);
        Assert.True(F("Nutrient4").activeSelf);
        Assert.False(C<Consume>("Nutrient4").deactivate);
        Assert.False(F("ReturnToSurface").activeSelf);
        Assert.False(F("EndBox").activeSelf);
    }

    [Theory]
    [InlineData("8", false)]
    [InlineData("9", true)]
    public void TheTenthNutrientOpensTheWayOut(string before, bool open)
    {
        Start();
        // The count is taken from the ScoreNum text, so writing 9 there makes the next nutrient
        // the tenth. Only the tenth shows the exit and passes 10 to Victory.
        C<Text>("ScoreNum").text = before;
        Play("axis Vertical 1;wait 0.3");
        Assert.Equal(open, F("ReturnToSurface").activeSelf);
        Assert.Equal(open, F("EndBox").activeSelf);
        Assert.Equal(open ? 10 : 0, C<Victory>("EndBox").scoreNum);
    }

    [Fact]
    public void HazardRisesSwaysAndEndsTheRunThenReloads()
    {
        Start();
        var water = F("Water");
        Vector3 from = water.transform.position;
        Play("wait 2");
        // In 2 s the water rises by more than 0.9 and also shifts sideways.
        Assert.True(water.transform.position.y > from.y + .9f);
        Assert.NotEqual(from.x, water.transform.position.x);

        // Setting EndCard.speed to 30 sends the water to the player quickly. Frames then run until
        // the player is hidden, up to 2 s.
        Play("set Water EndCard.speed 30");
        for (int i = 0; i < 100 && F("Player").activeSelf; i++) Host.Frame(.02f);
        Assert.False(F("Player").activeSelf);
        Assert.True(F("Defeat").activeSelf);
        // The reload comes between 1.9 and 2.1 s after the defeat. The old water object is
        // destroyed, which Unity's bool conversion reports as false.
        Play("wait 1.9");
        Assert.True(water);
        Play("wait 0.2");
        Assert.False(water);
        Assert.False(F("Defeat").activeSelf);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(2, true)]
    public void DefeatShowsTheScoreOnlyWhenAboveZero(int eaten, bool shown)
    {
        Start();
        // Each 0.4 s of walking eats one nutrient, plus 0.1 s: no nutrients for 0.1 s, two for 0.9
        // s.
        Play($"axis Vertical 1;wait {eaten * .4 + .1};axis Vertical 0;set Water EndCard.speed 30;wait 1");
        Assert.False(F("Player").activeSelf);
        Assert.True(F("Defeat").activeSelf);
        Assert.False(F("NutrientLabel").activeSelf || F("ScoreNum").activeSelf);
        Assert.Equal(shown, F("EndScore").activeSelf);
        if (shown) Assert.Equal("Score: 2", Text("EndScore"));
    }

    [Fact]
    public void ReachingTheEndBoxWinsThenReloads()
    {
        Start();
        // This route goes down for 4.1 s, turns for 0.6 s, then goes on. It eats all ten nutrients
        // and enters the end box.
        Play("axis Vertical 1;wait 4.1;axis Vertical 0;axis Horizontal 1;wait 0.6;axis Horizontal 0;axis Vertical 1;wait 1");
        var victory = F("Victory");
        Assert.True(victory.activeSelf);
        Assert.Equal("Score: 10", Text("EndScore"));
        Assert.False(F("Player").activeSelf);
        Play("wait 2");
        // The reload 2 s after winning destroys the old Victory object.
        Assert.False(victory);
        Assert.False(F("Victory").activeSelf);
    }

    [Fact]
    public void RootsStandInALinkedChainBelowTheController()
    {
        // With branchChance 0 nothing branches. The chain is eight segments, each 0.8 below its
        // parent and tilted within ±15 degrees, and not all tilts are equal.
        Load(before: ";set RootController RootController.branchChance 0");
        var controller = F("RootController").transform;
        var seg = controller.GetChild(0).GetComponent<Root>();
        Assert.Equal(controller.position, seg.transform.position);
        Assert.Null(seg.top);
        var angles = new List<float>();
        for (int n = 1; n < 8; n++)
        {
            Assert.Single(seg.bottom);
            var below = seg.bottom[0];
            Assert.Same(seg.transform, below.transform.parent);
            Assert.Same(seg, below.top);
            Assert.Equal(new Vector3(0, -.8f, 0), below.transform.localPosition);
            angles.Add(Signed(below.transform.localEulerAngles.z));
            seg = below;
        }
        Assert.Empty(seg.bottom);
        Assert.All(angles, a => Assert.InRange(a, -15f, 15f));
        Assert.True(angles.Distinct().Count() > 1);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void BranchesGrowWhereRandomFallsUnderBranchChance(int chance, bool branches)
    {
        Load(before: $";set RootController RootController.branchChance {chance}");
        int count = Host.Objects.Count(g => g.GetComponent<Root>() != null);
        // A branchChance of 1 always branches, so there are more than the eight chain segments.
        Assert.Equal(branches, count > 8);
        if (!branches) Assert.Equal(8, count);
    }

    [Fact]
    public void GreenWormGoesToAnotherRelayEveryTenSeconds()
    {
        Load(seed: 4);
        var worm = C<GreenWorm>("GreenWorm");
        var relays = new[] { "Relay1", "Relay2", "Relay3" }.Select(F).ToArray();
        var visited = new List<int>();
        // Each 10 s cycle reads prevIndex at 4.9 s. It checks that the index is unchanged at 9.5 s
        // with the worm on that relay, then waits 0.5 s into the next cycle. With seed 4, eight
        // picks reach all three relays and never repeat the previous one.
        for (int n = 0; n < 8; n++)
        {
            Play("wait 4.9");
            int index = (int)Host.Get(worm, "prevIndex");
            Play("wait 4.6");
            Assert.Equal(index, (int)Host.Get(worm, "prevIndex"));
            Assert.True(Vector3.Distance(relays[index].transform.position, worm.transform.position) < .01f);
            visited.Add(index);
            Play("wait 0.5");
        }
        Assert.All(visited.Zip(visited.Skip(1)), p => Assert.NotEqual(p.First, p.Second));
        Assert.Equal(3, visited.Distinct().Count());
    }

    [Fact]
    public void RingWormTurnsThirtyDegreesASecond()
    {
        Load();
        var ring = F("RingWorm").transform;
        float y = ring.eulerAngles.y;
        Play("wait 2");
        // Two seconds at thirty degrees a second gives 60.
        Assert.InRange(Signed(ring.eulerAngles.y - y), 59.5f, 60.5f);
    }

    [Fact]
    public void TailFollowsTheHead()
    {
        Load();
        var tail = F("GreenWormTail").transform;
        Vector3 from = tail.position;
        Play("wait 9");
        Assert.NotEqual(from, tail.position);
        // After 9 s the tail has moved and is within 0.1 of the head.
        Assert.True(Vector3.Distance(F("GreenWorm").transform.position, tail.position) <= .1f);
    }

    [Fact]
    public void CameraKeepsItsOffsetToThePlayer()
    {
        Start();
        Play("axis Vertical 1;wait 2;axis Vertical 0;wait 6");
        var offset = F("Main Camera").transform.position - F("Player").transform.position;
        // Once the player stops, the camera sits 10 behind it on z.
        Assert.True(Vector3.Distance(new Vector3(0, 0, -10), offset) < .05f);
    }

    [Fact]
    public void WebcamQuadShowsTheDevicePlaying()
    {
        Load();
        // The quad's material must hold a WebCamTexture that is playing.
        var texture = Assert.IsType<WebCamTexture>(C<Renderer>("WebcamQuad").material.mainTexture);
        Assert.True(texture.isPlaying);
    }
}
