// The example's start: it plays the engine's part. It reads the player's commands from standard input,
// sets the input, runs the frames of 0.1 s and prints what the screen would show.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the commands one at a time: each sets the pointer, a mouse button or a key and then runs
/// frames through Host.Frame, so a press and its release fall in separate frames and the scripts
/// see both.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // QuitRequested is checked before ReadLine, so once a frame has called Application.Quit no
        // further line is read.
        while (!Host.QuitRequested && (line = System.Console.ReadLine()) != null)
            Run(line, System.Console.Out);
        if (Host.QuitRequested)
            System.Console.WriteLine("Quitting was asked.");
    }

    /// <summary>The screen, the frame's length, the scenes, and the Menu scene loaded.</summary>
    public static void Start()
    {
        // With the camera size 5 from Scenes.BuildPlay, ScreenToWorldPoint uses 2 * 5 / 900 = 1/90
        // world unit per pixel, so one world unit is 90 pixels.
        Screen.width = 1600;
        Screen.height = 900;
        Time.deltaTime = 0.1f;
        // Cleared before the first frame so that an earlier quit request does not stop the frames.
        Host.QuitRequested = false;
        Input.mousePosition = new Vector3(800, 450, 0);
        Scenes.Register();
        Host.Load("Menu");
    }

    /// <summary>Runs one command of example.md, such as "click 0 440 270".</summary>
    public static void Run(string line, TextWriter output)
    {
        // Empty entries are dropped, so a blank line gives an empty array and FirstOrDefault's
        // null, which does nothing.
        var a = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a.FirstOrDefault())
            {
                case null: break;
                case "mouse": Mouse(a[1], a[2]); break;
                // click B X Y: the pointer moves, then button B goes down in one frame and up in
                // the next.
                case "click":
                    Mouse(a[2], a[3]);
                    Button(int.Parse(a[1]), true);
                    Button(int.Parse(a[1]), false);
                    break;
                // drag X1 Y1 X2 Y2, button 0 only: down at the start in one frame, one frame held
                // at the end point, then up there in a third.
                case "drag":
                    Mouse(a[1], a[2]);
                    Button(0, true);
                    Mouse(a[3], a[4]);
                    Step();
                    Button(0, false);
                    break;
                case "key": Key(a[1]); break;
                case "hold": Input.SetKey(Parse(a[1]), true); break;
                case "release": Input.SetKey(Parse(a[1]), false); break;
                case "type":
                    // Each character is a tap of two frames; digits become Alpha0 to Alpha9 and
                    // other characters are key names as they stand, so "12" runs four frames.
                    foreach (var c in a[1])
                        Key(char.IsDigit(c) ? "Alpha" + c : c.ToString());
                    break;
                case "scroll":
                    Input.Scroll(float.Parse(a[1], CultureInfo.InvariantCulture));
                    Step();
                    break;
                case "wait":
                    for (var i = int.Parse(a[1]); i > 0; i--)
                        Step();
                    break;
                case "press":
                    // Every word after the method is a float argument; the call runs inside a
                    // frame, between Start and Update, where Host.Frame puts a UI event.
                    var args = a.Skip(3).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    Step(() => Press(a[1], a[2], args, output));
                    break;
                case "show": Show(output); break;
                default: output.WriteLine($"Unknown command: {line}"); break;
            }
        }
        catch (System.Exception e) when (e is System.IndexOutOfRangeException || e is System.FormatException || e is System.ArgumentException)
        {
            output.WriteLine($"Can't run '{line}': {e.Message}");
        }
    }

    // A frame, with a UI button's click if any; after one that loaded a scene, the new scene's first
    // frame, so that the screen shows it.
    private static void Step(System.Action click = null)
    {
        // Load sends Awake and OnEnable but not Start, so without the extra frame the new scene's
        // scripts would not have started when "show" prints it.
        if (!Host.QuitRequested && Host.Frame(click))
            Host.Frame();
    }

    private static void Mouse(string x, string y) =>
        Input.mousePosition = new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);

    private static void Button(int button, bool pressed)
    {
        Input.SetMouseButton(button, pressed);
        Step();
    }

    private static KeyCode Parse(string name) => System.Enum.Parse<KeyCode>(name, true);

    private static void Key(string name)
    {
        Input.SetKey(Parse(name), true);
        Step();
        Input.SetKey(Parse(name), false);
        Step();
    }

    // A UI button's click: a panel's button N, or a public method of one of the object's components.
    private static void Press(string objectName, string method, float[] args, TextWriter output)
    {
        // The first active object of the loaded scene with that name, in creation order; prefab
        // assets are not searched.
        var go = Host.SceneObjects().FirstOrDefault(o => o.name == objectName);
        var panel = go ? go.GetComponent<PanelBehaviour>() : null;
        // A number as the method picks that panel's button N; an index outside its buttons throws
        // out of the frame to Run's catch.
        if (panel && int.TryParse(method, out var n))
        {
            panel.GetButtons()[n].GetComponent<ButtonBehaviour>().SendGameObject();
            return;
        }

        // Each component is tried in order for a public instance method of that name with as many
        // parameters as arguments; the first match wins.
        var target = go ? Host.Components(go).Select(c => (c, m: c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance)))
            .FirstOrDefault(t => t.m != null && t.m.GetParameters().Length == args.Length) : default;
        // No object leaves target at its default, so its null m gives the same message as a
        // missing method.
        if (target.m == null)
        {
            output.WriteLine($"No object '{objectName}' with a public {method} of {args.Length} arguments.");
            return;
        }

        try
        {
            // Each float becomes its parameter's type through Convert, so 2.6 passed to an int
            // parameter arrives as 3.
            target.m.Invoke(target.c, target.m.GetParameters().Select((p, i) => System.Convert.ChangeType(args[i], p.ParameterType)).ToArray());
        }
        catch (TargetInvocationException e)
        {
            // An exception from the called method is logged, as Host.Send does, and the frame goes
            // on.
            Debug.LogError($"{objectName}: {e.InnerException?.Message}");
        }
    }

    private static void Show(TextWriter output)
    {
        output.WriteLine($"Scene: {Host.SceneName}");
        foreach (var text in Object.FindObjectsOfType<Text>())
            output.WriteLine(text.text);
        var camera = Camera.main;
        if (camera)
            output.WriteLine($"Camera: at {(Vector2)camera.transform.position}, size {camera.orthographicSize:0.##}");
        var spawner = Object.FindObjectOfType<BuildingSpawner>();
        if (spawner)
            output.WriteLine($"Building placement: {(spawner.enabled ? "on" : "off")}");
        var bridges = Object.FindObjectOfType<BridgeConstructor>();
        if (bridges)
            output.WriteLine($"Bridge building: {(bridges.enabled ? "on" : "off")}");
        foreach (var go in Host.SceneObjects())
        {
            var selectable = go.GetComponent<Selectable>();
            if (!selectable && !go.GetComponent<BridgeBounds>() && !go.name.StartsWith("BridgePiece"))
                continue;
            var parent = go.transform.parent ? go.transform.parent.name : "none";
            var selected = selectable && selectable.GetRenderer().color.Equals(Color.green) ? ", selected" : "";
            output.WriteLine($"{go.name} at {(Vector2)go.transform.position} on {parent}{selected}");
        }

        foreach (var panel in Object.FindObjectsOfType<PanelBehaviour>())
            output.WriteLine($"{panel.name}: {panel.GetButtons()?.Count(b => b) ?? 0} buttons");
        output.WriteLine($"Quitting asked: {(Host.QuitRequested ? "yes" : "no")}");
    }
}
