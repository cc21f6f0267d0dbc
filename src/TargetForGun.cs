using System.Collections;
using UnityEngine;

/// <summary>
/// A point the level's guns may aim at.
/// </summary>
public class TargetForGun : MonoBehaviour
{
    private IEnumerator Start()
    {
        // One frame later, after the level's _Start has cleared GameControllInLevel's lists.
        yield return null;
        GameControllInLevel.instance.targetForGun.Add(this);
    }
}
