// The level part of the base scenes: the player, the base's doors, servers, cameras, guards, drone,
// timers and decals, the level's screen and the markers canvas. Played as Game (`scene Scene_0 Game`)
// ControlGame starts the level. Along x: the doors at 10, 20, 30; along z: servers -10, drone -20,
// guards 10, cameras 20.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void Level()
    {
        GameObject level = Obj("Level");
        level.AddComponent<ControlGame>();
        GameObject ui = UI("LevelUI");
        Add<GameControllInLevel>(level, "invenatry", Obj("Inventary").AddComponent<Inventary>(),
            "buttonControl", new[] { Btn("ButtonHack", ui.transform).gameObject.AddComponent<ButtonPosition>(),
                Btn("ButtonDrone", ui.transform).gameObject.AddComponent<ButtonPosition>() });
        Obj("VideoCapture").AddComponent<VideoCapture>();
        Obj("ScoreLevel").AddComponent<ScoreLevel>();
        Obj("Console").AddComponent<ControlConsole>();
        Obj("TiminigUpdate").AddComponent<TiminigUpdate>();
        GameObject found = UI("PanelFound", ui.transform, false);
        Slider slider = UI("SliderSensivity", ui.transform).AddComponent<Slider>();
        slider.maxValue = 10f;
        Add<LevelUI>(ui, "panelFound", found, "textFound", Label("TextFound", found.transform), "sliderSensivity", slider);

        GameObject cam = Obj("LevelCamera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<FallowCamera>();

        // The player: its event collider, and the ice a freeze grows over it.
        GameObject player = Obj("Player");
        player.AddComponent<Animator>();
        player.AddComponent<PlayerController>();
        Trigger("PlayerEvent", player.transform);
        GameObject ice = Obj("Ice", player.transform);
        Add<FreezeObject>(ice, "mesh", ice.AddComponent<MeshRenderer>(), "projector", ice.AddComponent<Projector>(),
            "particle", ice.AddComponent<ParticleSystem>());

        // An open door, a locked one (tutorial) and one closed by its room.
        string[] doors = { "Door", "DoorLocked", "DoorRoom" };
        for (int i = 0; i < doors.Length; i++)
        {
            GameObject door = At(Obj(doors[i]), 10f * (i + 1), 0f);
            door.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
            door.AddComponent<Animator>();
            door.AddComponent<AudioSource>();
            Add<Door>(door, "locked", i == 1, "room", i == 2 ? 1 : -1);
        }

        Transform[] servers = new Transform[2];
        for (int i = 0; i < servers.Length; i++)
            servers[i] = At(Obj("Server_" + i), 5f * i, -10f).AddComponent<ServerEnemy>().transform;
        for (int i = 0; i < 2; i++)
        {
            GameObject c = At(Obj("CamEnemy_" + i), 10f * i, 20f);
            Add<CameraEnemy>(c, "fieldView", Obj("FieldView", c.transform));
        }
        // Guards 0 and 1 see each other (4 apart), guard 2 is far off.
        float[] guards = { -20f, -16f, -50f };
        for (int i = 0; i < guards.Length; i++)
        {
            GameObject e = At(Obj("Enemy_" + i), guards[i], 10f);
            Trigger("EnemyCollider", e.transform);
            e.AddComponent<EnemyController>();
        }
        GameObject drone = At(Obj("Drone"), 0f, -20f);
        drone.AddComponent<DroneController>();
        Trigger("DroneEvent", Obj("Body", drone.transform).transform);

        // Timers whose animations send the events.
        GameObject bomb = Obj("TimerBomb");
        Add<EventAnimation>(Obj("BombAnim", bomb.transform), "timerBomb", Add<TimerBomb>(bomb,
            "soundExplosion", bomb.AddComponent<AudioSource>(), "effect", Obj("Explosion", bomb.transform, false)));
        GameObject laser = Obj("TimerLaser");
        Add<EventAnimation>(Obj("LaserAnim", laser.transform), "laser", Add<TimerLaser>(laser,
            "beam", Obj("LaserBeam", laser.transform, false)));

        Add<DecalController>(Obj("DecalController"), "decals", new GameObject[3]);
        Obj("DecalLoader").AddComponent<DecalLoader>();

        // The markers canvas: scan sprites by FallowImg.TypeImg (Enemy, Item, Server, Camera).
        GameObject canvas = UI("CanvasFallow");
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        canvas.AddComponent<SizeContent>();
        Sprite[] scan = new Sprite[4];
        for (int i = 0; i < scan.Length; i++)
            scan[i] = new Sprite { name = "Scan_" + i };
        Add<CanvasFallow>(canvas, "_imageScan", scan, "hackingImg", Resources.Load<GameObject>("Level/HackingImg"));
        Marker("MarkerServer", canvas.transform, FallowImg.Type.Button, "target", servers[0], "offset", 40f)
            .gameObject.AddComponent<ButtonFallow>();
        Marker("MarkerEnemy", canvas.transform, FallowImg.Type.Arrow);
        GameObject pc = UI("FindPC", canvas.transform);
        Add<FindPC>(pc, "_text", Tmp("FindPCText", pc.transform), "offset", 30f);
    }

    static GameObject At(GameObject go, float x, float z)
    {
        go.transform.position = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>A child trigger collider named and tagged tag.</summary>
    static void Trigger(string tag, Transform parent)
    {
        GameObject go = Obj(tag, parent);
        go.tag = tag;
        go.AddComponent<BoxCollider>();
    }

    static FallowImg Marker(string name, Transform canvas, FallowImg.Type type, params object[] fields)
    {
        GameObject go = UI(name, canvas);
        go.AddComponent<Image>();
        FallowImg img = Add<FallowImg>(go, fields);
        img._type = type;
        return img;
    }

    static partial void LevelPrefabs()
    {
        EngineLoop.RegisterPrefab("DecalBase/Decal", () =>
        {
            GameObject decal = Obj("Decal");
            decal.AddComponent<MeshRenderer>();
            decal.AddComponent<Decal>();
            return decal;
        });
        // The door's hacking marker: a timer fill with its text.
        EngineLoop.RegisterPrefab("Level/HackingImg", () =>
        {
            GameObject img = Marker("HackingImg", null, FallowImg.Type.Arrow).gameObject;
            Tmp("HackingText", img.transform);
            return img;
        });
    }
}
