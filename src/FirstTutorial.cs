using UnityEngine;

/// <summary>
/// The first tutorial: a timed welcome, then hints at the door, the camera and the grenade.
/// </summary>
public class FirstTutorial : MonoBehaviour
{
    public static FirstTutorial instance;

    [HideInInspector] public bool firstViewCamera = true;
    [HideInInspector] public bool closeInvisibleItem;
    [HideInInspector] public bool invisible;
    [HideInInspector] public bool posThrowGreande = true;
    public RectTransform butInvisible;
    public Transform positionGrenade;
    [SerializeField] private Transform checkPoint;
    private bool doorOpen;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The welcome closes itself after its time and calls StartPoint.
        Tutorial.instance.panel = Instantiate(Resources.Load("Tutorial/CanvasTutorial")) as GameObject;
        Tutorial.instance.panel.GetComponent<TutObj>().Set(LocalizationManager.GetWord("Tutorial_text_0"), 5f, -175f);
    }

    public void StartPoint()
    {
        Tutorial.Open(LocalizationManager.GetWord("Tutorial_text_1"));
    }

    /// <summary>
    /// The player is at a door: until the first door opens, the hint says how to hack it.
    /// </summary>
    public void CloseDoor()
    {
        if (!doorOpen)
        {
            Tutorial.Close();
            Tutorial.Open(LocalizationManager.GetWord("Tutorial_text_2"));
        }
    }

    public void ExitDoor()
    {
        if (!doorOpen)
        {
            Tutorial.Close();
        }
    }

    /// <summary>
    /// The first door opened: the tutorial moves on to the camera and its invisibility hint.
    /// </summary>
    public void OpenDoor()
    {
        if (doorOpen)
            return;
        doorOpen = true;
        closeInvisibleItem = true;
        Tutorial.Close();
        Tutorial.Open(LocalizationManager.GetWord("Tutorial_text_3"), 3f, false);
    }

    /// <summary>
    /// The player was seen: back to the check point.
    /// </summary>
    public void CheckPoint()
    {
        PlayerController.instance.transform.position = checkPoint.position;
        Tutorial.Close();
        Tutorial.Open(LocalizationManager.GetWord("Tutorial_text_5"), 3f, false);
    }
}
