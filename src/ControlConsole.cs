/*
 * Registers itself as the instance and with ControlGame. Outside the editor, it reads its door
 * hack time, hacking and crypto space from the "Console" upgrade table at the saved levels, then
 * gives that door time to every registered door.
 */
using UnityEngine;

/// <summary>
/// The base's console: it keeps the console's share of the loot and sets the doors' hack time.
/// </summary>
public class ControlConsole : MonoBehaviour
{
    public static ControlConsole instance;
    public int crypto;
    public int info;
    public int timeHackDoorLevel;
    public int hackingLevel;
    public int spaceCryptoLevel;
    public float timeHackDoor = 5f;
    public float hacking;
    public float spaceCrypto;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        ControlGame.instance.controlConsole = this;
        _Start();
    }

    public void _Start()
    {
        if (!ControlGame.instance.editor)
        {
            timeHackDoor = ImprovementPlayer.GetData("Console", "TimeHackDoor", timeHackDoorLevel);
            hacking = ImprovementPlayer.GetData("Console", "Hacking", hackingLevel);
            spaceCrypto = ImprovementPlayer.GetData("Console", "SpaceCrypto", spaceCryptoLevel);
        }
        // Also runs in editor mode, so doors get the inspector's time; doors registering later get
        // it through ControlGame.SetDoor.
        ControlGame.instance.SetTimeHackDoor(timeHackDoor);
    }
}
