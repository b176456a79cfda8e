/*
 * Checks the limits the jobs rest on: first resource arithmetic on bare objects, then, in fresh
 * Main scenes, cheat-code restarts, path choices over several bridges, and refusals that must
 * leave the stock as it was. Some tests set stock directly, or change a BridgeConstructor field
 * through Host.Set, to reach their case.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void ResourcesRefuseWhatPassesTheirLimits()
    {
        // Wood holds 100 of 200. Adding 101 (past 200) and adding -1 are both refused. Reducing by
        // 150 succeeds but stops at 0. A forced 500 is cut to 200. Cutting the maximum by 300
        // stops it at 0.
        var wood = new WoodResource(100, 200);
        Assert.False(wood.AddAmount(101));
        Assert.False(wood.AddAmount(-1));
        Assert.Equal(100, wood.Amount);
        Assert.True(wood.ReduceAmount(150));
        Assert.Equal(0, wood.Amount);
        wood.ForceAddAmount(500);
        Assert.Equal(200, wood.Amount);
        Assert.True(wood.ReduceMaxAmount(300));
        Assert.Equal(0, wood.MaxAmount);

        // Population 4 of 5 has room for 1 but not 2, yet a forced 3 reaches 7, past the maximum
        // that held forced wood.
        var population = new PopulationResource(4, 5);
        Assert.True(population.CanAddAmount(1));
        Assert.False(population.CanAddAmount(2));
        Assert.False(population.CanAddAmount(-1));
        population.ForceAddAmount(3);
        Assert.Equal(7, population.Amount);
    }

    [Fact]
    public void AWrongKeyStartsACheatCodeAgain()
    {
        Play.Scene();
        // The x breaks chxeese, so food stays 150; in chxcheese, the cheese typed after the break
        // still counts, taking food to 1150.
        Play.Run("type chxeese");
        Assert.Equal(150, Play.Stock().food);
        Play.Run("type chxcheese");
        Assert.Equal(1150, Play.Stock().food);
    }

    [Fact]
    public void PathfindingTakesTheShorterWayAndTheNearestEndOffThePlatforms()
    {
        Play.Scene();
        // The extra 1000 wood pays for three bridges: A to C, C's right end to B, and A straight
        // to B.
        Play.Resources.WoodResource.ForceAddAmount(1000);
        Play.Run("key C");
        Play.Bridge(Play.ARight, Play.CLeft);
        Play.Bridge(Play.At(0.5f, 1), Play.BLeft);
        Play.Bridge(Play.ARight, Play.BLeft);
        var pathfinding = Object.FindObjectOfType<Pathfinding>();
        var path = pathfinding.GetTarget(new Vector2(-4, -2), new Vector2(3, -2), Play.Find("Platform A").GetComponent<PlatformBounds>());
        // From (-4, -2) on A to (3, -2), the first target is A's right end, and the next leg
        // crosses the third, direct bridge.
        Assert.Equal(new Vector2(-1.5f, -2), path.Target);
        Assert.Equal("BridgeParent (3)", path.GetNextTargetPath().NodeConnection.Parent.name);
        Assert.Equal(4.5f, path.GetDistanceToTarget(), 4);
        path = pathfinding.GetTarget(new Vector2(0, 1), new Vector2(3, -2), Play.Find("Platform C").GetComponent<PlatformBounds>());
        Assert.Equal(new Vector2(0.5f, 1), path.Target);

        Play.Run("key C", Play.Click(-4, -2), Play.Click(-0.8f, -2, 1), "wait 15");
        // A right click off the platforms at (-0.8, -2) sends the Worker to A's nearest end,
        // (-1.5, -2).
        Assert.Equal(new Vector2(-1.5f, -2), (Vector2)Play.Find("Worker").transform.position);

        // A long first edge does not hide the shorter way: 3.61 + 0.1 over the first bridge, 3.16 + 0.9 over the second.
        Play.Scene();
        Play.Run("key C");
        Play.Bridge(Play.ARight, Play.At(0.5f, 1));
        Play.Bridge(Play.ARight, Play.CLeft);
        Play.Run("key C", Play.Click(-4, -2), Play.Click(0.4f, 1, 1), "wait 14");
        Assert.Equal("BridgeParent", Play.Find("Worker").transform.parent.name);
        Play.Run("wait 20");
        Assert.Equal(new Vector2(0.4f, 1), (Vector2)Play.Find("Worker").transform.position);

        // On a bridge centred at x -1, a click off the platforms at x -0.8 sends the unit to the C end.
        Play.Scene();
        Play.Run("key C");
        Play.Bridge(Play.ARight, Play.CLeft);
        Play.Run("key C", Play.Click(-4, -2), Play.Click(0.1f, 1, 1), "wait 20");
        Assert.Equal("BridgeParent", Play.Find("Worker").transform.parent.name);
        Play.Run(Play.Click(-0.8f, -2.5f, 1), "wait 20");
        Assert.Equal(new Vector2(-0.5f, 1), (Vector2)Play.Find("Worker").transform.position);
    }

    [Fact]
    public void TrainingIsRefusedWithoutRoomWoodOrFoodAndTakesNothing()
    {
        Play.Scene();
        var resources = Play.Resources;
        Play.Run(Play.Click(-7, -2));
        // First the cap, cut from 10 to 1, leaves no room beside the one Worker. Then 9 wood falls
        // short of the Worker's 10, and then 19 food falls short of its 20.
        resources.PopulationResource.ReduceMaxAmount(9);
        Play.Run("press ActionPanel 0");
        Assert.Equal((100, 150, 1, 1), Play.Stock());
        resources.PopulationResource.AddMaxAmount(9);
        resources.WoodResource.ReduceAmount(91);
        Play.Run("press ActionPanel 0");
        Assert.Equal((9, 150, 1, 10), Play.Stock());
        resources.WoodResource.ForceAddAmount(91);
        resources.FoodResource.ReduceAmount(131);
        Play.Run("press ActionPanel 0");
        Assert.Equal((100, 19, 1, 10), Play.Stock());
        Assert.Null(Play.Find("Worker(Clone)"));
    }

    [Fact]
    public void BridgesAreRefusedTooLongTooSteepAlreadyJoinedOrShortOfWood()
    {
        Play.Scene();
        var constructor = Object.FindObjectOfType<BridgeConstructor>();
        Play.Run("key C");
        // A's left end to B's left end is too long.
        Attempt(Play.ALeft, Play.BLeft);
        // With the limit at 0.5, A to C counts as too steep; at 0.75 below, it passes for 25 wood
        // (64 to 39).
        Host.Set(constructor, "_prefabMaxHeightDifference", 0.5f);
        Attempt(Play.ARight, Play.CLeft);
        // Both ends lie on Platform A.
        Attempt(Play.ALeft, Play.ARight);
        // 64 wood is one short of the 65 that A to B cost in the bridge job.
        Play.Resources.WoodResource.ReduceAmount(36);
        Attempt(Play.ARight, Play.BLeft);
        Assert.Null(Object.FindObjectOfType<BridgeBounds>());
        Assert.Equal(64, Play.Stock().wood);

        Host.Set(constructor, "_prefabMaxHeightDifference", 0.75f);
        Play.Bridge(Play.ARight, Play.CLeft);
        Assert.Equal(39, Play.Stock().wood);
        Attempt(Play.ARight, Play.CLeft);
        Assert.Single(Object.FindObjectsOfType<BridgeBounds>());
        Assert.Equal(39, Play.Stock().wood);
    }

    [Fact]
    public void PlacementIsRefusedOverABuildingOrWithoutWoodAndARightClickCancels()
    {
        Play.Scene();
        // Clicks at (-6, -2), beside the starting House, and at (5.5, -2) place nothing. Then 24
        // wood is one short of a House's 25, so the cap stays 10.
        Play.Run("key B", Play.Click(-6, -2), Play.Click(5.5f, -2));
        Assert.Equal(100, Play.Stock().wood);
        Play.Resources.WoodResource.ReduceAmount(76);
        Play.Run(Play.Click(3, -2));
        Assert.Equal((24, 10), (Play.Stock().wood, Play.Stock().cap));
        Play.Run(Play.Click(3, -2, 1));
        Assert.False(Object.FindObjectOfType<BuildingSpawner>().enabled);
        Assert.Null(Play.Find("House(Clone)"));
    }

    // Clicks two ends, then a right click cancels what stays in process after a refusal.
    private static void Attempt(string start, string end)
    {
        Play.Bridge(start, end);
        Play.Run(Play.Click(0, 3, 1));
    }
}
