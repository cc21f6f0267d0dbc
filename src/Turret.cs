/*
 * Holds a turret's six levels and the values read for them. On Start the turret joins
 * ControlGame's turret list, then _Start looks up each value by name and level through
 * ImprovementPlayer.GetData. _Start is public, so calling it again rereads all six values from the
 * current levels.
 */
using UnityEngine;

/// <summary>
/// A turret of the base; its values come from the "Turret" upgrade table at its levels.
/// </summary>
public class Turret : MonoBehaviour
{
    public int speedRotationLevel;
    public int lenghtViewLevel;
    public int viewAngleLevel;
    public int speedFireLevel;
    public int powerBulletLevel;
    public int inaccuracyLevel;
    public float speedRotation;
    public float lenghtView;
    public float viewAngle;
    public float speedFire;
    public float powerBullet;
    public float inaccuracy;

    private void Start()
    {
        // Registers even in editor mode, before _Start returns early there, so every turret is
        // listed.
        ControlGame.instance.turret.Add(this);
        _Start();
    }

    public void _Start()
    {
        // In editor mode the six values keep whatever they already hold.
        if (ControlGame.instance.editor)
            return;
        speedRotation = ImprovementPlayer.GetData("Turret", "SpeedRotation", speedRotationLevel);
        lenghtView = ImprovementPlayer.GetData("Turret", "LenghtView", lenghtViewLevel);
        viewAngle = ImprovementPlayer.GetData("Turret", "ViewAngle", viewAngleLevel);
        speedFire = ImprovementPlayer.GetData("Turret", "SpeedFire", speedFireLevel);
        powerBullet = ImprovementPlayer.GetData("Turret", "PowerBullet", powerBulletLevel);
        inaccuracy = ImprovementPlayer.GetData("Turret", "Inaccuracy", inaccuracyLevel);
    }
}
