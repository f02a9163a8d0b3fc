// The host's part: the scenes, prefabs and assets as the Unity editor would hold them (no art: blank sprites).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Scrap and Wire are built once, when the class is first used, and every scene builder and
    /// recipe below refers to these same two instances.
    /// </summary>
    public static readonly Ingredient Scrap = NewIngredient("Scrap"), Wire = NewIngredient("Wire");
    /// <summary>
    /// Radio costs two Wire and one Scrap, and its minigame is the scene registered as Wiring in
    /// Register, so each minigame string here must match a name passed to Engine.RegisterScene.
    /// </summary>
    public static readonly Repairable Radio = NewRepairable("Radio", "Wiring", (Wire, 2), (Scrap, 1));
    public static readonly Repairable Pipe = NewRepairable("Pipe", "Welding", (Scrap, 2));
    public static readonly Repairable Scope = NewRepairable("Scope", "Reticle", (Scrap, 1), (Wire, 1));

    /// <summary>
    /// Maps each scene name to the method that builds it; a scene is built only when it is loaded
    /// by that name.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Main", MainScene);
        Engine.RegisterScene("UI", UI);
        Engine.RegisterScene("Wiring", Wiring);
        Engine.RegisterScene("Welding", Welding);
        Engine.RegisterScene("Reticle", Reticle);
        // VictoryScene and GameOverScene have empty builders, so loading either one yields a scene
        // with no objects.
        Engine.RegisterScene("VictoryScene", () => { });
        Engine.RegisterScene("GameOverScene", () => { });
    }

    static Ingredient NewIngredient(string name)
    {
        var i = ScriptableObject.CreateInstance<Ingredient>();
        // name is the engine object's name and Name is the game's own field; both get the same
        // text.
        i.name = i.Name = name;
        // A blank sprite named after the ingredient stands in for its icon art.
        i.Icon = new Sprite { name = name };
        return i;
    }

    static Repairable NewRepairable(string name, string minigame, params (Ingredient ingredient, int count)[] recipe)
    {
        var r = ScriptableObject.CreateInstance<Repairable>();
        r.name = r.Name = name;
        r.PreviewImage = new Sprite { name = name };
        r.MinigameScene = minigame;
        // Turns the recipe tuples into RecipeElement entries in the order given; with no tuples
        // the recipe is an empty list.
        r.Recipe = recipe.Select(e => new RecipeElement { ingredient = e.ingredient, count = e.count }).ToList();
        return r;
    }

    // what the inspector sets on a private serialized field
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// SetParent with false keeps the local position, and localPosition is set right after, so x, y
    /// and z are relative to the parent, or world coordinates when parent is null.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Adding a RectTransform replaces the plain Transform that every new GameObject starts with,
    /// so the object is laid out as UI.
    /// </summary>
    static GameObject UIObject(string name, Transform parent = null)
    {
        var g = new GameObject(name);
        g.AddComponent<RectTransform>();
        g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>
    /// cy raises the centre; for example, height 2 with cy 1 makes the box span y 0 to 2 from the
    /// object's origin, so it stands on the ground instead of half sinking into it.
    /// </summary>
    static BoxCollider Box(GameObject g, float sx, float sy, float sz, float cy = 0)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        box.center = new Vector3(0, cy, 0);
        return box;
    }

    /// <summary>
    /// With trigger true the sphere reports overlaps without blocking movement; the pickups and the
    /// NPC ranges use it this way.
    /// </summary>
    static SphereCollider Sphere(GameObject g, float radius, bool trigger = false, float cy = 0)
    {
        var sphere = g.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = trigger;
        sphere.center = new Vector3(0, cy, 0);
        return sphere;
    }

    static Material Colour(string name, float r, float g, float b) => new Material { name = name, color = new Color(r, g, b) };

    /// <summary>
    /// Gives every pickup the same spin and bob settings.
    /// </summary>
    static void Floating(GameObject g)
    {
        var f = g.AddComponent<PowerupFloat>();
        f.rotateSpeed = 90;
        f.bobRate = 2;
        f.bobSize = 0.2f;
    }

    static void MainScene()
    {
        // The box is 1 high and centred at y -0.5, so its top face lies at y 0, under the player,
        // who stands at y 0.
        Box(Make("Ground", 40, -0.5f, 0), 50, 1, 50);
        // Box returns the collider, and setting tag on a component sets the tag of its GameObject.
        Box(Make("Wall", 40, 0, -22), 30, 3, 1, 1).tag = "Obstacle";

        // While a scene is being built, each AddComponent on a scene object sends Awake at once,
        // so Player and Controls are awake before speed is set here; such fields are first seen in
        // Start.
        var player = Make("Player", 40, 0, 0);
        player.tag = "Player";
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<Animator>();
        Box(player, 1, 2, 1, 1);
        // A kinematic body is not pushed by physics, so only the player's own scripts move it.
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<Player>();
        player.AddComponent<Controls>().speed = 5;

        var camera = Make("Main Camera", 40, 12, -8);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<FollowPlayer>();
        follow.player = player;
        // The camera's follow bounds run from -2 to 2 on both x and z.
        follow.xMin = follow.zMin = -2;
        follow.xMax = follow.zMax = 2;

        // Engine.Prefab builds the object outside every scene, so it never runs and only serves as
        // the template the two effect pools copy.
        var impact = Engine.Prefab(() =>
        {
            var g = new GameObject("AttackImpact");
            g.AddComponent<MeshRenderer>().material = Colour("Impact", 1, 1, 1);
            g.AddComponent<AttackImpact>().duration = 0.3f;
            var light = Make("Light", 0, 0, 0, g.transform);
            light.AddComponent<Animator>();
            light.AddComponent<Light>();
            return g;
        });
        // The dash pool and the impact pool share the same prefab, with 20 and 30 copies.
        Effects("DashPool", impact, 20);
        Effects("AttackImpactPool", impact, 30);

        var bullets = Bullets("BulletPool", BulletPrefab("Bullet", Colour("Orange", 1, 0.5f, 0)), 40);
        // Each split bullet carries a Split with a fuse of 0.5, five bullets and a spread of 90;
        // the pieces are taken from secondPool, set on the next line.
        var split = Bullets("SplitPool", BulletPrefab("SplitBullet", Colour("Purple", 0.6f, 0.2f, 1), b =>
        {
            var s = b.AddComponent<Split>();
            s.fuseTime = 0.5f;
            s.numBullets = 5;
            s.spread = 90;
        }), 20);
        // Shards get their own pool of 60, reached only through split.secondPool.
        split.secondPool = Bullets("SplitSecondPool", BulletPrefab("Shard", Colour("Pink", 1, 0.4f, 0.8f)), 60);
        var weave = Bullets("WeavePool", BulletPrefab("WeaveBullet", Colour("Cyan", 0, 1, 1), b => b.AddComponent<Weave>().rate = 6), 20);

        // The red soldiers stand at x 33 and the blue ones at x 47, on either side of the player's
        // start at x 40; a soldier given a null pool gets no bullet pool at all.
        AddSoldier("Red Soldier 1", 33, -12, true, null, 1, 0);
        AddSoldier("Red Soldier 2", 33, -16, true, split, 1, 0);
        // Blue Soldier 1 fires 3 shots across a spread of 30, and the others fire one shot each.
        AddSoldier("Blue Soldier 1", 47, -12, false, null, 3, 30);
        AddSoldier("Blue Soldier 2", 47, -16, false, weave, 1, 0);

        var powerups = Make("PowerupPool").AddComponent<PowerupPool>();
        // Twelve pickups in a row at x 34 to 45: even i gives Scrap and odd i gives Wire, and i %
        // 4 < 2 links i = 0, 1, 4, 5, 8 and 9 to the powerup pool, while the other six get a null
        // pool.
        for (int i = 0; i < 12; i++)
        {
            var g = Make(i % 2 == 0 ? "Scrap" : "Wire", 34 + i, 1, 4);
            Sphere(g, 0.5f, true);
            Floating(g);
            var r = g.AddComponent<Resource>();
            r.type = i % 2 == 0 ? Scrap : Wire;
            r.pool = i % 4 < 2 ? powerups : null;
        }
        var kinds = new[] { Radio, Pipe, Scope };
        // Nine repairable pickups at x 32 to 48 in steps of 2, cycling Radio, Pipe and Scope, so
        // there are three of each.
        for (int i = 0; i < 9; i++)
        {
            var g = Make(kinds[i % 3].Name + " Pickup", 32 + 2 * i, 1, -4);
            Sphere(g, 0.5f, true);
            Floating(g);
            g.AddComponent<RepairablePickup>().type = kinds[i % 3];
        }

        // The thanks prefab is an empty object; each NPC gets it through the private _SpawnOnGiven
        // field.
        var thanks = Engine.Prefab(() => new GameObject("Thanks"));
        for (int i = 0; i < 3; i++)
        {
            // The NPCs stand at x 32, 40 and 48 on z 12, so NPC 2 is straight ahead of the
            // player's start at x 40.
            var g = Make("NPC " + (i + 1), 32 + 8 * i, 0, 12);
            g.layer = 12;
            // The trigger sphere of radius 3, centred 1 above the NPC, is the range in which the
            // NPC reacts to the player.
            Sphere(g, 3, true, 1);
            g.AddComponent<Animator>();
            var npc = g.AddComponent<NPC>();
            npc.randomItemTypes = kinds;
            Set(npc, "_SpawnOnGiven", thanks);
            var bubble = Make("Bubble", 0, 3, 0, g.transform);
            bubble.AddComponent<FaceCamera>();
            // Icon sits inside Frame inside Bubble, so the NPC's GetComponentInChildren<Image>
            // finds this image while the bubble is active.
            Make("Icon", 0, 0, 0, Make("Frame", 0, 0, 0, bubble.transform).transform).AddComponent<Image>();
        }
    }

    static void Effects(string name, GameObject prefab, int count)
    {
        var pool = Make(name).AddComponent<EffectPool>();
        pool.effectObject = prefab;
        pool.count = count;
    }

    /// <summary>
    /// Every call makes a separate prefab with speed 10 and one bounce; kind, when given, adds the
    /// bullet's extra behaviour before the prefab is returned.
    /// </summary>
    static GameObject BulletPrefab(string name, Material colour, Action<GameObject> kind = null) => Engine.Prefab(() =>
    {
        var g = new GameObject(name);
        g.AddComponent<MeshRenderer>().material = colour;
        var b = g.AddComponent<Bullet>();
        b.speed = 10;
        b.numBounces = 1;
        kind?.Invoke(g);
        return g;
    });

    /// <summary>
    /// Returns the pool so that callers can hand it to soldiers or chain it as a split's
    /// secondPool.
    /// </summary>
    static BulletPool Bullets(string name, GameObject prefab, int count)
    {
        var pool = Make(name).AddComponent<BulletPool>();
        pool.bulletObject = prefab;
        pool.count = count;
        return pool;
    }

    /// <summary>
    /// Soldiers are placed at y 1 on layer 9 and share the same fire cooldown, clip of 6, reload
    /// time of 2 and inaccuracy of 10; only the team, the pool, the shot count and the spread
    /// differ between them.
    /// </summary>
    static void AddSoldier(string name, float x, float z, bool red, BulletPool pool, int shots, float spread)
    {
        var g = Make(name, x, 1, z);
        g.layer = 9;
        Box(g, 1, 2, 1, 1);
        var s = g.AddComponent<Soldier>();
        s.isRed = red;
        s.pool = pool;
        s.fireCooldown = 0.5f;
        s.clipSize = 6;
        s.reloadDuration = 2;
        s.numShots = shots;
        s.spread = spread;
        s.inaccuracy = 10;
    }

    /// <summary>
    /// The UI fields are private and serialized, so they are filled through Set, much as the editor
    /// would fill them.
    /// </summary>
    static void UI()
    {
        Make("EventSystem").AddComponent<EventSystem>();
        var root = Make("UIManager");
        var manager = root.AddComponent<UIManager>();
        // The MinigameManager sits on the same object as the UIManager that refers to it.
        Set(manager, "_Minigames", root.AddComponent<MinigameManager>());

        var menuObject = UIObject("FastSelector", root.transform);
        menuObject.AddComponent<Animator>();
        var menu = menuObject.AddComponent<FastSelectorMenu>();
        Set(manager, "_FastSelector", menu);
        Set(menu, "_CraftableSetRoot", UIObject("CraftableSet", menuObject.transform).transform);
        Set(menu, "_IngredientSetRoot", UIObject("IngredientSet", menuObject.transform).transform);
        Set(menu, "_SelectedItemText", UIObject("SelectedItemText", menuObject.transform).AddComponent<TextMeshProUGUI>());
        Set(menu, "_InventoryIndicator", UIObject("InventoryIndicator", menuObject.transform).AddComponent<Animator>());
        Set(menu, "_CraftableItemSelectorPrefab", Engine.Prefab(() =>
        {
            var g = UIObject("Craftable");
            g.AddComponent<Button>();
            var animator = g.AddComponent<Animator>();
            // The ConsumeHealth and ConsumeBuild animations both lead to OnUseAnimationFinish on
            // the selector.
            animator.AddEvent("ConsumeHealth", 0.5f, "OnUseAnimationFinish");
            animator.AddEvent("ConsumeBuild", 0.5f, "OnUseAnimationFinish");
            Set(g.AddComponent<CraftableItemSelector>(), "_PreviewImage", UIObject("Preview", g.transform).AddComponent<Image>());
            return g;
        }));
        Set(menu, "_IngredientIndicatorPrefab", Engine.Prefab(() =>
        {
            var g = UIObject("IngredientIndicator");
            g.AddComponent<TextMeshProUGUI>();
            g.AddComponent<Image>();
            return g;
        }));

        var bar = UIObject("HealthBar");
        var red = UIObject("Red", bar.transform);
        ((RectTransform)red.transform).sizeDelta = new Vector2(200, 20);
        Set(bar.AddComponent<HealthBar>(), "_RedPart", red.transform);

        Set(UIObject("BuiltRepairableList").AddComponent<BuiltRepairableList>(), "_IndicatorPrefab", Engine.Prefab(() =>
        {
            var g = UIObject("BuiltIndicator");
            g.AddComponent<Image>();
            UIObject("Count", g.transform).AddComponent<TextMeshProUGUI>();
            return g;
        }));
    }

    /// <summary>
    /// The wiring board is centred at (0, -30): four top pins at z -27 and four bottom pins at z
    /// -33, at x -3, -1, 1 and 3.
    /// </summary>
    static void Wiring()
    {
        Make("Minigame").AddComponent<Minigame>();
        string[] names = { "Blue", "Green", "Red", "Yellow" };
        // Index i of names and of colours describe the same colour, so the two arrays must keep
        // the same order and length.
        Material[] colours = { Colour("Blue", 0, 0, 1), Colour("Green", 0, 1, 0), Colour("Red", 1, 0, 0), Colour("Yellow", 1, 1, 0) };
        var pins = Make("PinManager").AddComponent<PinManager>();
        Pin[] top = new Pin[4], bottom = new Pin[4];
        for (int i = 0; i < 4; i++)
        {
            top[i] = WiringPin("Top Pin " + i, -3 + 2 * i, -27, true);
            bottom[i] = WiringPin("Bottom Pin " + i, -3 + 2 * i, -33, false);
        }
        pins.colors = colours;
        pins.colorNames = names;
        pins.topPins = top;
        pins.bottomPins = bottom;

        var cursor = Make("Cursor", 0, 0, -30);
        cursor.AddComponent<MeshRenderer>().material = Colour("Cursor", 1, 1, 1);
        Sphere(cursor, 0.5f);
        cursor.AddComponent<Rigidbody>();
        cursor.AddComponent<Movement>().speed = 5;
        var controller = cursor.AddComponent<PinController>();
        controller.lineColors = colours;
        // controller.lines is filled by index, so it must already hold four slots when the
        // controller is added; each wire starts inactive.
        for (int i = 0; i < 4; i++)
        {
            var line = Make("Wire " + i);
            controller.lines[i] = line.AddComponent<LineRenderer>();
            line.SetActive(false);
        }
        Walls(0, -30);
    }

    static Pin WiringPin(string name, float x, float z, bool top)
    {
        var g = Make(name, x, 0, z);
        g.AddComponent<MeshRenderer>();
        Sphere(g, 0.5f);
        var pin = g.AddComponent<Pin>();
        pin.top = top;
        return pin;
    }

    // a 10 x 10 walled board centred on (x, z)
    static void Walls(float x, float z)
    {
        // Each wall is 1 thick and sits 5.5 from the centre, so its inner face is at 5, giving the
        // 10-wide inside; a length of 12 also closes the corners.
        Box(Make("Wall", x - 5.5f, 0, z), 1, 1, 12);
        Box(Make("Wall", x + 5.5f, 0, z), 1, 1, 12);
        Box(Make("Wall", x, 0, z - 5.5f), 12, 1, 1);
        Box(Make("Wall", x, 0, z + 5.5f), 12, 1, 1);
    }

    /// <summary>
    /// The welding board is centred on the origin, and the torch starts in the corner at (-4.5, 0,
    /// -4.5).
    /// </summary>
    static void Welding()
    {
        Make("Minigame").AddComponent<Minigame>();
        Make("Grid").AddComponent<WeldingGrid>().blockObject = Engine.Prefab(() =>
        {
            var g = new GameObject("Block");
            g.AddComponent<BoxCollider>();
            return g;
        });
        Walls(0, 0);
        var line = Make("Weld").AddComponent<LineRenderer>();
        var torch = Make("Torch", -4.5f, 0, -4.5f);
        // The weld line's first point is set to the torch's start before anything moves.
        line.SetPosition(0, torch.transform.position);
        Sphere(torch, 0.5f);
        torch.AddComponent<Rigidbody>();
        torch.AddComponent<LineMovement>().speed = 5;
        torch.AddComponent<WeldingController>().line = line;
    }

    /// <summary>
    /// The reticle starts at z 30 and the marker at z 26; matchGoal is 2.
    /// </summary>
    static void Reticle()
    {
        Make("Minigame").AddComponent<Minigame>();
        var reticle = Make("Reticle", 0, 0, 30);
        reticle.AddComponent<Rigidbody>().drag = 2;
        var darts = reticle.AddComponent<ReticleMovement>();
        darts.speed = 3;
        darts.dartPeriod = 2;
        var marker = Make("Marker", 0, 0, 26);
        marker.AddComponent<Movement>().speed = 5;
        var controller = marker.AddComponent<ReticleController>();
        controller.reticle = reticle.transform;
        controller.matchGoal = 2;
        controller.greenBox = Make("Green Box", 0, 0, 0, marker.transform);
        // The green box is a child of the marker and starts hidden.
        controller.greenBox.SetActive(false);
    }
}
