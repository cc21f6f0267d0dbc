using UnityEngine;

/// <summary>
/// The console of the cameras; its hack time comes from the "ConsoleCamera" upgrade table.
/// </summary>
public class ConsoleCamera : MonoBehaviour
{
    public int timeHackingLevel;
    public float timeHacking;

    private void Start()
    {
        ControlGame.instance.consoleCamera = this;
        _Start();
    }

    public void _Start()
    {
        if (ControlGame.instance.editor)
            return;
        timeHacking = ImprovementPlayer.GetData("ConsoleCamera", "TimeHacking", timeHackingLevel);
    }
}
