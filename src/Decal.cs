using UnityEngine;

/// <summary>
/// A decal of the base; its name is its slot number in the base save.
/// </summary>
public class Decal : MonoBehaviour
{
    /// <summary>
    /// Places the decal at its saved position with its saved size.
    /// </summary>
    public void Set()
    {
        int slot = int.Parse(name);
        transform.position = BaseSaveSystem.BaseSave.GetPosition("GraffitiPosition" + slot);
        transform.localScale = Vector3.one * BaseSaveSystem.BaseSave.GetFloat("GraffitiSize" + slot);
    }
}
