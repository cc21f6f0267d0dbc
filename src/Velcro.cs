using UnityEngine;

/// <summary>
/// A velcro trap of the base; its values come from the "Velcro" upgrade table at its levels.
/// </summary>
public class Velcro : MonoBehaviour
{
    public int radiusLevel;
    public int powerLevel;
    public float radius;
    public float power;

    private void Start()
    {
        ControlGame.instance.velcro.Add(this);
        _Start();
    }

    public void _Start()
    {
        if (ControlGame.instance.editor)
            return;
        radius = ImprovementPlayer.GetData("Velcro", "Radius", radiusLevel);
        power = ImprovementPlayer.GetData("Velcro", "Power", powerLevel);
    }
}
