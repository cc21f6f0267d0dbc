using UnityEngine;

/// <summary>
/// The player's status object; it is kept across scenes, so sign-up clears leftovers.
/// </summary>
public class StatusPlayer : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
