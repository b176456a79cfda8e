/*
 * Plays each job end to end through Play, sending player commands such as key, click, hold, wait
 * and press, then checking scene objects, stock, camera and selection colours. All but the menu
 * test start from Play.Scene. Expected numbers build on the starting stock of 100 wood, 150 food
 * and population 1 of 10, and on a camera half height of 5 over a 1600 by 900 screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of jobs.md, played through the example's scenes and commands.</summary>
public class JobTests
{
    [Fact]
    public void MenuButtonsLoadTheScenesAndQuitAsksToQuit()
    {
        // Program.Start before each button brings the menu back, and the Player check shows the
        // chosen scene was built.
        foreach (var scene in new[] { "Main", "Bridges", "Pathfinding" })
        {
            Program.Start();
            Play.Run($"press Menu Load{scene}Scene");
            Assert.Equal(scene, Host.SceneName);
            Assert.NotNull(Play.Find("Player"));
        }

        Program.Start();
        Play.Run("press Menu Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void EscapeLoadsTheMenu()
    {
        Play.Scene();
        Play.Run("key Escape");
        Assert.Equal("Menu", Host.SceneName);
        Assert.Null(Play.Find("Player"));
    }

    [Fact]
    public void ResourcesShowOnTheScreenAndFollowChanges()
    {
        Play.Scene();
        // After B and a click at (3, -2), a House costs 25 wood (100 to 75) and lifts the cap by 5
        // (10 to 15). Carriage returns are dropped so any line ending matches.
        Assert.Contains("Wood: 100/10000\nFood: 150/10000\nPopulation: 1/10\n", Play.Show().Replace("\r", ""));
        Play.Run("key B", Play.Click(3, -2), "wait 1");
        Assert.Contains("Wood: 75/10000\nFood: 150/10000\nPopulation: 1/15\n", Play.Show().Replace("\r", ""));
    }

    [Fact]
    public void CheatCodesAddResourcesAndSilverQuits()
    {
        Play.Scene();
        // cheese adds 1000 food (150 to 1150), lumber 1000 wood (100 to 1100), and colony2 lifts
        // the cap from 10 to 20; none of them quits.
        Play.Run("type cheese", "type lumber", "type colony2");
        Assert.Equal((1100, 1150, 1, 20), Play.Stock());
        Assert.False(Host.QuitRequested);
        Play.Run("type silver");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ArrowsAndScreenEdgesPanTheCameraNeverPastTheBackground()
    {
        Play.Scene();
        var camera = Camera.main.transform;
        Play.Run("hold RightArrow", "wait 1");
        var first = camera.position.x;
        Play.Run("wait 1");
        // Moving further in the second wait than in the first shows the pan speeds up while the
        // arrow stays held.
        Assert.True(first > 0 && camera.position.x - first > first);
        Play.Run("wait 30", "release RightArrow");
        // The stop is x 20 less the view's half width, which is its half height 5 (450 pixels at
        // 90 a unit) times 1600 / 900: 20 - 8.89 ≈ 11.11, checked to four places.
        Assert.Equal(20 - 5 * 1600 / 900f, camera.position.x, 4);
        Play.Run("mouse 5 450", "wait 1", "mouse 800 450");
        Assert.True(camera.position.x < 20 - 5 * 1600 / 900f);
    }

    [Fact]
    public void ScrollZoomsBetweenThreeAndNine()
    {
        Play.Scene();
        Play.Run("scroll 1");
        // From size 5, each scroll unit takes one off: 1 gives 4, 5 would give -1 and is held at
        // 3, and -10 would give 13 and is held at 9.
        Assert.Equal(4, Camera.main.orthographicSize);
        Play.Run("scroll 5");
        Assert.Equal(3, Camera.main.orthographicSize);
        Play.Run("scroll -10");
        Assert.Equal(9, Camera.main.orthographicSize);
    }

    [Fact]
    public void BPlacesABuildingSnappedOnThePlatformForWoodAndItsCapIsGivenBack()
    {
        Play.Scene();
        // Placement stays on between clicks, and the two clicks snap to (3, -2) and (8, -2).
        Play.Run("key B", Play.Click(3.2f, -2.7f), Play.Click(8.4f, -1.5f));
        var houses = Host.SceneObjects().Where(go => go.name == "House(Clone)" && go.transform.parent).ToList();
        Assert.Equal(new[] { new Vector2(3, -2), new Vector2(8, -2) }, houses.Select(h => (Vector2)h.transform.position));
        Assert.All(houses, h => Assert.Equal("Platform B", h.transform.parent.name));
        // For two Houses, wood is 100 - 2 × 25 = 50 and the cap is 10 + 2 × 5 = 20.
        Assert.Equal((50, 150, 1, 20), Play.Stock());
        // Damage 10 destroys the first House(Clone) found and gives its 5 back (cap 15); the
        // second B turns placement off.
        Play.Run("press House(Clone) Damage 10", "key B");
        Assert.Equal(15, Play.Stock().cap);
        Assert.False(Object.FindObjectOfType<BuildingSpawner>().enabled);
    }

    [Fact]
    public void AStancesButtonChoosesTheBuildingAndTurnsPlacementOn()
    {
        Play.Scene();
        Play.Run("press StancesPanel 1");
        Assert.True(Object.FindObjectOfType<BuildingSpawner>().enabled);
        Play.Run(Play.Click(3, -2));
        Assert.NotNull(Play.Find("Barracks(Clone)"));
        Assert.Null(Play.Find("House(Clone)"));
        // The Barracks' preview that follows the mouse gives way to the House chosen next.
        Play.Run("press StancesPanel 0", Play.Click(6, -2));
        Assert.Equal("Platform B", Play.Find("House(Clone)").transform.parent?.name);
    }

    [Fact]
    public void TwoPlatformEndsBuildABridgeOfPiecesForWood()
    {
        Play.Scene();
        Play.Run("key C");
        Assert.NotNull(Play.Find("RightSnapPoint"));
        Play.Run($"click 0 {Play.ARight}", $"mouse {Play.At(0, -2)}", "wait 1");
        Assert.Equal(7, Host.SceneObjects().Count(go => go.name == "BridgePiece(Clone)"));
        // Closing on B's left end spans the 3 units from x -1.5 to 1.5 for 65 wood (100 to 35),
        // with the left node on A's end.
        Play.Run($"click 0 {Play.BLeft}");
        var bridge = Object.FindObjectOfType<BridgeBounds>();
        Assert.Equal(13, bridge.GetComponentsInChildren<SpriteRenderer>().Length);
        Assert.Equal(-1.5f, bridge.LeftNode.Location.x);
        Assert.Equal(35, Play.Stock().wood);
        // A right click with one end chosen leaves building on; a second right click turns it off
        // and removes the snap points, and BridgeToggle turns building back on.
        Play.Run($"click 0 {Play.ARight}", Play.Click(0, 3, 1));
        Assert.True(Object.FindObjectOfType<BridgeConstructor>().enabled);
        Play.Run(Play.Click(0, 3, 1));
        Assert.False(Object.FindObjectOfType<BridgeConstructor>().enabled);
        Assert.Null(Play.Find("RightSnapPoint"));
        Play.Run("press BridgeToggle Toggle");
        Assert.True(Object.FindObjectOfType<BridgeConstructor>().enabled);
    }

    [Fact]
    public void ClicksBoxesShiftAndXSelectTheHighestKindInGreen()
    {
        Play.Scene();
        // The box from (-8, -1) to (-2, -3) takes in the House, the Worker and the Bush, yet only
        // the Worker turns green.
        Play.Run(Play.Click(-7, -2));
        Assert.True(Play.Green("House"));
        Play.Run($"drag {Play.At(-8, -1)} {Play.At(-2, -3)}");
        Assert.Equal((false, true, false), (Play.Green("House"), Play.Green("Worker"), Play.Green("Bush")));
        Play.Run(Play.Click(-2.5f, -2), "hold LeftShift", Play.Click(-7, -2), "release LeftShift");
        Assert.Equal((true, false, false), (Play.Green("House"), Play.Green("Worker"), Play.Green("Bush")));
        // Of two Workers trained on one spot, a Shift+click adds one.
        Play.Run("key N", "key N", Play.Click(-4, -2), "hold LeftShift", Play.Click(-6, -2), "release LeftShift");
        // Exactly one of the two Worker clones is green, so Shift+click added only one.
        Assert.Single(Host.SceneObjects(), go => go.name == "Worker(Clone)" && go.GetComponent<Selectable>().GetRenderer().color.Equals(Color.green));
        Play.Run("key X");
        Assert.True(Play.Green("Worker"));
    }

    [Fact]
    public void ARightClickSendsTheSelectedUnitAcrossABridge()
    {
        Play.Scene();
        Play.Run("key C");
        Play.Bridge(Play.ARight, Play.BLeft);
        Play.Run("key C", Play.Click(-4, -2), Play.Click(3, -2, 1), "wait 20");
        var worker = Play.Find("Worker").transform;
        Assert.Equal("BridgeParent", worker.parent.name);
        Play.Run("wait 20");
        Assert.Equal(new Vector2(3, -2), (Vector2)worker.position);
        Assert.Equal("Platform B", worker.parent.name);
    }

    [Fact]
    public void ASelectedBuildingTrainsUnitsFromItsButtonAndN()
    {
        Play.Scene();
        // The House's single button trains a Worker at (-6, -2) under Platform A for 10 wood and
        // 20 food: 100 to 90, 150 to 130, population 1 to 2.
        Play.Run(Play.Click(-7, -2));
        Assert.Contains("ActionPanel: 1 buttons", Play.Show());
        Play.Run("press ActionPanel 0");
        var unit = Play.Find("Worker(Clone)").transform;
        Assert.Equal(new Vector2(-6, -2), (Vector2)unit.position);
        Assert.Equal("Platform A", unit.parent.name);
        Assert.Equal((90, 130, 2, 10), Play.Stock());
        Play.Run("key N");
        Assert.Equal((80, 110, 3, 10), Play.Stock());
    }

    [Fact]
    public void AUnitInABushAddsAFoodASecond()
    {
        Play.Scene();
        Play.Run(Play.Click(-4, -2), Play.Click(-2.5f, -2, 1), "wait 20");
        var food = Play.Stock().food;
        Assert.True(food > 150);
        Play.Run("wait 10");
        Assert.Equal(food + 1, Play.Stock().food);
    }

    [Fact]
    public void DeleteDestroysTheFirstOrWithShiftEverySelectedButNoResource()
    {
        Play.Scene();
        var log = new System.IO.StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(log);
        Play.Run(Play.Click(0, 4), "key Delete", "hold LeftShift", Play.Click(0, 4), "release LeftShift");
        System.Console.SetOut(console);
        Assert.DoesNotContain("Error", log.ToString());
        Play.Run(Play.Click(-2.5f, -2), "key Delete");
        Assert.NotNull(Play.Find("Bush"));
        // Two trained Workers bring population to 3. Delete then takes it to 2, and Shift+Delete
        // takes it to 0 and leaves no UnitHealth, so the starting Worker goes too.
        Play.Run(Play.Click(-7, -2), "key N", "key N", "key X", "key Delete");
        Assert.Equal(2, Play.Stock().population);
        Play.Run("hold LeftShift", "key Delete", "release LeftShift");
        Assert.Equal(0, Play.Stock().population);
        Assert.DoesNotContain(Host.SceneObjects(), go => go.GetComponent<UnitHealth>());
        Play.Run(Play.Click(-7, -2), "key Delete");
        Assert.Null(Play.Find("House"));
        Assert.Equal(5, Play.Stock().cap);
    }

    [Fact]
    public void DamageDestroysOnlyWhenNoHealthIsLeft()
    {
        Play.Scene();
        Play.Run("press Worker Damage 1", "press Worker Damage 8");
        Assert.NotNull(Play.Find("Worker"));
        Play.Run("press Worker Damage 1");
        Assert.Null(Play.Find("Worker"));
        Assert.Equal(0, Play.Stock().population);
        // After UpgradeHealth 5, the House outlasts 14 - 5 + 5 = 14 net damage and falls at 15;
        // losing it brings the cap from 10 to 5.
        Play.Run("press House UpgradeHealth 5", "press House Damage 14", "press House Heal 5", "press House Damage 5");
        Assert.NotNull(Play.Find("House"));
        Play.Run("press House Damage 1");
        Assert.Null(Play.Find("House"));
        Assert.Equal(5, Play.Stock().cap);
    }
}
