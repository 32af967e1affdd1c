using UnityEngine;
using UnityEngine.UI;
using ViKiPlugIn;

public static partial class Scenes
{
    // Scene 5: the ViKi camera flies over a 1000 x 1000 table. A browser steers it over the websocket
    // ws://127.0.0.1:9080/vikisession, the table over OSC (in on 6969, out on 6161 to the IP read from
    // settings.txt). The websocket server is never stopped, so a process loads this scene once.
    public static void Viki()
    {
        var cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 100, 0);

        var origin = new GameObject("Scene_Origin");
        var debugText = new GameObject("Debug_Text");
        debugText.AddComponent<Text>().text = "ViKi waiting";

        var vikiOff = new Texture { name = "VikiOff" };
        var logo = new GameObject("Logo").AddComponent<RawImage>();
        logo.texture = vikiOff;

        var osc = new GameObject("OSC").AddComponent<OSC>();
        osc.inPort = 6969;
        osc.outPort = 6161;

        var viki = new GameObject("ViKi").AddComponent<VikiUnity>();
        viki.Camera = cam;
        viki.Scene_Origin = origin;
        viki.Debug_Text = debugText;
        viki.logo = logo;
        viki.VikiOff = vikiOff;
        viki.VikiOn = new Texture { name = "VikiOn" };
        viki.osc = osc;
        for (int i = 0; i < 3; i++)
        {
            var scan = new GameObject("ScanLocation" + i);
            scan.transform.position = new Vector3(-300 + 300 * i, 60, 250 + 250 * i);
            viki.scanLocations.Add(scan);
        }
        viki.VikiOperationModes = new VikiOperationModes
        {
            ChosenVikiMode = VikiMode.Default,
            SwitchRules =
            {
                new VikiSwitchRule { Rule = "a user draws on the tablet", Mode = VikiMode.Fly },
                new VikiSwitchRule { Rule = "nobody draws", Mode = VikiMode.Default }
            }
        };
    }
}
