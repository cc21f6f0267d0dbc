using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's drone: a hack drone opens doors, a loot drone collects the marked items.
/// </summary>
public class DroneController : MonoBehaviour
{
    public static DroneController instance;
    public enum Type { hack, loot }
    public Type _type;
    [HideInInspector] public List<Transform> lootTargets = new List<Transform>();

    private void Awake()
    {
        instance = this;
    }
}
