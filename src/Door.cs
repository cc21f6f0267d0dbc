/*
 * Controls a door that enemies open just by standing in its trigger. The player or a hack drone
 * must first run down a hacking countdown in Update before the door opens. The trigger callbacks
 * set the shared flags startHacking, openDoor, player and drone. Update reads startHacking to
 * count down, and when it finishes it sets openDoor, so later entries open the door at once. Exit
 * and OnTriggerExit share one rule for closing the door and resetting the countdown, and
 * PlayerController keeps this door in _doorHacking while the player is inside. A locked door, or
 * one with a room index other than -1, ignores all of this.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public int room = -1;
    private Animator _anim;
    private bool startHacking;
    private bool openDoor;
    private float startTime;
    private Transform drone;
    public float timeHacking = 5f;
    [SerializeField] LayerMask targetMask;
    public bool close;
    private AudioSource sound;

    [Space(15)]
    [Header("Tutorial")]
    public bool locked;
    [SerializeField] private int numTutorial;
    [SerializeField] private int tutRoom;

    bool playerHacking;
    bool start;
    private bool onceScore = true;
    bool player;
    float hacking;

    private void OnEnable()
    {
        TiminigUpdate.myUpdate += _Update;
    }

    private void OnDisable()
    {
        TiminigUpdate.myUpdate -= _Update;
    }

    private void Start()
    {
        ControlGame.instance.SetDoor(this);
        _anim = GetComponent<Animator>();
        // A door assigned to any room starts closed to the trigger logic; the default of -1 leaves
        // it usable.
        close = room != -1;
        sound = GetComponent<AudioSource>();
        if (!ControlGame.instance.editor)
            hacking = Improvement.GetValue("Player", "Hack", PlayerSave.GetInt("TimeHackingLevel"), "step");
        // A hacking rate of zero falls back to 4, as in the editor, where the lookup is skipped.
        if (hacking == 0)
            hacking = 4;

        if (Settings.instance != null)
            sound.outputAudioMixerGroup = Settings.instance.effectGroup;
    }

    public void _Start(float _timeHacking)
    {
        // startTime is the value the countdown returns to whenever hacking is abandoned; start
        // also allows SoundPlay to play.
        startTime = timeHacking = _timeHacking;
        start = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        // The tutorial notice is sent before the lock check, so the tutorial hears of it even for
        // a locked or closed door.
        if (TutorialGame.Tutorial.Check() && other.gameObject.CompareTag("PlayerEvent"))
        {
            FirstTutorial.instance.CloseDoor();
        }
        if (!locked && !close)
        {
            if (other.gameObject.CompareTag("EnemyCollider"))
            {
                OpenDoor(true);
            }


            if (other.gameObject.CompareTag("PlayerEvent"))
            {
                startHacking = true;
                // A door that was already hacked opens straight away.
                if (openDoor) { OpenDoor(true); }
                playerHacking = true;
                Open();
                player = true;
                PlayerController.instance._doorHacking = this;
            }

            if (other.gameObject.CompareTag("DroneEvent"))
            {
                // The DroneController is looked up two parents above the trigger collider. Only a
                // drone of type hack starts the countdown, but any drone is recorded in drone.
                DroneController drone = other.transform.parent.parent.GetComponent<DroneController>();
                if (drone._type == DroneController.Type.hack)
                {
                    startHacking = true;
                }
                if (openDoor) { OpenDoor(true); }
                Open();
                this.drone = other.gameObject.transform;
                playerHacking = false;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (TutorialGame.Tutorial.Check() && other.gameObject.CompareTag("PlayerEvent"))
        {
            FirstTutorial.instance.ExitDoor();
        }
        if (!locked && !close)
        {
            if (other.gameObject.CompareTag("PlayerEvent") || other.gameObject.CompareTag("EnemyCollider") || other.gameObject.CompareTag("DroneEvent"))
            {
                // The player's exit closes the door only when no drone is recorded and the player
                // was recorded as inside; a drone's exit is the mirror case. Before the hack
                // finishes, leaving resets the countdown to startTime and removes its UI, so all
                // progress is lost.
                if (other.gameObject.CompareTag("PlayerEvent") && this.drone == null && player)
                {
                    OpenDoor(false);

                    if (!openDoor)
                    {
                        startHacking = false;
                        timeHacking = startTime;
                        CanvasFallow.instance.DestroyHacking(this.transform);
                    }
                }
                if (other.gameObject.CompareTag("DroneEvent") && this.drone != null && !player)
                {
                    OpenDoor(false);

                    if (!openDoor)
                    {
                        startHacking = false;
                        timeHacking = startTime;
                        CanvasFallow.instance.DestroyHacking(this.transform);
                    }
                }
                if (!other.gameObject.CompareTag("EnemyCollider"))
                {
                    Open();
                }
            }

            // An enemy leaving closes the door, and OnTriggerStay reopens it while any enemy is
            // still inside.
            if (other.gameObject.CompareTag("EnemyCollider"))
            {
                OpenDoor(false);
            }

            // drone and player are cleared only after the checks above, because those checks read
            // them.
            if (other.gameObject.CompareTag("DroneEvent"))
            {
                drone = null;
            }

            if (other.gameObject.CompareTag("PlayerEvent"))
            {
                player = false;
                PlayerController.instance._doorHacking = null;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // The open state is set again on every physics step, so the door stays open while another
        // enemy is still inside.
        if (!locked && !close && other.gameObject.CompareTag("EnemyCollider"))
        {
            OpenDoor(true);
        }
    }

    /// <summary>
    /// Applies the player-leaving rule from OnTriggerExit, then always clears PlayerController's
    /// door reference and the player flag.
    /// </summary>
    public void Exit()
    {
        if (this.drone == null && player)
        {
            OpenDoor(false);
            if (!openDoor)
            {
                startHacking = false;
                timeHacking = startTime;
                CanvasFallow.instance.DestroyHacking(this.transform);
            }
        }
        PlayerController.instance._doorHacking = null;
        player = false;
    }

    private void OpenDoor(bool _open)
    {
        // The animator of a closed door is never touched, yet the tutorial is still told about an
        // opening.
        if (!close)
        {
            _anim.SetBool("Open", _open);
        }
        if (TutorialGame.Tutorial.Check() && _open)
        {
            FirstTutorial.instance.OpenDoor();
        }
    }

    public void SoundPlay()
    {
        // The sound plays only after _Start and is not restarted while it is already playing.
        if (!start)
            return;
        if (!sound.isPlaying)
        {
            sound.Play();
        }
    }

    private void Open()
    {
        if (openDoor)
        {
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (startHacking)
        {
            // timeHacking falls by deltaTime times hacking each frame. With startTime 5 and
            // hacking 4, the door opens after about 1.25 seconds, on the first frame the value
            // drops below zero.
            if (timeHacking >= 0)
            {
                timeHacking -= Time.deltaTime * hacking;
                CanvasFallow.instance.CreateHacking(this.transform, startTime, timeHacking, LocalizationManager.GetWord("Game_HackingDoor"));
            }
            else
            {
                CanvasFallow.instance.DestroyHacking(this.transform);
                openDoor = true;
                OpenDoor(true);
                Open();
                startHacking = false;
                // onceScore limits the daily quest, quest and score rewards to the first
                // successful hack of this door; playerHacking decides which quest type is
                // credited.
                if (onceScore)
                {
                    DailyQuest.Set(24);
                    if (playerHacking)
                    {
                        Quest.Set(TypeQuest.Type.HackingDoor);
                    }
                    else
                    {
                        Quest.Set(TypeQuest.Type.DroneHackingDoor);
                    }
                    ScoreLevel.SetLevelScore(ScoreLevel.TypeLevelScore.HackingDoor);
                    ScoreLevel.SetShadowScore(ScoreLevel.TypeShadowScore.HackingDoor);
                    onceScore = false;
                }
            }
        }
    }

    void _Update()
    {
    }
}
