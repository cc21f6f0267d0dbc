using UnityEngine;

/// <summary>
/// The player in a level: the door being hacked and the joystick's top speed.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;
    [HideInInspector] public Door _doorHacking;
    public float maxSpeedJoystic = 1f;

    private void Awake()
    {
        instance = this;
    }
}
