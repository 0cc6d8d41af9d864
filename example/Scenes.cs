using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds the game scene and the level scenes in code, as Unity would load their scene files:
/// objects, prefabs, serialized fields and blank clips.
/// </summary>
public static class Scenes
{
    public static GameManager GameManager;
    public static GameObject Menu, EndGameMenu, InGameUi, Prefabs;
    public static TextMeshProUGUI HudTime, EndTime, ScoreText;
    public static Car Car;
    public static MFPP.Player Player;
    public static IsometricCamera Camera;
    public static CameraFollow FollowCamera;
    public static SoundManager Music;
    public static ExplosionControl ExplosionControl;
    public static ExampleWheelController Wheel;

    /// <summary>Starts afresh with Random seeded: registers the levels and builds the game scene.</summary>
    public static void Start(int seed)
    {
        Host.Reset();
        Random.InitState(seed);
        Host.RegisterScene("Level1", () => Level(1));
        Host.RegisterScene("Level2", () => Level(2));
        Host.Load(Game);
    }

    #region Helpers
    public static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    /// <summary>Adds a component and sets its fields, as a scene file would.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.SetField(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false) =>
        Add<BoxCollider>(go, "size", size, "center", center, "isTrigger", trigger);

    /// <summary>A blank clip: the art is missing.</summary>
    public static CustomClip Sound(string name, float seconds, float volume = 1f, bool loop = false) =>
        new CustomClip { Clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false), Volume = volume, Loop = loop };

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static TextMeshProUGUI Text(string name, Transform parent) => Add<TextMeshProUGUI>(Make(name, Vector3.zero, parent));

    static GameObject Body(string name, string tag, Vector3 size, float mass)
    {
        GameObject go = Make(name, Vector3.zero, Prefabs.transform, tag);
        Add<Rigidbody>(go, "mass", mass);
        Box(go, size, Vector3.zero);
        Add<Movable>(go);
        return go;
    }

    static GameObject Effect(string name)
    {
        GameObject go = Make(name, Vector3.zero, Prefabs.transform);
        Add<ParticleSystem>(Make("Particles", Vector3.zero, go.transform));
        Add<CustomParticleBursts>(go);
        Add<HitEffects>(go);
        Add<PhysicalExplosion>(Make("Blast", Vector3.zero, go.transform), "Radius", 5f, "Force", 500f);
        Add<light_control>(go, "Light", Add<Light>(go));
        Add<RotateFlareHolder>(Make("Flares", Vector3.zero, go.transform));
        return go;
    }
    #endregion Helpers

    static void Game()
    {
        // The panels: the menu, the end menu and the HUD.
        Menu = Make("Menu", Vector3.zero);
        EndGameMenu = Make("EndGameMenu", Vector3.zero);
        EndTime = Text("Time", EndGameMenu.transform);
        InGameUi = Make("InGameUi", Vector3.zero);
        HudTime = Text("Time", InGameUi.transform);
        ScoreText = Text("Score", InGameUi.transform);
        Add<ScoreListener>(ScoreText.gameObject);

        GameObject manager = Make("GameManager", Vector3.zero);
        GameManager = Add<GameManager>(manager, "menu", Menu, "endGameMenu", EndGameMenu, "inGameUi", InGameUi);
        Add<DEBUG_INPUT>(manager);
        Add<ScoreManager>(manager);
        Music = Add<SoundManager>(manager, "_menuTrack", Sound("Menu", 60f, 1f, true),
            "_gameTrack", Sound("Game", 60f, 1f, true), "_endGameTrack", Sound("End", 60f, 1f, true));
        Add<Timer>(manager, "textMesh", new List<TextMeshProUGUI> { HudTime, EndTime });
        Add<SceneLoader>(manager, "Scenes", new List<SceneData>
        {
            new SceneData { SceneIndex = 0, SceneName = "Level1" },
            new SceneData { SceneIndex = 1, SceneName = "Level2" },
        });

        // The cameras and what they look at.
        GameObject main = Make("Main Camera", new Vector3(-6f, 50f, -30f));
        Add<Camera>(main, "orthographic", true, "orthographicSize", 25f);
        Camera = Add<IsometricCamera>(main);
        Add<CameraScreenShake>(main);
        Add<CameraTarget>(Make("MenuTarget", new Vector3(-6f, 0f, -30f)), "targetType", CameraTargetType.Menu);
        Add<CameraTarget>(Make("EndGameMenuTarget", new Vector3(-6f, 0f, 230f)), "targetType", CameraTargetType.EndGameMenu);
        FollowCamera = Add<CameraFollow>(Make("FollowCamera", new Vector3(-6f, 5f, -40f)));
        Add<MenuCameraTarget>(Make("MenuAnchor", new Vector3(-6f, 3f, -30f)));

        // The prefabs, kept under an inactive object.
        Prefabs = Make("Prefabs", Vector3.zero);
        Prefabs.SetActive(false);
        GameObject tile = Make("Tile", Vector3.zero, Prefabs.transform);
        Box(tile, new Vector3(4f, 1f, 3.9f), new Vector3(0f, -0.5f, 0f));
        GameObject sinkHole = Make("SinkHole", Vector3.zero, Prefabs.transform);
        Box(sinkHole, new Vector3(4f, 1f, 3.9f), new Vector3(0f, 0.5f, 0f), true);
        Add<SinkHole>(sinkHole);
        GameObject crate = Body("Crate", "Movable", Vector3.one, 2f);
        GameObject barrel = Body("Barrel", "Movable", new Vector3(0.8f, 1f, 0.8f), 2f);
        GameObject roadBlock = Body("RoadBlock", "Movable", new Vector3(3f, 1.6f, 0.5f), 10f);
        GameObject building = Make("Building", Vector3.zero, Prefabs.transform);
        Box(building, new Vector3(6f, 10f, 3f), new Vector3(0f, 5f, 0f));
        GameObject lamp = Make("Lamp", Vector3.zero, Prefabs.transform, "CanDestroy");
        Box(lamp, new Vector3(0.3f, 4f, 0.3f), new Vector3(0f, 2f, 0f));
        GameObject explosion = Effect("Explosion");
        GameObject crash = Effect("Crash");
        GameObject landMine = Make("LandMine", Vector3.zero, Prefabs.transform);
        Box(landMine, Vector3.one, Vector3.zero, true);
        Add<LandMine>(landMine, "explosionPrefab", explosion, "explosionSfx", Sound("Explosion", 1.5f));

        // The road, generated on every Initialize.
        GameObject generation = Make("Generation", Vector3.zero);
        Add<Generation>(generation);
        for (int x = -14; x <= 2; x += 4)
        {
            Add<RoadGeneration>(Make("Road", new Vector3(x, 0f, 0f), generation.transform), "NormalTile", tile, "SinkHole", sinkHole);
        }
        foreach (int side in new[] { -1, 1 })
        {
            float edge = side < 0 ? -16f : 4f;
            Add<SideWalkGeneration>(Make("SideWalk", new Vector3(edge + side * 2f, 0f, 0f), generation.transform), "SideWalk", tile, "Crate", crate, "Barrel", barrel);
            Add<SideGeneration>(Make("Side", new Vector3(edge + side * 6f, 0f, 0f), generation.transform), "sideTile", tile, "sideHole", sinkHole);
            Add<BuildingGeneration>(Make("Buildings", new Vector3(edge + side * 11f, 0f, 0f), generation.transform), "Building", building);
            Add<LampGeneration>(Make("Lamps", new Vector3(edge + side * 0.5f, 0f, 0f), generation.transform), "Lamp", lamp);
        }
        Add<RoadBlockGeneration>(Make("RoadBlocks", Vector3.zero, generation.transform), "RoadBlock", roadBlock);
        Add<LandMineGenerator>(Make("LandMines", Vector3.zero, generation.transform), "LandMine", landMine);

        GameObject finish = Make("FinishLine", new Vector3(-6f, 1f, 220f));
        Box(finish, new Vector3(20f, 2f, 1f), Vector3.zero, true);
        Add<FinishLine>(finish);

        // The car.
        GameObject car = Make("Car", new Vector3(-6f, 0.5f, -1f), null, "Player");
        Add<Rigidbody>(car, "constraints", RigidbodyConstraints.FreezeRotation);
        Box(car, new Vector3(2f, 1f, 4f), Vector3.zero);
        Car = Add<Car>(car, "crashVisualEffectsPrefab", crash, "crashSoundEffects", Sound("Crash", 1f),
            "engineSound", Sound("Engine", 2f, 1f, true), "bumpSound", Sound("Bump", 0.5f),
            "driftSound", Sound("Drift", 2f, 0.6f, true), "engineSoundCurve", new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(1f, 1f)));
        Add<CameraTarget>(car, "targetType", CameraTargetType.InGame);
        GameObject groundCheck = Make("GroundCheck", new Vector3(-6f, 0f, -1f), car.transform);
        Box(groundCheck, new Vector3(1.8f, 0.02f, 3.6f), Vector3.zero, true);
        Add<CarGroundCheck>(groundCheck);

        // Off the road and away from the character: Q and E set off copies of the explosion, W
        // swaps the walls and the arrows spin the wheel.
        Vector3 aside = new Vector3(-60f, 0f, -30f);
        ExplosionControl = Add<ExplosionControl>(Make("ExplosionControl", aside),
            "explosion1", Off(Object.Instantiate(explosion, aside, Quaternion.identity)),
            "explosion2", Off(Object.Instantiate(explosion, aside, Quaternion.identity)),
            "wall1", Make("Wall1", aside), "wall2", Off(Make("Wall2", aside)));
        GameObject wheel = Make("Wheel", new Vector3(-60f, 1f, -15f));
        Add<Rigidbody>(wheel, "useGravity", false);
        Wheel = Add<ExampleWheelController>(wheel, "acceleration", 10f,
            "motionVectorRenderer", Add<Renderer>(wheel, "material", new Material(Shader.Find("MotionVectors"))));

        // The player's character, on the sidewalk, facing the road.
        GameObject player = Make("Player", new Vector3(6f, 0f, 10f));
        player.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        Add<CharacterController>(player, "center", new Vector3(0f, 1f, 0f));
        Player = Add<MFPP.Player>(player);
        Add<AnimationModule>(player, "_anim", Add<Animator>(Make("Model", new Vector3(6f, 0f, 10f), player.transform)));
        // Air control reworks the movement first; a dash then replaces it.
        Add<InAirModule>(player);
        Add<DashModule>(player);
        GameObject aim = Make("Aim", new Vector3(6f, 1f, 10f), player.transform);
        aim.transform.rotation = player.transform.rotation;
        Add<KickModule>(player, "kickSound", Sound("Kick", 0.3f), "kickAimObject", aim.transform);
        Add<FootStepModule>(player, "footsteps", Sound("Footstep", 0.3f));
    }

    static void Level(int levelIndex)
    {
        GameObject level = Make("LevelManager", Vector3.zero);
        Add<LevelManager>(level, "levelIndex", levelIndex);
        Add<GameCommunicator>(level);
        Add<TestComponent>(level);
    }
}
