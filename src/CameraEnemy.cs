using System.Collections;
using UnityEngine;

/// <summary>
/// A guard camera of the base. Its field of view object is on while the camera works.
/// </summary>
public class CameraEnemy : MonoBehaviour
{
    [SerializeField] private GameObject fieldView;
    // The console can still switch this camera.
    public bool controllConsole = true;
    public int sizeFieldLevel;
    public int speedRotationLevel;
    public float sizeField;
    public float speedRotation;

    private IEnumerator Start()
    {
        ControlGame.instance.camEnemy.Add(this);
        _Start();
        // One frame later, after the level's _Start has cleared GameControllInLevel's lists.
        yield return null;
        GameControllInLevel.CameraEnemyAdd(this);
    }

    public void _Start()
    {
        if (ControlGame.instance.editor)
            return;
        sizeField = ImprovementPlayer.GetData("Camera", "SizeField", sizeFieldLevel);
        speedRotation = ImprovementPlayer.GetData("Camera", "SpeedRotation", speedRotationLevel);
    }

    /// <summary>
    /// Switches the camera on or off. statistic is for the caller, which marks the camera as
    /// no longer under the console's control.
    /// </summary>
    public void TurnOff(bool active, bool statistic)
    {
        fieldView.SetActive(active);
    }
}
