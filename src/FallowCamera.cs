using UnityEngine;

/// <summary>
/// The camera following the player in a level.
/// </summary>
public class FallowCamera : MonoBehaviour
{
    public static FallowCamera instance;

    private void Awake()
    {
        instance = this;
    }
}
