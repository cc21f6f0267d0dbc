using UnityEngine;

/// <summary>
/// A generator of the base; its values come from the "Generator" upgrade table at its levels.
/// </summary>
public class Generator : MonoBehaviour
{
    public int lifeLevel;
    public int radiusLevel;
    public float life;
    public float radius;

    private void Start()
    {
        ControlGame.instance.generator.Add(this);
        _Start();
    }

    public void _Start()
    {
        if (ControlGame.instance.editor)
            return;
        life = ImprovementPlayer.GetData("Generator", "Life", lifeLevel);
        radius = ImprovementPlayer.GetData("Generator", "Radius", radiusLevel);
    }
}
