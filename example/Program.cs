/*
 * Game registers the scenes and resources once, then turns each input line into words and switches
 * on the first word. It runs a scene command on Host, prints what is on screen or in the
 * inspector, or hands off to LibraryExamples. Main reads lines until input ends, a line reads
 * "quit" or Host asks to quit.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEditor;
using UnityEngine;

// The host's part: it registers the scenes (built in code in Scene*.cs) and their resources, then
// reads typed commands, one a line, and plays them as the engine and its editor would.
public static class Game
{
    static bool ready;

    public static void Setup()
    {
        // The ready flag makes Setup safe to call twice; a second call would otherwise register
        // every scene again.
        if (ready) return;
        ready = true;
        Host.AddScene("Menu", Scenes.Menu);
        Host.AddScene("Level1", Scenes.Level1);
        Host.AddScene("Level2", Scenes.Level2);
        Host.AddScene("Roots", Scenes.Roots);
        Host.AddScene("Kiosk", Scenes.Kiosk);
        Host.AddScene("Viki", Scenes.Viki);
        Scenes.AddResources();
    }

    // Any object of the scene by name, an active one first.
    public static GameObject Find(string name) =>
        Host.Objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();

    public static void Command(string line)
    {
        // Runs of spaces give no empty words, and a blank line does nothing.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // A missing argument reads as "", so a bare "load" calls Host.Load(""). A missing argument
        // never causes an index error.
        string Arg(int i) => i < w.Length ? w[i] : "";
        switch (w[0])
        {
            case "load":
                Host.Load(Arg(1));
                Console.WriteLine($"Scene {Host.ActiveSceneName}");
                break;
            case "click":
                object value = null;
                // The fourth word becomes an int if it parses as one, otherwise the asset of that
                // name, otherwise the word itself. For example, `click Kiosk HandleClickFunction
                // Menu` sends the Menu slide. With three words or fewer the message carries null.
                if (w.Length > 3) value = int.TryParse(w[3], out int n) ? n : (object)Host.FindAsset(w[3]) ?? w[3];
                var clicked = Find(Arg(1));
                if (clicked == null) Console.WriteLine($"No object {Arg(1)} in this scene");
                else clicked.SendMessage(Arg(2), value);
                break;
            case "axis":
                // Invariant culture means "0.5" parses the same under any locale.
                Host.Axes[Arg(1)] = float.Parse(Arg(2), CultureInfo.InvariantCulture);
                break;
            case "wait":
                Host.Run(float.Parse(Arg(1), CultureInfo.InvariantCulture));
                break;
            case "set":
                // Component.field, or a dotted path into nested serializable fields.
                var target = Arg(2).Split('.');
                var setOn = Find(Arg(1));
                // Inactive children are searched too, and the first component whose simple type
                // name matches is used, so the owner can sit on a child.
                object owner = setOn?.GetComponentsInChildren<Component>(true).FirstOrDefault(c => c.GetType().Name == target[0]);
                if (setOn == null) Console.WriteLine($"No object {Arg(1)} in this scene");
                else if (owner == null) Console.WriteLine($"No component {target[0]} on {Arg(1)}");
                else
                    try
                    {
                        // Only the middle parts of the path are walked. For `set Water
                        // EndCard.speed 20`, target is [EndCard, speed], so nothing is walked and
                        // the string "20" is passed to Host.Set for speed.
                        foreach (var field in target.Skip(1).SkipLast(1)) owner = Host.Get(owner, field);
                        // All words after the path are joined with single spaces, so a value may
                        // contain spaces.
                        Host.Set(owner, target[^1], string.Join(' ', w.Skip(3)));
                    }
                    catch (MissingFieldException)
                    {
                        Console.WriteLine($"No field {Arg(2)} on {Arg(1)}");
                    }
                break;
            case "look":
                Look();
                break;
            case "inspect":
                Inspect(Find(Arg(1)));
                break;
            case "editor-load":
                LibraryExamples.EditorLoad();
                break;
            case "texture":
                LibraryExamples.Texture(Arg(1));
                break;
            case "resources":
                LibraryExamples.ListResources();
                break;
            case "userid":
                LibraryExamples.UserId(Arg(1));
                break;
            default:
                Console.WriteLine($"Unknown command: {w[0]}");
                break;
        }
    }

    // The screen: each active object with what it shows, then the scene view's gizmo lines.
    static void Look()
    {
        Console.WriteLine($"Scene {Host.ActiveSceneName}, time {Time.time:F2}, target frame rate {Application.targetFrameRate}, vSync {QualitySettings.vSyncCount}");
        foreach (var g in Host.Objects.Where(g => g.activeInHierarchy))
        {
            // The filter keeps only the object's own components, since each child gets its own
            // line. Components that Shows maps to null are left out.
            var shown = g.GetComponentsInChildren<Component>().Where(c => c.gameObject == g).Select(Shows).Where(s => s != null);
            Console.WriteLine($"  {g.name} {g.transform.position} {string.Join(", ", shown)}");
        }
        foreach (var (color, from, to) in Host.DrawGizmos()) Console.WriteLine($"  gizmo line {from} -> {to}");
    }

    /// <summary>
    /// The first matching arm wins, so the order of the arms decides how a component that matches
    /// more than one type is shown.
    /// </summary>
    static string Shows(Component c) => c switch
    {
        UnityEngine.UI.Text t => $"text \"{t.text}\"",
        TMPro.TextMeshProUGUI t => $"text \"{t.text}\"",
        UnityEngine.UI.Button b => b.interactable ? "button on" : "button off",
        UnityEngine.UI.RawImage r => $"image {r.texture?.name}",
        Renderer r => $"texture {r.material.mainTexture?.name}" + (r.material.mainTexture is WebCamTexture wt && wt.isPlaying ? " playing" : ""),
        UnityEngine.Video.VideoPlayer v => $"video {v.clip?.name} {(v.isPlaying ? "playing" : "stopped")}{(v.isLooping ? " looping" : "")}",
        Camera cam => $"camera size {cam.orthographicSize:F2}",
        AudioSource a => $"volume {a.volume:F3}" + (a.lastOneShot ? $" played {a.lastOneShot.name}" : ""),
        _ => null
    };

    // The editor's inspector: the custom editor of the object's component, or the plain one.
    public static void Inspect(GameObject g)
    {
        // Drawn is cleared so that only this object's inspector lines are printed.
        EditorGUILayout.Drawn.Clear();
        foreach (var c in g.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == g))
        {
            // Every loaded type is scanned for a CustomEditorAttribute whose inspectedType is
            // exactly the component's type. When none matches, the plain Editor is used.
            var editorType = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.GetCustomAttributes(typeof(CustomEditorAttribute), false)
                    .Any(a => ((CustomEditorAttribute)a).inspectedType == c.GetType())) ?? typeof(Editor);
            // Each component gets a new editor, and its target is set before OnInspectorGUI draws.
            var editor = (Editor)Activator.CreateInstance(editorType);
            editor.target = c;
            editor.OnInspectorGUI();
        }
        foreach (var line in EditorGUILayout.Drawn) Console.WriteLine("  " + line);
    }
}

public static class Program
{
    public static void Main()
    {
        Game.Setup();
        string line;
        // QuitRequested is checked before each read, so a quit that a command asks for ends the
        // loop before the next line is read. A "quit" line with spaces around it still ends the
        // loop.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Game.Command(line);
        }
    }
}
