// What the engine's scenes, prefabs and inspector would hold, built in code as plainly as it can be.
// Art and sounds are blank placeholders with names.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Order matters: the first three items go on Page1 and the last three on Page2, and Level
    /// hands the price texts to UIManager by these indices.
    /// </summary>
    public static readonly string[] Items = { "WoodBar", "WoodCube", "StoneBar", "StoneCube", "GlassBar", "GlassCube" };

    // Starts the game afresh in the named scene; the build list is Title, 1, 2, 3, 4.
    public static void Boot(string scene)
    {
        Application.Quit();
        // The prefabs are made before any scene, so Level can load them by name through Prefab.
        Prefabs();
        // All four levels are built by the same Level method, so their layouts match; anything
        // that differs between levels can only come from the settings array given to GameManager.
        Player.scenes.Add(("Title", Title));
        for (int level = 1; level <= 4; level++)
            Player.scenes.Add((level.ToString(), Level));
        Player.Load(scene);
    }

    // GameManager's array of level settings, as the inspector would set it.
    static LevelSettings[] Settings()
    {
        // Entry i holds level i + 1; levels 3 and 4 have wind blowing in opposite directions along
        // x.
        return new[]
        {
            Settings(1, hail: true),
            Settings(2, rain: true, snow: true),
            Settings(3, rain: true, hail: true, wind: 4),
            Settings(4, snow: true, hail: true, wind: -4),
        };
    }

    static LevelSettings Settings(int level, bool rain = false, bool snow = false, bool hail = false, float wind = 0)
    {
        // Money and weather time grow with the level: level 1 starts with 80 and 20, level 4 with
        // 140 and 35, while every price stays the same. Wind is on when the strength is nonzero,
        // and the strength's sign becomes the x of WindDirection.
        return new LevelSettings
        {
            Level = level,
            InitMoney = 60 + 20 * level,
            WeatherTime = 15 + 5 * level,
            Rain = rain,
            Wind = wind != 0,
            Snow = snow,
            Hail = hail,
            WindDirection = new Vector2(wind, 0),
            WoodBarPrice = 15,
            WoodCubePrice = 10,
            StoneBarPrice = 40,
            StoneCubePrice = 30,
            GlassBarPrice = 25,
            GlassCubePrice = 20,
        };
    }

    static void Prefabs()
    {
        foreach (string item in Items)
        {
            // Bars are 3 by 0.5 units and cubes are 1 by 1; the same size goes to both the
            // collider and the sprite.
            float width = item.EndsWith("Bar") ? 3 : 1, height = item.EndsWith("Bar") ? 0.5f : 1;
            var prefab = Make(item, 0, 0, tag: "Block");
            Block block = item.StartsWith("Wood") ? prefab.AddComponent<WoodBlock>()
                : item.StartsWith("Stone") ? prefab.AddComponent<StoneBlock>() : prefab.AddComponent<GlassBlock>();
            block.collideClip = Clip("collide");
            block.topLeft = Make("Top Left", 0, 0, prefab).transform;
            block.topRight = Make("Top Right", 0, 0, prefab).transform;
            block.bottomLeft = Make("Bottom Left", 0, 0, prefab).transform;
            block.bottomRight = Make("Bottom Right", 0, 0, prefab).transform;
            // Kinematic, so the physics step moves a block only by its velocity, with no gravity.
            prefab.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Box(prefab, width, height);
            Art(prefab, item, width, height);
            prefab.AddComponent<AudioSource>();
            var draggable = prefab.AddComponent<BlockDraggable>();
            draggable.coin = Clip("coin");
            draggable.drag = Clip("drag");
            // Registered under the object's name, which Prefab later loads.
            Resources.Add(prefab);
        }
        foreach (string falling in new[] { "snowball", "hailstone" })
        {
            var prefab = Make(falling, 0, 0, tag: falling == "snowball" ? "Snow" : "Hail");
            // Snowballs go on layer 8, whose mask bit is 1 << 8 = 256, so an overlap query can
            // tell them apart from hailstones on layer 0.
            prefab.layer = falling == "snowball" ? 8 : 0;
            // Left at the default body type, Dynamic, so these fall under gravity.
            prefab.AddComponent<Rigidbody2D>();
            Box(prefab, 0.25f, 0.25f);
            Art(prefab, falling, 0.25f, 0.25f);
            Resources.Add(prefab);
        }
        var gust = Make("gust", 0, 0, tag: "Wind");
        // Kinematic like the blocks: a gust moves only by its velocity.
        gust.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box(gust, 0.8f, 0.4f);
        Art(gust, "gust", 0.8f, 0.4f);
        gust.AddComponent<Wind>();
        Resources.Add(gust);
        // Sprite-only prefabs with no collider or body; icon becomes UIManager's rendererPrefab.
        foreach (string art in new[] { "icon", "box" })
        {
            var prefab = Make(art, 0, 0);
            Art(prefab, art);
            Resources.Add(prefab);
        }
    }

    static void Title()
    {
        Managers();
        // The Play button sits at the root, with no canvas, and a click on it calls NextLevel.
        Button("Play", 0, 0, null, () => GameManager.instance.NextLevel());
    }

    // GameManager (the rain animation is its child), MusicPlayer and SoundManager, in every scene.
    static void Managers()
    {
        var camera = Make("Main Camera", 0, 0, tag: "MainCamera");
        // The camera sits at z = -10; an orthographic size of 5 makes the view 10 units high.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;

        var gameManager = Make("GameManager", 0, 0).AddComponent<GameManager>();
        // The rain art is a child of GameManager and spans the 13 by 10 view; its renderer starts
        // disabled.
        gameManager.ranningAnimationImage = Make("Rain", 0, 0, gameManager.gameObject);
        Art(gameManager.ranningAnimationImage, "rain", 13, 10).enabled = false;
        // arrLevelSettings is not public, so it is set by reflection; if the field were renamed,
        // GetField would return null and SetValue would throw a NullReferenceException.
        typeof(GameManager).GetField("arrLevelSettings", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gameManager, Settings());

        var music = Make("MusicPlayer", 0, 0);
        music.AddComponent<AudioSource>();
        var musicPlayer = music.AddComponent<MusicPlayer>();
        musicPlayer.buildPart = Clip("build");
        musicPlayer.weatherPart = Clip("weather");
        musicPlayer.win = Clip("win");
        musicPlayer.losePitchDownDuration = 2;

        Make("SoundManager", 0, 0).AddComponent<SoundManager>();
    }

    // The view is 13.3 by 10 units around the origin, 60 pixels a unit; the ground's top is at -4.5.
    static void Level()
    {
        Managers();
        // Centred at y = -5 and 1 unit high, so the ground's top is at -4.5.
        Box(Make("Ground", 0, -5), 14, 1);
        // Walls centred at x = ±7.17 and 1 unit wide have their inner faces at ±6.67, just outside
        // the 13.3-wide view; at 12 units high they reach from -6 to 6.
        var leftWall = Box(Make("Left Wall", -7.17f, 0), 1, 12);
        var rightWall = Box(Make("Right Wall", 7.17f, 0), 1, 12);
        foreach (float x in new[] { -3f, 3f })
        {
            // A human 0.9 units high centred at -4.05 has its bottom at -4.5, so it stands on the
            // ground; the two humans stand at x = -3 and 3.
            var human = Make("Human", x, -4.05f, tag: "Human");
            Box(human, 0.5f, 0.9f);
            Art(human, "human", 0.5f, 0.9f);
            human.AddComponent<AudioSource>();
            human.AddComponent<Animator>();
            human.AddComponent<Human>().diedClip = Clip("died");
        }

        // Spawners are placed at y = 6, one unit above the top of the view.
        var hail = Spawner("Hail Spawner").AddComponent<HailSpawner>();
        hail.hail = Prefab("hailstone");
        hail.t_spawner = hail.transform;
        var snow = Spawner("Snow Spawner").AddComponent<SnowSpawner>();
        snow.snow = Prefab("snowball");
        snow.t_spawner = snow.transform;
        snow.spawnFrequency = 0.2f;
        var wind = Spawner("Wind Spawner").AddComponent<WindSpawner>();
        wind.wind = Prefab("gust");
        // The wind spawner is given the two wall colliders and a band from -4.3 up to -2.5, which
        // lies above the ground's top.
        wind.left_wall = leftWall;
        wind.right_wall = rightWall;
        wind.top = Make("Wind Top", 0, -2.5f).transform;
        wind.bottom = Make("Wind Bottom", 0, -4.3f).transform;

        var canvas = Make("Canvas", 0, 0);
        canvas.AddComponent<Canvas>();
        var buttonEvents = canvas.AddComponent<ButtonEvents>();
        canvas.AddComponent<ItemDragNDrop>();
        var eventSystem = Make("EventSystem", 0, 0);
        eventSystem.AddComponent<EventSystem>();

        var ui = Make("UIManager", 0, 0).AddComponent<UIManager>();
        ui.canvas = canvas;
        ui.eventSystem = eventSystem;
        ui.rendererPrefab = Prefab("icon");
        ui.rain = new Sprite { name = "rain icon" };
        ui.wind = new Sprite { name = "wind icon" };
        ui.hail = new Sprite { name = "hail icon" };
        ui.snow = new Sprite { name = "snow icon" };
        ui.levelText = Make("Level", -2.5f, 4.5f, canvas).AddComponent<Text>();
        ui.moneyText = Make("Money", -1.5f, 4.5f, canvas).AddComponent<Text>();
        ui.timerText = Make("Timer", -0.5f, 4.5f, canvas).AddComponent<Text>();
        ui.productDescription = Make("Description", 2.5f, 2.5f, canvas).AddComponent<Text>();
        ui.winScreen = Make("Win", 0, 0, canvas);
        ui.loseScreen = Make("Lose", 0, 0, canvas);
        // Cover, Page1 and Page2 share one spot; while Cover is active, Program refuses pointer
        // commands on products.
        ui.imageCover = Make("Cover", 2.5f, 3.5f, canvas);
        ui.page1 = Make("Page1", 2.5f, 3.5f, canvas);
        ui.page2 = Make("Page2", 2.5f, 3.5f, canvas);
        // Page2 starts inactive, so the items under it are hidden from GameObject.Find and from
        // the screen until it is made active.
        ui.page2.SetActive(false);

        var prices = new Text[Items.Length];
        for (int i = 0; i < Items.Length; i++)
        {
            // Three items go on each page, at x = 1, 2.5 and 4: GlassBar, at index 4, sits at 2.5
            // on Page2.
            var item = Make(Items[i], 1 + 1.5f * (i % 3), 3.5f, i < 3 ? ui.page1 : ui.page2);
            var product = item.AddComponent<Product>();
            string material = Items[i].StartsWith("Wood") ? "Wood" : Items[i].StartsWith("Stone") ? "Stone" : "Glass";
            // The display name splits the item at its material: StoneCube gives Stone Cube.
            product.name = material + " " + Items[i].Substring(material.Length);
            product.description = material == "Wood" ? "Light and cheap: 10 hail hits, 10 snowballs.\\nRain halves it."
                : material == "Stone" ? "Heavy: 30 hail hits, 30 snowballs." : "20 hail hits, 20 snowballs.";
            // Each price text is a child of its item and sits under it at y = 3, so it hides along
            // with its page.
            prices[i] = Make(Items[i] + " Price", item.transform.position.x, 3, item).AddComponent<Text>();
            var events = item.AddComponent<Events>();
            // The item is declared inside the loop, so each lambda keeps its own item and product.
            events.down = () => buttonEvents.InstantiateBlock(item);
            events.enter = () => buttonEvents.ShowProductDescription(product);
        }
        ui.WoodBarPriceText = prices[0];
        ui.WoodCubePriceText = prices[1];
        ui.stoneBarPriceText = prices[2];
        ui.stoneCubePriceText = prices[3];
        ui.glassBarPriceText = prices[4];
        ui.glassCubePriceText = prices[5];

        // The four buttons stand in a column at x = 5.5, one unit apart.
        Button("Page", 5.5f, 3.5f, canvas, buttonEvents.SwitchPage);
        Button("Start", 5.5f, 2.5f, canvas, buttonEvents.OnStartButton);
        Button("Reset", 5.5f, 1.5f, canvas, buttonEvents.ResetScence);
        Button("Next", 5.5f, 0.5f, canvas, () => GameManager.instance.NextLevel());
        // The Box carries a 3D BoxCollider, which Physics.Raycast can hit but the 2D physics
        // ignores.
        var box = Make("Box", -5.5f, 2.5f, canvas, "BlockIcon");
        box.AddComponent<BoxCollider>();
        box.AddComponent<ItemDragHandler>();
        Art(box, "box icon");
    }

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates even under a moved
    /// parent.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    /// <summary>
    /// Returns the renderer so callers can change it, as Managers does to hide the rain.
    /// </summary>
    static SpriteRenderer Art(GameObject gameObject, string name, float width = 1, float height = 1)
    {
        var renderer = gameObject.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = name };
        renderer.size = new Vector2(width, height);
        return renderer;
    }

    static BoxCollider2D Box(GameObject gameObject, float width, float height)
    {
        var box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    // A spawner with a trigger collider across the view, above it.
    static GameObject Spawner(string name)
    {
        var spawner = Make(name, 0, 6, tag: "Spawner");
        // A trigger, so the physics step leaves it out of the solid colliders and nothing lands on
        // it.
        Box(spawner, 13, 1).isTrigger = true;
        return spawner;
    }

    static void Button(string name, float x, float y, GameObject canvas, Action click)
    {
        // Only a click action is wired, so press and hover on a button reach no action.
        Make(name, x, y, canvas).AddComponent<Events>().click = click;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject Prefab(string name) => (GameObject)Resources.Load(name);
}

/// <summary>
/// The inspector's event entries of a UI element: what its pointer events call.
/// </summary>
public class Events : EventTrigger
{
    /// <summary>
    /// Events that are never assigned stay null, and the ?. calls then do nothing.
    /// </summary>
    public Action down, click, enter;

    public override void OnPointerDown(PointerEventData eventData) => down?.Invoke();

    public override void OnPointerClick(PointerEventData eventData) => click?.Invoke();

    public override void OnPointerEnter(PointerEventData eventData) => enter?.Invoke();
}
