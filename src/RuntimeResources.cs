/*
 * Loads a prefab by Resources path, giving null when nothing of that type is found there.
 */
using UnityEngine;

public static class RuntimeResources
{
    public static GameObject Load(string path)
    {
        return Resources.Load<GameObject>(path);
    }
}
