/*
 * Registers three scene builders by name and, when SceneManager loads one, builds its objects and
 * wires each script to the prefabs, UI objects and cameras it reads. Menu holds only a play
 * button. Tutorial and Stage both start from Level, which sets up the managers, player spawn,
 * cameras, HUD, menus and map, and then add their own floor or dungeon. Scene names chain: the
 * menu's Play loads "Tutorial" and the tutorial's end loads "Stage", so each name must match one
 * given to AddScene.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using static Make;

/// <summary>
/// The scenes, built in code with what Unity's scene files would hold: each object with the
/// components, fields, names, tags and references that the scripts look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Rocks are put on layer 8 and RoomMovement gets the mask 1 &lt;&lt; 8 = 256, so both come
    /// from this one constant.
    /// </summary>
    public const int ObstacleLayer = 8;

    public static void Register()
    {
        // Host.Start calls this after Engine.Reset and before LoadScene, so the builders are
        // registered again after each reset.
        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("Tutorial", Tutorial);
        SceneManager.AddScene("Stage", Stage);
    }

    static void Managers()
    {
        // Every scene builds its own GameManager; Host.Show reads items through
        // ItemManager.Instance.
        GameObject managers = Obj("GameManager");
        Add<SavedStats>(managers);
        Add<ItemManager>(managers);
    }

    static Camera MainCamera(out GameObject cameraObject)
    {
        // The object is handed out so Level can place the loading and curse canvases under it.
        // FollowCamera on it tracks the "Player"-tagged object.
        cameraObject = Obj("Main Camera", tag: "MainCamera");
        Add<FollowCamera>(cameraObject);
        return Add<Camera>(cameraObject);
    }

    static void Menu()
    {
        Managers();
        MainCamera(out _);
        GameObject canvas = Obj("MenuCanvas", ui: true);
        Add<Canvas>(canvas);
        GameObject play = Obj("Play", canvas, ui: true);
        Add<Image>(play, i => i.sprite = Art("PlayButton"));
        // PlayGame here loads "Tutorial".
        Add<Play>(play, p => p.stageToLoad = "Tutorial");
    }

    static void Tutorial()
    {
        Level();
        GameObject grid = Obj("Grid");
        Tilemap floor = Add<Tilemap>(Obj("Floor", grid));
        Add<WakableTileGenerator>(floor.gameObject, w =>
        {
            w.tileMap = floor;
            w.tile = new Tile { name = "FloorTile" };
            w.topLeftCorner = Obj("TopLeft", null, -15, 25);
            // The corners at (-15, 25) and (15, -5) bound an area 30 wide and 30 tall.
            w.bottomRightCorner = Obj("BottomRight", null, 15, -5);
        });

        GameObject gate = Obj("SpawnerGate", null, 10, 5);
        Look(gate, "Gate");
        Add<Animator>(gate);
        // The spawner is a child of the gate and is set to three Dummy enemies.
        Add<EnemySpawner>(Obj("EnemySpawner", gate), s => { s.enemyPrefab = Prefabs.Dummy; s.numberOfEnemies = 3; });

        GameObject end = Obj("EndTutorial", null, 0, 20);
        Box(end, 4, 2);
        // A 4 by 2 trigger at (0, 20) whose EndTutorial loads "Stage".
        Add<EndTutorial>(end, e => e.stageToLoad = "Stage");
    }

    static void Stage()
    {
        Level();
        GameObject grid = Obj("Grid");
        Tilemap corridors = Add<Tilemap>(Obj("Corridors", grid));
        Tilemap walkable = Add<Tilemap>(Obj("Walkable", grid));
        foreach (Vector2 rock in new[] { new Vector2(-40, 130), new Vector2(70, -140), new Vector2(140, 20), new Vector2(-150, -60) })
        {
            GameObject obstacle = Obj("Rock", null, rock.x, rock.y);
            obstacle.layer = ObstacleLayer;
            // Each rock is a solid 3 by 3 box on layer 8.
            Box(obstacle, 3, 3, false);
        }
        Add<RoomMovement>(Obj("Dungeon"), r =>
        {
            r.tileMap = corridors;
            r.walkableTileMap = walkable;
            r.ruleTile = new RuleTile { name = "CorridorRuleTile" };
            r.tile = new Tile { name = "BlockedTile" };
            r.obstacleLayer = 1 << ObstacleLayer;
            r.minRandomRooms = 1;
            r.maxRandomRooms = 2;
            r.bossRooms = new[] { Prefabs.BossRoom };
            r.alwaysAppearRooms = new[] { Prefabs.TurretRoom, Prefabs.ShotgunRoom };
            r.optionalRooms = new[] { Prefabs.ShrineRoom, Prefabs.ChestRoom, Prefabs.CursedRoom };
            r.randomRooms = new[] { Prefabs.QueenRoom, Prefabs.TrackerRoom, Prefabs.MixedRoom };
        });
    }

    static TextMeshProUGUI Text(GameObject parent, string name, float x, float y) => Add<TextMeshProUGUI>(Obj(name, parent, x, y, ui: true));

    static GameObject Canvas(string name, GameObject parent = null, bool active = true)
    {
        GameObject canvas = Obj(name, parent, ui: true);
        Add<Canvas>(canvas);
        // The canvas is switched to the requested state only after its Canvas component is added.
        canvas.SetActive(active);
        return canvas;
    }

    /// <summary>What a level holds beside its floor: the managers, the player's spawn, the cameras,
    /// the HUD, the inventory, pause and curse menus, the map and the cursor.</summary>
    static void Level()
    {
        Managers();
        // The spawn holds the Player prefab.
        Obj("PlayerSpawn").AddComponent<PlayerSpawn>().player = Prefabs.Player;
        Camera mainCamera = MainCamera(out GameObject cameraObject);
        // The loading screen starts inactive under the camera, and LoadingScreenFinder holds it by
        // direct reference.
        GameObject loading = Canvas("LoadingScreen", cameraObject, false);
        Add<Image>(loading, i => i.sprite = Art("LoadingScreen"));
        Add<Animator>(loading);
        Add<LoadingScreenFinder>(cameraObject, f => f.loadingScreen = loading);

        GameObject curseUI = Canvas("CursedUI", cameraObject);
        GameObject buttons = Obj("Buttons", curseUI, -280, 0, ui: true);
        Add<CursedUIScript>(curseUI, c =>
        {
            c.itemButtonPrefab = Prefabs.CurseButton;
            c.CurseableItems = Prefabs.Curseable;
            c.ItemSprites = Prefabs.Curseable.Select(Art).ToArray();
            c.ButtonParent = buttons;
        });
        GameObject close = Obj("Close", curseUI, 0, -200, ui: true);
        Add<Image>(close, i => i.sprite = Art("CloseButton"));
        Add<CloseUI>(close, c => c.UI = curseUI);
        // The curse UI is switched off only once its children and script are in place. PauseMenu
        // and the Close button hold it by reference.
        curseUI.SetActive(false);

        GameObject hud = Canvas("HUD");
        GameObject hearts = Obj("Hearts", hud, -900, 500, ui: true);
        Add<UIManager>(hearts, u =>
        {
            u.heartPrefab = Prefabs.Heart;
            u.heartsContainer = hearts.transform;
            u.fullHeartSprite = Art("FullHeart");
            u.halfHeartSprite = Art("HalfHeart");
            u.emptyHeartSprite = Art("EmptyHeart");
        });
        GameObject stats = Obj("Stats", hud, -900, 300, ui: true);
        Add<StatDisplay>(stats, s =>
        {
            // The stat texts are stacked 40 units apart: 0, -40, -80, -120, -160.
            s.DamageText = Text(stats, "Damage", 0, 0);
            s.SpeedText = Text(stats, "Speed", 0, -40);
            s.AttackSpeedText = Text(stats, "AttackSpeed", 0, -80);
            s.DashSpeedText = Text(stats, "Dash", 0, -120);
            s.CooldownText = Text(stats, "Cooldown", 0, -160);
        });
        GameObject keys = Obj("Keys", hud, -900, 420, ui: true);
        Add<Image>(keys, i => i.sprite = Art("Key"));
        Add<KeyDisplay>(keys, k => k.KeyText = Text(keys, "KeyCount", 40, 0));
        GameObject splash = Obj("SplashText", hud, 0, 300, ui: true);
        Add<SplashText>(splash, s =>
        {
            s.titleText = Text(splash, "Title", 0, 0);
            s.subtitleText = Text(splash, "Subtitle", 0, -50);
            s.splashImage = Add<Image>(Obj("SplashImage", splash, 0, 100, ui: true));
        });

        GameObject inventory = Obj("Inventory");
        GameObject inventoryCanvas = Canvas("InventoryCanvas", inventory);
        GameObject thumbnails = Obj("Thumbnails", inventoryCanvas, -280, 200, ui: true);
        Add<ItemInventory>(inventoryCanvas, i =>
        {
            i.itemThumbnailPrefab = Prefabs.Thumbnail;
            i.Items = Prefabs.AllItems;
            // Select keeps order, so sprite i belongs to item name i.
            i.ItemSprites = Prefabs.AllItems.Select(Art).ToArray();
            i.ThumbnailParent = thumbnails;
        });
        Add<CanvasFinder>(inventory, f => f.canvas = inventoryCanvas);
        Add<InventoryOpen>(inventory);

        GameObject pauseCanvas = Canvas("PauseCanvas");
        Text(pauseCanvas, "Paused", 0, 0).text = "Paused";
        Add<PauseMenu>(Obj("PauseMenu"), p => { p.pauseCanvas = pauseCanvas; p.CurseUI = curseUI; });

        // Host.Showing finds this object by the name "Map" and counts map-canvas components only
        // while its camera is enabled. The camera starts disabled, and the object is also tagged
        // "MainCamera".
        GameObject map = Obj("Map", null, 0, 0, "MainCamera");
        // An orthographic half-height of 130 gives a view 260 units tall.
        Camera mapCamera = Add<Camera>(map, c => { c.orthographicSize = 130; c.enabled = false; });
        GameObject mapCanvas = Canvas("MapCanvas", map);
        Add<CanvasFinder>(map, f => f.canvas = mapCanvas);
        Add<Marker>(map, m => m.markerPrefab = Prefabs.Marker);
        Add<MapToggle>(Obj("MapToggle"), t => { t.mainCamera = mainCamera; t.mapCamera = mapCamera; });

        GameObject cursor = Obj("Cursor");
        Look(cursor, "Cursor");
        Add<CustomCursor>(cursor, c => c.CursorCamera = mainCamera);
        Add<ResetStage>(Obj("ResetStage"));
    }
}
