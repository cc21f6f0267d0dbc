using UnityEngine;

/// <summary>
/// A button marker; target is the object it stands for.
/// </summary>
public class ButtonFallow : MonoBehaviour
{
    [HideInInspector] public GameObject target;
}
