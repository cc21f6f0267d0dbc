using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Scene singleton of the base: the game mode, and the lists of base objects, which register
/// themselves here. When the base is played as a level it starts the level.
/// </summary>
public class ControlGame : MonoBehaviour
{
    public static ControlGame instance;
    public enum TypeGame { Menu, Game, TestBase, WatchBase }
    public static TypeGame _typeGame;
    public static GameObject canvasLoadLevel;
    public static GameObject shop;
    public static bool miniGame;

    [HideInInspector]
    public bool editor;
    public List<Turret> turret = new List<Turret>();
    public List<TimerLaser> laser = new List<TimerLaser>();
    public List<Generator> generator = new List<Generator>();
    public List<Velcro> velcro = new List<Velcro>();
    public List<CameraEnemy> camEnemy = new List<CameraEnemy>();
    public List<ServerEnemy> server = new List<ServerEnemy>();
    public List<EnemyController> enemyController = new List<EnemyController>();
    [HideInInspector]
    public ConsoleCamera consoleCamera;
    [HideInInspector]
    public ControlConsole controlConsole;
    private List<Door> door = new List<Door>();

    private void Awake()
    {
        instance = this;
        // Played without the loading screen (as from the editor's play button) there are no
        // upgrade tables, so objects keep their inspector values.
        editor = ImprovementPlayer.itemData == null;
    }

    private void Start()
    {
        if (_typeGame == TypeGame.Game)
        {
            GameControllInLevel.instance._Start();
        }
    }

    /// <summary>
    /// Registers a door and gives it its hack time: the console's when there is one, else its own.
    /// </summary>
    public void SetDoor(Door _door)
    {
        door.Add(_door);
        _door._Start(controlConsole != null ? controlConsole.timeHackDoor : _door.timeHacking);
    }

    /// <summary>
    /// Hack time for every registered door, set by the console.
    /// </summary>
    public void SetTimeHackDoor(float time)
    {
        for (int i = 0; i < door.Count; i++)
        {
            door[i]._Start(time);
        }
    }

    /// <summary>
    /// The rooms closed off by doors in this base, as a JSON array of room numbers.
    /// </summary>
    public JsonData Rooms()
    {
        JsonData rooms = new JsonData();
        rooms.SetJsonType(JsonType.Array);
        for (int i = 0; i < door.Count; i++)
        {
            if (door[i].room != -1)
            {
                rooms.Add(door[i].room);
            }
        }
        return rooms;
    }

    /// <summary>
    /// How many objects of each kind guard this base, as a JSON object.
    /// </summary>
    public JsonData AboutBase()
    {
        JsonData about = new JsonData();
        about["Turret"] = turret.Count;
        about["Laser"] = laser.Count;
        about["Generator"] = generator.Count;
        about["Velcro"] = velcro.Count;
        about["Camera"] = camEnemy.Count;
        about["Server"] = server.Count;
        about["Enemy"] = enemyController.Count;
        return about;
    }
}
