using UnityEngine;

/// <summary>
/// What the drone does with a marked item.
/// </summary>
public class DroneAbility
{
    /// <summary>
    /// Hands the item to the drone's list of items to collect.
    /// </summary>
    public void SetTarget(Transform target)
    {
        DroneController.instance.lootTargets.Add(target);
    }
}
