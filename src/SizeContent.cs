using UnityEngine;

/// <summary>
/// On a canvas: screen pixels per canvas unit.
/// </summary>
public class SizeContent : MonoBehaviour
{
    public float scaleFactor
    {
        get
        {
            return Screen.width / GetComponent<RectTransform>().sizeDelta.x;
        }
    }
}
