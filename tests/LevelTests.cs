/*
 * Plays Scene_0 as a level and checks its rules through the running objects: loot split between
 * the console and servers, alarms and broadcasts, door hacking, decals from a loaded base, screen
 * markers, freezing and animation events. Play sets the game type and the profile's crypto and
 * info before the scene starts, since the level deals out loot from them about two seconds in.
 * Positions change only through move commands and time passes only through waits, so each check
 * follows a wait long enough for its timed step. Get, Near and Open read a component, a UI
 * position within 0.1, and a door animator's Open flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 4: the base scene played as a level.</summary>
public class LevelTests : GameTest
{
    static void Play(int crypto = 1000, int info = 500)
    {
        ControlGame._typeGame = ControlGame.TypeGame.Game;
        ProfileBase.crypto = crypto;
        ProfileBase.info = info;
        Program.Start("Scene_0");
    }

    static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    static void Near(string name, float x, float y)
    {
        Vector2 p = Get<RectTransform>(name).anchoredPosition;
        Assert.True(Mathf.Abs(p.x - x) < 0.1f && Mathf.Abs(p.y - y) < 0.1f, name + " at " + p.x + ", " + p.y);
    }

    static bool Open(string door) { return Get<Animator>(door).GetBool("Open"); }

    [Fact]
    public void LootIsSplitBetweenConsoleAndServersTwoSecondsIn()
    {
        Play();
        // At 1.9 s the split has not happened yet; by 2.1 s it has.
        Run("wait 1.9");
        Assert.Equal(0, ControlConsole.instance.crypto);
        Run("wait 0.2");
        // Two servers: the console keeps 50% in whole hundreds, the servers share the rest.
        Assert.Equal(new[] { 500, 250, 250, 250, 125, 125 }, new[] { ControlConsole.instance.crypto, ControlConsole.instance.info,
            Get<ServerEnemy>("Server_0").crypto, Get<ServerEnemy>("Server_1").crypto, Get<ServerEnemy>("Server_0").info, Get<ServerEnemy>("Server_1").info });
    }

    [Fact]
    public void SplitByServerCountRestartCutMiniGameAndTutorial()
    {
        // Only 250 crypto is used so each split can be traced; with no servers the console keeps
        // all 250.
        Play(250);
        Run("wait 2.1");
        GameControllInLevel level = GameControllInLevel.instance;
        List<ServerEnemy> s = new List<ServerEnemy>();
        for (int i = 0; i < 4; i++) s.Add(new GameObject("S" + i).AddComponent<ServerEnemy>());
        // Expected console and per-server shares for 0 to 4 servers, with the first and last
        // server always equal; one server gives 140 + 110 = 250.
        int[] console = { 250, 140, 100, 80, 60 }, first = { 0, 110, 75, 56, 47 }, last = { 0, 110, 75, 56, 47 };
        for (int n = 0; n <= 4; n++)
        {
            // Each round calls SetInServerData again with the first n servers, dealing the same
            // total anew.
            level.SetInServerData(s.GetRange(0, n));
            Assert.Equal(console[n], ControlConsole.instance.crypto);
            Assert.Equal(first[n], s[0].crypto);
            Assert.Equal(last[n], s[Math.Max(n - 1, 0)].crypto);
        }
        ProfileBase.crypto = 1000;
        // Each pair is a restart count and the expected level crypto: 1 restart gives 860, while 5
        // and 9 both give 300.
        foreach (int[] rc in new[] { new[] { 1, 860 }, new[] { 5, 300 }, new[] { 9, 300 } })
        {
            GameControllInLevel.numRestart = rc[0];
            level._Start();
            Run("wait 2.1");
            Assert.Equal(rc[1], level.crypto);
        }
        // A mini game: totals without the split; a tutorial: nothing.
        GameControllInLevel.numRestart = 0;
        ControlConsole.instance.crypto = 0;
        ControlGame.miniGame = true;
        level._Start();
        Run("wait 2.1");
        // In a mini game the level keeps the full 1000 and the console gets nothing.
        Assert.Equal(1000, level.crypto);
        Assert.Equal(0, ControlConsole.instance.crypto);
        // With a MiniTutorial present the level deals no loot, so lowering the profile's crypto to
        // 5 leaves the level's 1000 unchanged.
        new GameObject("Mini").AddComponent<MiniTutorial>();
        ProfileBase.crypto = 5;
        level._Start();
        Run("wait 2.1");
        Assert.Equal(1000, level.crypto);
    }

    [Fact]
    public void FirstAlarmAlertsGuardsBroadcastsReachNearGuardsCamerasTurnOff()
    {
        Play();
        // In the level's first frame the cameras are in the game's list, not yet in the level's.
        GameControllInLevel.CameraEnemyOff(false, true);
        Run("wait 0.1");
        GameControllInLevel level = GameControllInLevel.instance;
        Transform player = GameObject.Find("Player").transform;
        level.Alarm(player, 1);
        level.Alarm(player, 2);
        // After two alarms every guard is alarmed, the shadow score is -20 and the found text is
        // shown.
        Assert.All(UnityEngine.Object.FindObjectsOfType<EnemyController>(), e => Assert.True(e.ai.alarm));
        Assert.Equal(-20, ScoreLevel.instance.shadowScore);
        Assert.Contains("TextFound: \"" + LocalizationManager.GetWord("DeadFound") + "\"", Program.Show());

        EnemyController[] g = { Get<EnemyController>("Enemy_0"), Get<EnemyController>("Enemy_1"), Get<EnemyController>("Enemy_2") };
        // These are where the Drone and Server_0 stand in the scene.
        Vector3 drone = new Vector3(0f, 0f, -20f), server = new Vector3(0f, 0f, -10f);
        level.BroadcastCoordinates(GameObject.Find("Drone").transform, g[0].transform);
        level.BroadcastCoordinates(GameObject.Find("Server_0").transform, g[1].transform);
        // Only g1 takes the drone's position, while g0 and g2 stay at zero; the same Server_0
        // broadcast reaches g0 only after Broadcaster(g0).
        Assert.Equal(new[] { Vector3.zero, drone, Vector3.zero }, new[] { g[0].ai.coordinates, g[1].ai.coordinates, g[2].ai.coordinates });
        level.Broadcaster(g[0].transform);
        level.BroadcastCoordinates(GameObject.Find("Server_0").transform, g[1].transform);
        Assert.Equal(server, g[0].ai.coordinates);

        // The alarm also turns every camera off, so none is console-controlled or shows its field
        // of view.
        Assert.All(UnityEngine.Object.FindObjectsOfType<CameraEnemy>(), c => Assert.False(c.controllConsole || c.transform.Find("FieldView").gameObject.activeSelf));
    }

    [Fact]
    public void AlarmInTutorialsGoesToTheCheckPointOrRestarts()
    {
        Play();
        Transform player = GameObject.Find("Player").transform;
        // With restartIfAlarm set, the alarm restarts within about a second, destroying the
        // MiniTutorial and leaving the shadow score at 0.
        MiniTutorial mini = new GameObject("Mini").AddComponent<MiniTutorial>();
        mini.restartIfAlarm = true;
        GameControllInLevel.instance.Alarm(player);
        Run("wait 1.1");
        Assert.True(mini == null && ScoreLevel.instance.shadowScore == 0);

        GameObject tut = new GameObject("Tut");
        tut.AddComponent<Tutorial>();
        FirstTutorial first = tut.AddComponent<FirstTutorial>();
        // checkPoint is private, so reflection points it at Server_1; an alarm under FirstTutorial
        // then moves the player there with no score loss.
        typeof(FirstTutorial).GetField("checkPoint", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(first, GameObject.Find("Server_1").transform);
        GameControllInLevel.instance.Alarm(GameObject.Find("Player").transform);
        Assert.Equal(new Vector3(5f, 0f, -10f), PlayerController.instance.transform.position);
        Assert.Equal(0, ScoreLevel.instance.shadowScore);
    }

    [Fact]
    public void PlayerHacksADoorAtTheHackRateAndScoresOnce()
    {
        Play();
        // A guard passing through the door does not reset the player's countdown.
        Run("move Player 10 0 0", "move Enemy_2 10 0 0", "move Enemy_2 -50 0 10", "wait 0.57");
        // At 0.57 s the hack bar is half full, so a full hack takes about 1.14 s, and the extra
        // 0.7 s passes that.
        Assert.Contains("HackingImg(Clone): fill 0.50", Program.Show());
        Assert.Same(Get<Door>("Door"), PlayerController.instance._doorHacking);
        Run("wait 0.7");
        Assert.True(Open("Door"));
        Assert.DoesNotContain("HackingImg", Program.Show());
        // Leaving closes the door, and coming back reopens it at once without a second hack.
        Run("move Player 0 0 0");
        Assert.False(Open("Door"));
        Run("move Player 10 0 0", "wait 0.1");
        Assert.True(Open("Door"));
        // The hack counts once: each quest goes up by 1, the level score is 10 and the shadow
        // score is 5, despite the reopening.
        Assert.Equal(new[] { 1, 1, 10, 5 }, new[] { PlayerSave.GetInt("Quest_HackingDoor"), PlayerSave.GetInt("DailyQuest_24"),
            ScoreLevel.instance.levelScore, ScoreLevel.instance.shadowScore });
    }

    [Fact]
    public void DoorOpensForGuardsResetsOnLeavingAndIgnoresLockedOrClosed()
    {
        Play();
        // A guard opens the door just by standing in it, and leaving closes it.
        Run("move Enemy_2 10 0 0");
        Assert.True(Open("Door"));
        Run("move Enemy_2 -50 0 10");
        Assert.False(Open("Door"));
        Run("move Player 10 0 0", "wait 1", "move Player 0 0 0");
        Assert.DoesNotContain("HackingImg", Program.Show());
        // Coming back restarts the countdown from zero, so 1 s is not enough to open the door.
        Run("move Player 10 0 0", "wait 1");
        Assert.False(Open("Door"));
        // Exit ends the hack, so the door stays closed and the player holds no door.
        Get<Door>("Door").Exit();
        Run("wait 1");
        Assert.False(Open("Door"));
        Assert.Null(PlayerController.instance._doorHacking);
        // The drone hacks the door while the player is away and counts its own quest.
        Run("move Player 0 0 0", "move Drone 10 0 0", "wait 1.3");
        Assert.True(Open("Door"));
        Assert.Equal(1, PlayerSave.GetInt("Quest_DroneHackingDoor"));
        Run("move Player 20 0 0", "wait 2", "move Player 30 0 0", "move Drone 30 0 0", "wait 2");
        // DoorLocked and DoorRoom open for neither the player nor the drone and show no hack bar.
        Assert.False(Open("DoorLocked") || Open("DoorRoom"));
        Assert.DoesNotContain("HackingImg", Program.Show());
    }

    [Fact]
    public void DoorHackRateComesFromTheSavedUpgradeLevel()
    {
        // Loads the improvement tables from the JSON files, all except bm_data, so the upgrade
        // level can be looked up.
        foreach (string key in Improvement.keyData)
            if (key != "bm_data") Improvement.AddDictionary(key, JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data/common/Json", key + ".json"))));
        PlayerSave.SetInt("TimeHackingLevel", 1);
        Play();
        // The console's hack time 10 at rate 4.5 (level 1): 2.24 s.
        Run("move Player 10 0 0", "wait 2.1");
        // The door is still shut at 2.1 s and open by 2.3 s, which brackets the expected time.
        Assert.False(Open("Door"));
        Run("wait 0.2");
        Assert.True(Open("Door"));
    }

    [Fact]
    public void DecalsLoadOnePerTenthAndTypelessSlotsAreCleared()
    {
        ProfileBase.idEnemy = "77";
        // Slot 0 has a size, type and position, slot 1 has a size but no type, and slot 2 has a
        // size and type but no position.
        ProfileBase.cloudData = Encoding.UTF8.GetBytes("{\"GraffitiSize0\":2,\"GraffitiType0\":1,\"GraffitiPosition0\":[1,2,3],\"GraffitiSize1\":1.5,\"GraffitiSize2\":3,\"GraffitiType2\":2}");
        Play();
        GameObject[] decals = DecalController.instance.decals;
        // Slot 0 is placed at once, at its position, with a uniform scale equal to its size.
        Assert.Equal(new[] { new Vector3(1f, 2f, 3f), Vector3.one * 2f }, new[] { decals[0].transform.position, decals[0].transform.localScale });
        Assert.Null(decals[2]);
        // Later decals load one per tenth of a second, so slot 2 appears within 0.3 s, while slot
        // 1, having no type, stays empty.
        Run("wait 0.3");
        Assert.Equal("2", decals[2].name);
        Assert.Null(decals[1]);
        WWWForm form = new WWWForm();
        form.AddField("idPlayer", "77");
        // The cleared slot is saved back with type 0 under the enemy id, read here straight from
        // the server.
        string saved = new WWW("localhost:" + server.Port + "/Replica/Saves/getBaseNew.php", form).text;
        Assert.Contains("\"GraffitiType1\":0", saved);
        Assert.Contains("\"Server\":2", saved);
    }

    [Fact]
    public void MarkersFollowTheirTargetsAndShowTheirTypeAndLoot()
    {
        Play();
        FallowImg arrow = Get<FallowImg>("MarkerEnemy");
        arrow.SetTarget(GameObject.Find("Enemy_2").transform, FallowImg.TypeImg.Enemy);
        // An enemy target takes the first scan sprite, and an item target takes the second.
        Assert.Same(CanvasFallow.instance._imageScan[0], Get<Image>("MarkerEnemy").sprite);
        FindPC pc = Get<FindPC>("FindPC");
        pc.SetData(GameObject.Find("Server_1").transform, 1, 7);
        // Type 1 shows sprite 0 before the amount, type 0 shows sprite 3, and an amount of 0 shows
        // "..." instead.
        Assert.Contains("FindPCText: \"<sprite=0>7\"", Program.Show());
        // 1920 px over the camera's 2 * 5 * 16/9 units; arrows stay 15 px inside the screen, buttons do not.
        Run("move Enemy_2 100 3 10", "move Server_0 100 0 -10");
        // The enemy arrow stays inside the screen, while the server marker is not clamped and lies
        // far off-screen.
        Near("MarkerEnemy", 945f, 324f);
        Near("MarkerServer", 10800f, 40f);
        Near("FindPC", 540f, 30f);
        pc.SetData(pc.target, 0, 1);
        Assert.Contains("FindPCText: \"<sprite=3>1\"", Program.Show());
        pc.SetData(pc.target, 0, 0);
        Assert.Contains("FindPCText: \"...\"", Program.Show());
        // With the drone in loot mode, marking an item also adds it to the drone's loot targets.
        Get<DroneController>("Drone")._type = DroneController.Type.loot;
        arrow.SetTarget(pc.target, FallowImg.TypeImg.Item);
        Assert.Same(CanvasFallow.instance._imageScan[1], Get<Image>("MarkerEnemy").sprite);
        Assert.Contains(pc.target, DroneController.instance.lootTargets);
    }

    [Fact]
    public void FreezeSlowsThePlayerToAStopThenThaws()
    {
        Play();
        // Under a 1.5 s freeze the player has slowed to a full stop by 1.2 s, while the ice mesh
        // and particles are showing.
        Get<FreezeObject>("Ice").Freeze(1.5f);
        Run("wait 1.2");
        Animator anim = Get<Animator>("Player");
        Assert.Equal(new[] { 0f, 0f }, new[] { anim.speed, PlayerController.instance.maxSpeedJoystic });
        Assert.True(Get<MeshRenderer>("Ice").enabled && Get<ParticleSystem>("Ice").isPlaying);
        Assert.InRange(Get<Projector>("Ice").orthographicSize, 1.18f, 1.21f);
        Run("wait 3");
        // Three seconds later both speeds are back to 1 and every ice part is off.
        Assert.Equal(new[] { 1f, 1f }, new[] { anim.speed, PlayerController.instance.maxSpeedJoystic });
        Assert.False(Get<MeshRenderer>("Ice").enabled || Get<Projector>("Ice").enabled || Get<ParticleSystem>("Ice").isPlaying);
    }

    [Fact]
    public void AnimationEventsFireTheBombAndTheLaser()
    {
        Play();
        TimerLaser laser = Get<TimerLaser>("TimerLaser");
        // The animation events are called by name: the bomb's sound starts, an explosion spawns
        // and LaserFire shows the beam.
        Run("click BombAnim SoundExplosion", "click LaserAnim LaserFire");
        Assert.True(Get<AudioSource>("TimerBomb").isPlaying);
        Assert.NotNull(GameObject.Find("Explosion"));
        Assert.NotNull(GameObject.Find("LaserBeam"));
        Run("click LaserAnim LaserEnd");
        Assert.Null(GameObject.Find("LaserBeam"));
        Run("click LaserAnim LaserDestroy");
        // LaserDestroy destroys the laser and removes it from ControlGame's list; Unity's
        // overloaded == reports a destroyed object as null.
        Assert.True(laser == null);
        Assert.DoesNotContain(ControlGame.instance.laser, l => ReferenceEquals(l, laser));
    }
}
