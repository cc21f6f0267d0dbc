using UnityEngine;

/// <summary>
/// The player's items, kept in the player save by item name.
/// </summary>
public class Inventary : MonoBehaviour
{
    /// <summary>
    /// Adds count of the item. _save is passed on to PlayerSave.
    /// </summary>
    public void CreateItem(string name, int count, bool _save)
    {
        PlayerSave.SetInt(name, PlayerSave.GetInt(name, _save) + count, _save);
    }
}
