using UnityEngine;

/// <summary>
/// The base's decal slots. saveRemove is set while a cleared slot still needs the base saved.
/// </summary>
public class DecalController : MonoBehaviour
{
    public static DecalController instance;
    public GameObject[] decals;
    [HideInInspector] public bool saveRemove;

    private void Awake()
    {
        instance = this;
    }
}
