/*
 * Holds per-level state for the scene through the static instance: lists of enemies, cameras,
 * servers and gun targets filled as those objects register, the level's crypto and info totals,
 * and the alarm state. _Start resets that state, and two seconds later _SetLoot computes the
 * totals from ProfileBase and the restart count and splits them between the console and the
 * registered servers. Alarm and BroadcastCoordinates pass the player's position to registered
 * enemies. CameraEnemyOff switches cameras in both this list and ControlGame's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameControllInLevel : MonoBehaviour
{
    public static GameControllInLevel instance;
    [System.Serializable]
    public class WardrobeItem
    {
        public string name;
        public float percentChance;
    }

    public int see;
    public Inventary invenatry;

    public WardrobeItem[] wardrobeItem;
    public int[] infoRandomLevel;
    public int[] cryptoRandomLevel;
    public List<float> chacnePC;

    public static int numRestart;
    public int crypto;
    public int info;
    private bool alarmOnce = true;
    public List<CameraEnemy> cameraEnemy = new List<CameraEnemy>();
    public List<EnemyController> enemyController = new List<EnemyController>();
    public List<ServerEnemy> serverEnemy = new List<ServerEnemy>();
    public List<TargetForGun> targetForGun = new List<TargetForGun>();
    Transform firstBroadcaster;
    public bool deadEnemyScore;
    public ButtonPosition[] buttonControl;
    [Tooltip("starting gold to hacking repeat")] public int startHackingGold = 6;
    public List<float> chanceItem = new List<float>();
    public static Vector3 posSphere;
    public static GameObject bagpack_1;
    public static GameObject bagpack_2;

    /// <summary>
    /// Stored through EncriptValue; values written below zero are stored as zero.
    /// </summary>
    public int CryptoLevel
    {
        get
        {
            return EncriptValue.GetInt("CryptoLevel");
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            EncriptValue.SetInt("CryptoLevel", value);
        }
    }

    /// <summary>
    /// Uses the same clamping and storage as CryptoLevel, under its own key.
    /// </summary>
    public int InfoEncripted
    {
        get
        {
            return EncriptValue.GetInt("InfoEncriptLevel");
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            EncriptValue.SetInt("InfoEncriptLevel", value);
        }
    }

    private void Awake()
    {
        // Static methods such as AddServer depend on instance, which is set here.
        instance = this;
    }

    public void _Start()
    {
        see = 0;
        // alarmOnce and the lists are reset so that each level alerts enemies only once and counts
        // only its own objects.
        alarmOnce = true;
        deadEnemyScore = false;
        RemoveList();
        VideoCapture.instance._Start();
        // Loot is split two seconds later, among whichever servers have registered by then.
        Invoke("_SetLoot", 2f);
        ScoreLevel.instance._Start();


        for (int i = 0; i < buttonControl.Length; i++)
        {
            buttonControl[i].GetPosition();
        }
        // A saved sensitivity of zero is treated as unset and replaced by 6.
        if (PlayerSave.GetFloat("SensivityGameCamera") == 0)
        {
            PlayerSave.SetFloat("SensivityGameCamera", 6f, true);
        }

        LevelUI.instance.DefaultSliderSensivity();
    }

    public static bool afterListAttack = false;

    public void RemoveList()
    {
        serverEnemy.Clear();
        cameraEnemy.Clear();
        enemyController.Clear();
        targetForGun.Clear();
    }

    void _SetLoot()
    {
        // Tutorials get no loot; mini games compute the totals but skip the split between console
        // and servers.
        if (!TutorialGame.Tutorial.Check() && !TutorialGame.Tutorial.MiniTutorial())
        {
            SetValue(numRestart);
            if (!ControlGame.miniGame)
            {
                SetInServerData(serverEnemy);
            }
        }
    }

    public static GameObject[] enemyGun = new GameObject[4];

    public void SetInServerData(List<ServerEnemy> server)
    {
        // With no servers, the console holds all the loot.
        if (server.Count == 0)
        {
            ControlConsole.instance.crypto = crypto;
            ControlConsole.instance.info = info;
        }
        else if (server.Count == 1)
        {
            // The console's share is taken from crypto rounded down to whole hundreds, so crypto
            // 250 gives 2 * 70 = 140 to the console and 110 to the server.
            int cr = (crypto / 100) * 70;
            int crComp = crypto - cr;
            server[0].crypto = crComp;

            int inf = (info / 100) * 70;
            int infComp = info - inf;
            server[0].info = infComp < 0 ? 0 : infComp;

            ControlConsole.instance.crypto = cr;
            ControlConsole.instance.info = inf;
        }
        else if (server.Count == 2)
        {
            // Two servers with crypto 250: the console gets 100, server 0 gets 75 and server 1
            // gets the 75 left.
            int cr = (crypto / 100) * 50;
            int crComp = (crypto - cr) / 2;
            int crComp1 = crypto - cr - crComp;

            server[0].crypto = crComp;
            server[1].crypto = crComp1;

            int inf = (info / 100) * 50;
            int infComp = (info - inf) / 2;
            int infComp1 = info - inf - infComp;

            server[0].info = infComp < 0 ? 0 : infComp;
            server[1].info = infComp1 < 0 ? 0 : infComp1;

            ControlConsole.instance.crypto = cr;
            ControlConsole.instance.info = inf;
        }
        else if (server.Count == 3)
        {
            // With three servers, crypto 250 leaves 80 for the console and 170 split as 56 each;
            // integer division drops the remainder of 2.
            int cr = (crypto / 100) * 40;
            int crComp = crypto - cr;
            int crComp1 = crComp / server.Count;

            int inf = (info / 100) * 40;
            int infComp = info - inf;
            int infComp1 = infComp / server.Count;

            for (int i = 0; i < server.Count; i++)
            {
                server[i].crypto = crComp1 < 0 ? 0 : crComp1;
                server[i].info = infComp1 < 0 ? 0 : infComp1;
            }

            ControlConsole.instance.crypto = cr;
            ControlConsole.instance.info = inf;
        }
        else if (server.Count >= 4)
        {
            // Four or more servers share the rest equally in the same way, while the console keeps
            // 30 percent of the rounded-down hundreds.
            int cr = (crypto / 100) * 30;
            int crComp = crypto - cr;
            int crComp1 = crComp / server.Count;

            int inf = (info / 100) * 30;
            int infComp = info - inf;
            int infComp1 = infComp / server.Count;

            for (int i = 0; i < server.Count; i++)
            {
                server[i].crypto = crComp1 < 0 ? 0 : crComp1;
                server[i].info = infComp1 < 0 ? 0 : infComp1;
            }

            ControlConsole.instance.crypto = cr;
            ControlConsole.instance.info = inf;
        }
    }

    /// <summary>
    /// value is the restart count: 0 keeps ProfileBase in full, 1 to 5 remove 14 percent per
    /// restart, and more than 5 leave 30 percent. With ProfileBase.crypto at 500 and two restarts,
    /// crypto is 500 / 100 * 72 = 360. A negative count matches no branch and keeps the previous
    /// totals.
    /// </summary>
    void SetValue(int value)
    {
        if (value == 0)
        {
            crypto = ProfileBase.crypto;
            info = ProfileBase.info;
        }
        if (value >= 1 && value <= 5)
        {
            crypto = (int)((ProfileBase.crypto / 100f) * (100f - (value * 14f)));
            info = (int)((ProfileBase.info / 100f) * (100f - (value * 14f)));
        }
        if (value > 5)
        {
            crypto = (int)((ProfileBase.crypto / 100f) * 30f);
            info = (int)((ProfileBase.info / 100f) * 30f);
        }
        if (crypto < 0)
            crypto = 0;
        if (info < 0)
            info = 0;
        Debug.Log("Crypto in level: " + crypto + "    Info in level: " + info);
    }

    public static void AddServer(ServerEnemy _server)
    {
        instance.serverEnemy.Add(_server);
    }

    public void SetEnemyController(EnemyController value)
    {
        enemyController.Add(value);
    }

    public void Alarm(Transform target, int type = 0)
    {
        // Types 0, 1 and 2 map to the localization keys passed to SetFound.
        string _type = string.Empty;
        if (type == 0)
            _type = "Game_27";
        if (type == 1)
            _type = "DeadFound";
        if (type == 2)
            _type = "UpAlarm";

        if (TutorialGame.Tutorial.Check())
        {
            FirstTutorial.instance.CheckPoint();
        }
        else
        {
            // Only the first alarm after _Start alerts the enemies, lowers the shadow score and
            // shows the found message; in a mini game the enemies are not alerted.
            if (alarmOnce)
            {
                if (!ControlGame.miniGame)
                {
                    for (int i = 0; i < enemyController.Count; i++)
                    {
                        if (enemyController[i] != null)
                        {
                            enemyController[i].ai.GetAlarm(target);
                        }
                    }
                    ScoreLevel.SetShadowScore(ScoreLevel.TypeShadowScore.EnemyView, true);
                }
                alarmOnce = false;
                LevelUI.instance.SetFound(_type);
            }
            // A mini tutorial set to restart on alarm restarts on every alarm, not only the first.
            if (TutorialGame.Tutorial.MiniTutorial() && MiniTutorial.instance != null && MiniTutorial.instance.restartIfAlarm)
            {
                MiniTutorial.instance.StartCoroutine(MiniTutorial.instance._Restart());
            }
        }
    }

    /// <summary>
    /// Only one enemy broadcasts at a time. The first caller becomes the broadcaster, and others
    /// are ignored until Broadcaster releases it. Each other enemy that is closer to the
    /// broadcaster than its own distanceSee receives the target.
    /// </summary>
    public void BroadcastCoordinates(Transform target, Transform first)
    {
        if (firstBroadcaster == null)
        {
            firstBroadcaster = first;
        }
        if (firstBroadcaster != first)
        {
            return;
        }
        for (int i = 0; i < enemyController.Count; i++)
        {
            if (enemyController[i] != null)
            {
                if (Vector3.Distance(first.position, enemyController[i].transform.position) < enemyController[i].ai.distanceSee && enemyController[i].transform != first)
                {
                    enemyController[i].ai.GetCoordinates(target);
                }
            }
        }
    }

    /// <summary>
    /// Releases the broadcast slot only for the enemy that holds it.
    /// </summary>
    public void Broadcaster(Transform first)
    {
        if (first == firstBroadcaster)
        {
            firstBroadcaster = null;
        }
    }

    public static void CameraEnemyAdd(CameraEnemy _camera)
    {
        instance.cameraEnemy.Add(_camera);
    }

    public static void SeePlayer()
    {
        instance.see = 1;
    }

    /// <summary>
    /// active and statistic are passed to TurnOff on every non-null camera in both lists; turning
    /// cameras off with statistic set also clears each camera's controllConsole flag.
    /// </summary>
    public static void CameraEnemyOff(bool active, bool statistic)
    {
        for (int i = 0; i < instance.cameraEnemy.Count; i++)
        {
            if (instance.cameraEnemy[i] != null)
            {
                instance.cameraEnemy[i].TurnOff(active, statistic);
            }
            if (!active)
            {
                if (statistic)
                {
                    instance.cameraEnemy[i].controllConsole = false;
                }
            }
        }

        for (int i = 0; i < ControlGame.instance.camEnemy.Count; i++)
        {
            if (ControlGame.instance.camEnemy[i] != null)
            {
                ControlGame.instance.camEnemy[i].TurnOff(active, statistic);
            }
            if (!active)
            {
                if (statistic)
                {
                    ControlGame.instance.camEnemy[i].controllConsole = false;
                }
            }
        }
    }
}
