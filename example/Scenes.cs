// The example's scenes, built in code as the engine's loader would build them from scene files: objects,
// prefab assets, blank placeholder sprites and the scripts' serialized fields.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu holds one object with a MenuController; Main, Bridges and Pathfinding share BuildPlay, so
/// each of them starts with the same objects.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.Register("Menu", () => new GameObject("Menu").AddComponent<MenuController>());
        foreach (var name in new[] { "Main", "Bridges", "Pathfinding" })
            Host.Register(name, BuildPlay);
    }

    /// <summary>
    /// Screen 1600 x 900 and camera size 5: world (x, y) is screen (800 + 90x, 450 + 90y) at the start.
    /// </summary>
    public static void BuildPlay()
    {
        // Prefabs first: Host.Asset keeps an object and its children out of the scene, so they get
        // no messages and SceneObjects never lists them.
        var worker = Host.Asset(Solid("Worker", 1, 0, 0.5f, 1));
        MakeSelectable(worker, Selectable.Types.Unit);
        worker.AddComponent<UnitHealth>();
        // Host.Set throws MissingFieldException if the component has no field of that name.
        Add<UnitBehaviour>(worker, "_speed", 2f);
        worker.AddComponent<HarvestController>();
        // The wood and food numbers go to the building's SpawnableObject, whose object to spawn is
        // the worker prefab.
        var house = Building("House", 10, 20, worker);
        var barracks = Building("Barracks", 20, 40, worker);
        var bridgePiece = Host.Asset(Make("BridgePiece", 0, 0));
        Renderer(bridgePiece, 0.25f, 0.25f);
        var buildingButton = Button<BuildingButton>("BuildingButton", "_buildingImage");
        var unitButton = Button<UnitButton>("UnitButton", "_unitImage");

        var player = Make("Player", 0, 0);
        var camera = Make("Main Camera", 0, 0, player.transform).AddComponent<Camera>();
        camera.transform.localPosition = new Vector3(0, 0, -10);
        // Size 5 shows 10 world units of height and 1600 / 900 * 10, about 17.8, of width.
        camera.orthographicSize = 5;
        var resources = player.AddComponent<ResourceController>();
        player.AddComponent<CheatController>();
        Add<BridgeConstructor>(player, "_bridgePrefab", bridgePiece);
        player.AddComponent<BuildingSpawner>();
        player.AddComponent<InputController>();
        // BoxSelection gets a zero-size sprite and is a scene object, not a prefab.
        Add<SelectionController>(player, "_camera", camera, "_boxSelection", Renderer(Make("BoxSelection", 0, 0), 0, 0));
        Add<ZoomController>(player, "_camera", camera);
        player.AddComponent<BackToMenuController>();
        Add<BuildingGod>(player, "_buildings", new[] { house, barracks });
        player.AddComponent<Pathfinding>();

        var background = Make("Background", 0, 0);
        Renderer(background, 40, 20);
        background.AddComponent<BackgroundController>();

        // A spans x -8.5 to -1.5 and B 1.5 to 8.5, both at y -2; C, 1 wide at (0, 1), sits over
        // the 3-unit gap between them.
        var a = Platform("Platform A", -5, -2, 7);
        var b = Platform("Platform B", 5, -2, 7);
        Platform("Platform C", 0, 1, 1);
        // By the mapping above, the house at (-7, -2) is at screen (170, 270) and the worker at
        // (-4, -2) at (440, 270).
        Place(house, "House", -7, a);
        Place(worker, "Worker", -4, a);
        // Resources are built in place on their platform, not copied from a prefab.
        Resource("Tree", Harvestable.HarvestableResource.Wood, 6, b);
        Resource("Bush", Harvestable.HarvestableResource.Food, -2.5f, a);

        var panel = Make("ResourcesPanel", 0, 0);
        Add<ResourcesPanel>(panel, "_woodText", MakeText("WoodText", panel), "_foodText", MakeText("FoodText", panel),
            "_populationText", MakeText("PopulationText", panel), "_resourceController", resources);
        Add<StancesPanel>(Make("StancesPanel", 100, 60), "_buildingButton", buildingButton);
        Add<ActionPanel>(Make("ActionPanel", 1500, 60), "_unitButton", unitButton);
        Make("BridgeToggle", 0, 0).AddComponent<BridgeToggle>();
    }

    private static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var go = new GameObject(name);
        // The parent is set before the position, which is given in world units.
        go.transform.SetParent(parent);
        go.transform.position = new Vector2(x, y);
        return go;
    }

    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        // Inside Load, Host.Add sends nothing while loading and Load wakes the objects after the
        // builder returns, so the fields below are set before Awake.
        var component = go.AddComponent<T>();
        // Fields come as name and value pairs; an odd count throws IndexOutOfRangeException on the
        // last name.
        for (var i = 0; i < fields.Length; i += 2)
            Host.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    private static SpriteRenderer Renderer(GameObject go, float width, float height)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        // A blank sprite whose bounds are width by height world units.
        renderer.sprite = new Sprite(width, height);
        return renderer;
    }

    private static BoxCollider2D Box(GameObject go, float width, float height, float offsetX = 0)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // The offset moves the collider along x only; Platform uses it to put a collider at each
        // end.
        box.offset = new Vector2(offsetX, 0);
        return box;
    }

    // A sprite with a collider of the same size.
    private static GameObject Solid(string name, float x, float y, float width, float height, Transform parent = null)
    {
        var go = Make(name, x, y, parent);
        Renderer(go, width, height);
        Box(go, width, height);
        return go;
    }

    private static void MakeSelectable(GameObject go, Selectable.Types type) =>
        Add<Selectable>(go, "_spriteRenderer", go.GetComponent<SpriteRenderer>(), "_type", type);

    private static GameObject Building(string name, int wood, int food, GameObject unit)
    {
        // Built at the origin; its Bounds child, being under an asset, is also outside the scene.
        var building = Host.Asset(Solid(name, 0, 0, 1.5f, 1.5f));
        MakeSelectable(building, Selectable.Types.Building);
        building.AddComponent<BuildingHealth>();
        var spawnable = Add<SpawnableObject>(building, "_baseWood", wood, "_baseFood", food, "_gameObject", unit);
        Add<UnitSpawner>(building, "_spawnableGameObjects", new List<SpawnableObject> { spawnable });
        AddBounds(building, 1.5f, 1.5f);
        return building;
    }

    private static void AddBounds(GameObject go, float width, float height)
    {
        // A child named Bounds at the parent's position, with a renderer of the given size.
        var bounds = Make("Bounds", go.transform.position.x, go.transform.position.y, go.transform);
        Add<BuildingBounds>(bounds, "_spriteRenderer", Renderer(bounds, width, height));
    }

    private static void Place(GameObject prefab, string name, float x, Transform platform)
    {
        // Renamed so that Press and show find it by the given name; y is the platform's centre
        // height.
        var go = Object.Instantiate(prefab, platform);
        go.name = name;
        go.transform.position = new Vector2(x, platform.position.y);
    }

    private static void Resource(string name, Harvestable.HarvestableResource kind, float x, Transform platform)
    {
        // A 1 by 2 solid centred on the platform's y, as the platform's child.
        var go = Solid(name, x, platform.position.y, 1, 2, platform);
        MakeSelectable(go, Selectable.Types.Resource);
        Add<Harvestable>(go, "_harvestableResource", kind);
        AddBounds(go, 1, 2);
    }

    // The area's sprite, a collider at each end, and the snap-point markers.
    private static Transform Platform(string name, float x, float y, float width)
    {
        var platform = Make(name, x, y);
        var area = Renderer(platform, width, 2);
        // Collider centres sit at plus and minus width / 2 from the platform's position: for
        // Platform A, x -8.5 and -1.5.
        var left = Box(platform, 0.5f, 2, -width / 2);
        var right = Box(platform, 0.5f, 2, width / 2);
        Add<PlatformBounds>(platform, "_leftCollider2D", left, "_rightCollider2D", right, "_spriteRenderer", area);
        var snapPoints = Make("SnapPoints", x, y, platform.transform);
        // The snap points mark the same two ends, as objects under a SnapPoints child.
        Add<BridgeSnapPoints>(snapPoints, "_leftSnapPoint", Make("LeftSnapPoint", x - width / 2, y, snapPoints.transform),
            "_rightSnapPoint", Make("RightSnapPoint", x + width / 2, y, snapPoints.transform));
        return platform.transform;
    }

    private static GameObject Button<T>(string name, string imageField) where T : ButtonBehaviour
    {
        // The button's Image gets a 1 by 1 blank sprite and is stored in the field named by
        // imageField.
        var button = Host.Asset(Make(name, 0, 0));
        var image = button.AddComponent<Image>();
        image.sprite = new Sprite(1, 1);
        Add<T>(button, imageField, image);
        return button;
    }

    /// <summary>
    /// A Text under the panel at the origin, with no text set.
    /// </summary>
    private static Text MakeText(string name, GameObject panel) => Make(name, 0, 0, panel.transform).AddComponent<Text>();
}
