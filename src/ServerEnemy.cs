using System.Collections;
using UnityEngine;

/// <summary>
/// A server of the base holding a share of the level's loot.
/// </summary>
public class ServerEnemy : MonoBehaviour
{
    public int crypto;
    public int info;
    public int hackingLevel;

    private IEnumerator Start()
    {
        ControlGame.instance.server.Add(this);
        // One frame later, after the level's _Start has cleared GameControllInLevel's lists.
        yield return null;
        GameControllInLevel.AddServer(this);
    }
}
