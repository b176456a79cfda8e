using System.IO;
using System.Linq;
using UnityEngine;

// The engine stand-in keeps one scene for the whole process, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example as a player does: its start, its scenes and its commands.</summary>
internal static class Play
{
    // Platform ends, as screen pixels.
    public static readonly string ALeft = At(-8.5f, -2), ARight = At(-1.5f, -2), BLeft = At(1.5f, -2), CLeft = At(-0.5f, 1);

    public static void Scene()
    {
        foreach (var key in System.Enum.GetValues<KeyCode>())
            Input.SetKey(key, false);
        Program.Start();
        Run("press Menu LoadMainScene");
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command, TextWriter.Null);
    }

    public static string Show()
    {
        var output = new StringWriter();
        Program.Run("show", output);
        return output.ToString();
    }

    // Screen pixels of world (x, y) while the camera is where it starts.
    public static string At(float x, float y) => System.FormattableString.Invariant($"{800 + 90 * x} {450 + 90 * y}");

    public static string Click(float x, float y, int button = 0) => $"click {button} {At(x, y)}";

    public static GameObject Find(string name) => Host.SceneObjects().FirstOrDefault(go => go.name == name);

    public static ResourceController Resources => Object.FindObjectOfType<ResourceController>();

    public static (int wood, int food, int population, int cap) Stock()
    {
        var r = Resources;
        return (r.WoodResource.Amount, r.FoodResource.Amount, r.PopulationResource.Amount, r.PopulationResource.MaxAmount);
    }

    public static bool Green(string name) => Find(name).GetComponent<Selectable>().GetRenderer().color.Equals(Color.green);

    /// <summary>Clicks two platform ends with bridge building on.</summary>
    public static void Bridge(string start, string end) => Run($"click 0 {start}", $"click 0 {end}");
}
