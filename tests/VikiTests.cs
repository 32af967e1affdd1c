/*
 * Drives the Viki scene through a live websocket client and UDP OSC packets. It checks how
 * VikiUnity moves, tilts and banks its camera, reports positions over OSC, returns when idle, and
 * draws its gizmo and inspector. VikiScene loads the scene once for all VikiTests and connects the
 * client. Because the scene is shared, each test's constructor sends a neutral fly message and
 * returns the camera and the private jump flags to rest. Say blocks until the static packet field
 * changes, so a message is parsed before the frame that reads it. VikiStartAndLeaveTests load the
 * scene themselves to check leaving it and reading its settings file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using ViKiPlugIn;
using WebSocketSharp;
using Xunit;

// The scene Viki, loaded once for these tests, with a real websocket client on
// ws://127.0.0.1:9080/vikisession.
public class VikiScene : IDisposable
{
    public readonly VikiUnity Viki;
    public readonly WebSocket Client = new WebSocket("ws://127.0.0.1:9080/vikisession");
    public readonly int RateAtStart;

    public VikiScene()
    {
        Game.Setup();
        // The frame rate is set to -1 before loading, so RateAtStart shows that Start left it
        // alone during the first frame.
        Application.targetFrameRate = -1;
        Game.Command("load Viki");
        Host.Frame(0.02f);
        RateAtStart = Application.targetFrameRate;
        Viki = Game.Find("ViKi").GetComponent<VikiUnity>();
        Client.Connect();
    }

    public void Dispose() => Client.Close();
}

public class VikiTests : IClassFixture<VikiScene>
{
    static readonly Vector3 Origin = new Vector3(0, 100, 0);
    /// <summary>
    /// The private static field in which the server stores the last parsed message.
    /// </summary>
    static readonly FieldInfo Parsed = typeof(VikiUnity).GetField("packet", BindingFlags.NonPublic | BindingFlags.Static);
    readonly VikiScene s;
    readonly VikiUnity v;
    Transform Cam => v.Camera.transform;

    // Each test starts with the camera still at its origin and no input held.
    public VikiTests(VikiScene scene)
    {
        s = scene;
        v = scene.Viki;
        Say("{\"t\":\"fly\",\"a\":0,\"x\":0,\"y\":0,\"z\":0,\"xt\":0,\"yt\":0,\"d\":false}");
        Cam.localPosition = Origin;
        Cam.localRotation = Quaternion.identity;
        Host.Set(v, "newPositionIn", false);
        Host.Set(v, "resettingCam", false);
        Host.Set(v, "lookDirection", Vector3.zero);
        v.bankCumlative = 0;
        // A targetTime of 30 keeps the idle return from firing during a test. With
        // resetForNewUsers off, user messages leave the camera in place.
        v.targetTime = 30;
        v.resetForNewUsers = false;
    }

    // Sends a message, waits (bounded) until the server has parsed it, then runs the frame that reads it.
    void Say(string json)
    {
        object before = Parsed.GetValue(null);
        // A connection found closed (seen once in many runs) is made again before sending.
        if (s.Client.ReadyState != WebSocketState.Open) s.Client.Connect();
        s.Client.Send(json);
        // Polls up to 400 times at 5 ms, about 2 s. It carries on regardless, so a message that is
        // never parsed fails an assertion instead of hanging.
        for (int i = 0; i < 400 && Parsed.GetValue(null) == before; i++) Thread.Sleep(5);
        Host.Frame(0.02f);
    }

    static bool Until(Func<bool> done, float seconds = 30)
    {
        // The real sleep lets packets from other threads arrive while frames run.
        for (float t = 0; t < seconds && !done(); t += 0.02f)
        {
            Host.Frame(0.02f);
            Thread.Sleep(1);
        }
        // Checks once more after the last frame, giving false on timeout.
        return done();
    }

    // The camera is within positionThreshold of p and its jump has ended.
    bool Reaches(Vector3 p, float seconds = 30) =>
        Until(() => Vector3.Distance(Cam.localPosition, p) <= v.positionThreshold && !(bool)Host.Get(v, "newPositionIn"), seconds);

    static void Osc(params float[] values)
    {
        using var udp = new UdpClient();
        // Packs the values as one OSC message to /unitypos and sends it to the local port the
        // scene listens on.
        byte[] packet = new OscMessage("/unitypos", values.Cast<object>().ToArray()).ToBytes();
        udp.Send(packet, packet.Length, "127.0.0.1", 6969);
    }

    static string Fly(float a, float pitch, bool drawing) =>
        $"{{\"t\":\"fly\",\"a\":{a},\"x\":0,\"y\":{pitch},\"z\":0,\"xt\":0,\"yt\":0,\"d\":{(drawing ? "true" : "false")}}}";

    [Fact]
    public void Start_TakesOscTargetFromSettingsAndSetsFrameRateAfterOneSecond()
    {
        // The OSC target is the first line of settings.txt.
        Assert.Equal(File.ReadLines(Application.dataPath + "/settings.txt").First(), v.osc.outIP);
        Assert.Equal(-1, s.RateAtStart);
        // The frame rate and vSync change only after a second of running.
        Host.Run(1.1f);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(v.frameRate, Application.targetFrameRate);
    }

    [Fact]
    public void FirstMessage_ShowsConnected()
    {
        typeof(VikiUnity).GetField("websocketsOpen", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        v.logo.texture = v.VikiOff;
        Say("{\"t\":\"hello\"}");
        Assert.Equal("VikiOn", v.logo.texture.name);
        Assert.Equal("ViKi Connected!", v.Debug_Text.GetComponent<Text>().text);
    }

    [Fact]
    public void Fly_TiltsAndMovesForwardAlongTheGround()
    {
        Say(Fly(0, 10, true));
        Host.Run(1);
        // Pitch 10 tilts the camera to between 350 and 359 degrees about x. One second of drawing
        // moves it over 20 units along z while its height holds.
        Assert.InRange(Cam.localEulerAngles.x, 350f, 359f);
        Assert.True(Cam.localPosition.z > 20);
        Assert.Equal(Origin.y, Cam.localPosition.y, 3);
    }

    // Altitude is a per-frame offset; a target beyond the limits is dropped, so the camera stops short.
    [Theory]
    [InlineData(5, 240, 245, 250)]
    [InlineData(-5, 25, 16, 21)]
    public void Altitude_ClimbsOrSinksAndStopsAtTheLimits(float a, float from, float low, float high)
    {
        // Starting at 240 with a of 5 stops between 245 and 250. Starting at 25 with a of -5 stops
        // between 16 and 21.
        Cam.localPosition = new Vector3(0, from, 0);
        Say(Fly(a, 0, true));
        Host.Run(20);
        Assert.InRange(Cam.localPosition.y, low, high);
    }

    [Fact]
    public void Map_FliesToTablePointAndReportsOverOsc()
    {
        // Listens on the port the scene sends OSC to before the map message goes out.
        using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 6161));
        udp.Client.ReceiveTimeout = 2000;
        Say("{\"t\":\"map\",\"xt\":0.5,\"yt\":0.25}");
        var from = new IPEndPoint(IPAddress.Any, 0);
        byte[] data = udp.Receive(ref from);
        var got = new System.Collections.Generic.List<OscMessage>();
        OscMessage.Decode(data, 0, data.Length, got);
        Assert.Equal("/unity", got[0].address);
        // The reply carries the camera's x and z as they were when the request arrived, and three
        // values in all.
        Assert.Equal(Cam.localPosition.x, got[0].GetFloat(0));
        Assert.Equal(Cam.localPosition.z, got[0].GetFloat(1));
        Assert.Equal(3, got[0].values.Count);
        Assert.True(Reaches(new Vector3(0, Origin.y, 750)));
    }

    // x spans -width/2..width/2 left to right; z runs from the far edge (yt 0) to the near one (yt 1).
    [Theory]
    [InlineData(0, 0, -500, 1000)]
    [InlineData(1, 1, 500, 0)]
    [InlineData(0.5, 0.25, 0, 750)]
    public void Map_TableMapping(float xt, float yt, float x, float z)
    {
        Say($"{{\"t\":\"map\",\"xt\":{xt},\"yt\":{yt}}}");
        // The cases fit x = (xt - 0.5) * 1000 and z = (1 - yt) * 1000. For example, 0.5 and 0.25
        // give x 0 and z 750.
        Assert.Equal(new Vector3(x, Origin.y, z), v.newLocationInput);
    }

    [Fact]
    public void Request_FliesToScanLocation()
    {
        Say("{\"t\":\"request\",\"qr\":true,\"qrCode\":\"viki_1\"}");
        Assert.True(Reaches(v.scanLocations[1].transform.localPosition));
    }

    // Anything but "viki_" and an index in range changes nothing, and the next message is parsed again.
    [Theory]
    [InlineData("viki_9")]
    [InlineData("viki_-1")]
    [InlineData("viki_x")]
    [InlineData("viki_")]
    [InlineData("abc")]
    public void Request_BadCodeChangesNothing(string code)
    {
        Vector3 target = v.newLocationInput;
        Say($"{{\"t\":\"request\",\"qr\":true,\"qrCode\":\"{code}\"}}");
        Assert.Equal(target, v.newLocationInput);
        Assert.False((bool)Host.Get(v, "newPositionIn"));
        // A setting of r 1 giving a bankCumlative of -1 shows that this later message took effect.
        Say("{\"t\":\"setting\",\"r\":1}");
        Assert.Equal(-1, v.bankCumlative);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void User_ResetsToOriginOnlyWhenSet(bool reset)
    {
        var away = new Vector3(200, 100, 500);
        Cam.localPosition = away;
        v.resetForNewUsers = reset;
        Say("{\"t\":\"user\"}");
        // Reaches returns false after 20 s when no reset happens, and the position must then be
        // exactly where it was set.
        Assert.Equal(reset, Reaches(Origin, 20));
        if (!reset) Assert.Equal(away, Cam.localPosition);
    }

    [Fact]
    public void Setting_BanksTheCamera()
    {
        Say("{\"t\":\"setting\",\"r\":10}");
        // A setting of r stores -r in bankCumlative. After 3 s the camera's yaw is 10.
        Assert.Equal(-10, v.bankCumlative);
        Host.Run(3);
        Assert.Equal(10, Cam.localEulerAngles.y, 0);
    }

    [Fact]
    public void OscUnitypos_PositionsBanksAndClimbs()
    {
        // 960 of 1920 and 270 of 1080 are half across and a quarter down. That maps to x 0 and z
        // 750, as in the table mapping.
        Osc(0, 1, 2, 960, 270, 1920, 1080);
        Assert.True(Until(() => v.newLocationInput == new Vector3(0, Origin.y, 750), 5));
        Assert.True(Reaches(v.newLocationInput));
        // Mode 1 sets the bank to 15, and mode 2 with 3 makes the camera climb.
        Osc(1, 15);
        Assert.True(Until(() => v.bankCumlative == 15, 5));
        Osc(2, 3);
        Assert.True(Until(() => Cam.localPosition.y > Origin.y + 1, 5));
    }

    [Fact]
    public void Idle_ReturnsToOriginOnceUntilNewInput()
    {
        var away = new Vector3(100, 100, 300);
        // With targetTime 2 an unattended camera returns once. Afterwards it stays away until a
        // new message arrives.
        v.targetTime = 2;
        Cam.localPosition = away;
        Assert.True(Reaches(Origin, 20));
        Cam.localPosition = away;
        Host.Run(5);
        Assert.Equal(away, Cam.localPosition);
        Say("{\"t\":\"hello\"}");
        Assert.True(Reaches(Origin, 20));
    }

    [Theory]
    [InlineData(true, 4)]
    [InlineData(false, 0)]
    public void Gizmo_DrawsTableFrameAroundSceneOrigin(bool draw, int lines)
    {
        v.drawTableBlueFrame = draw;
        var drawn = Host.DrawGizmos();
        // The flag is put back at once because the scene is shared.
        v.drawTableBlueFrame = true;
        Assert.Equal(lines, drawn.Count);
        var corners = drawn.Select(l => l.from).ToArray();
        // These are the corners of a 1000 by 1000 frame running from x -500 to 500 and from z 0 to
        // 1000.
        Assert.Equal(draw ? new[] { new Vector3(-500, 0, 0), new Vector3(-500, 0, 1000), new Vector3(500, 0, 1000), new Vector3(500, 0, 0) } : new Vector3[0], corners);
    }

    [Theory]
    [InlineData(VikiMode.Default, "[Info] Server will use default mode, configure the fields to have a custom behaviour")]
    [InlineData(VikiMode.Fly, "[Info] Server will use Fly, default fields will be ignored")]
    public void Inspector_DrawsFieldsModeAndRules(VikiMode mode, string help)
    {
        v.VikiOperationModes.ChosenVikiMode = mode;
        Game.Inspect(Game.Find("ViKi"));
        v.VikiOperationModes.ChosenVikiMode = VikiMode.Default;
        var drawn = EditorGUILayout.Drawn;
        Assert.Contains("tableWidth: 1000", drawn);
        // The last three lines drawn are the mode's help text and the two rules.
        Assert.Equal(new[] { help, "IF a user draws on the tablet THEN USE Fly", "IF nobody draws THEN USE Default" }, drawn.Skip(drawn.Count - 3));
    }
}

// The scene Viki started afresh, then left.
public class VikiStartAndLeaveTests
{
    static VikiUnity Load()
    {
        Game.Setup();
        Game.Command("load Viki");
        Host.Frame(0.02f);
        return Game.Find("ViKi").GetComponent<VikiUnity>();
    }

    [Fact]
    public void LeavingTheSceneFreesTheWebsocketPort()
    {
        Load();
        Game.Command("load Menu");
        // Binding the same port would throw if the left scene still held it.
        var listener = new TcpListener(IPAddress.Any, 9080);
        listener.Start();
        listener.Stop();
    }

    [Fact]
    public void SettingsSavedWithWindowsLineEndingsGiveAPlainIp()
    {
        string path = Application.dataPath + "/settings.txt";
        string shipped = File.ReadAllText(path);
        // A CRLF ending in the file must not reach outIP. The shipped file is written back, and
        // the scene is left, in finally.
        File.WriteAllText(path, "127.0.0.1\r\n");
        try
        {
            Assert.Equal("127.0.0.1", Load().osc.outIP);
        }
        finally
        {
            File.WriteAllText(path, shipped);
            Game.Command("load Menu");
        }
    }
}
