using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;

    [SerializeField]
    private GameObject menuCamera;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// true turns the menu camera off (a full-screen panel covers it), false turns it back on.
    /// </summary>
    public void DisableCamera(bool value)
    {
        menuCamera.SetActive(!value);
    }
}
