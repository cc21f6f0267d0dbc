using UnityEngine;

/// <summary>
/// One Update for many listeners: myUpdate is called each frame.
/// </summary>
public class TiminigUpdate : MonoBehaviour
{
    public static event System.Action myUpdate;

    private void Update()
    {
        if (myUpdate != null)
        {
            myUpdate();
        }
    }
}
