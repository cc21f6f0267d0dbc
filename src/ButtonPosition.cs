using UnityEngine;

/// <summary>
/// A control button whose place on screen the player may have moved.
/// </summary>
public class ButtonPosition : MonoBehaviour
{
    /// <summary>
    /// Puts the button at its saved place; nothing saved (0, 0) keeps the scene's place.
    /// </summary>
    public void GetPosition()
    {
        float x = PlayerSave.GetFloat("ButtonPositionX" + name);
        float y = PlayerSave.GetFloat("ButtonPositionY" + name);
        if (x != 0 || y != 0)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        }
    }
}
