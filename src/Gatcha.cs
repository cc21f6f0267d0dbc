/*
 * Runs a slot-machine minigame paid for with chips stored in PlayerSave under ChipSlot. Spin takes
 * a chip and starts the _Start coroutine, which turns the reel animations on (Update scrolls each
 * reel while its moveEffect flag is set), decides a win with the rising odds in Rand, then stops
 * the reels one by one and lands a symbol prefab on each. On a win, _Start passes the symbol index
 * to Finish, which grants that symbol's reward. Chips can also be bought with gold in BuyChip or
 * earned from a rewarded Appodeal video, whose closed callback and the static videoFinish flag
 * lead to FinishVideo and a server wait timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class Gatcha : MonoBehaviour, IRewardedVideoAdListener
{
    public static Gatcha instance;

    [SerializeField]
    private Transform[] spawn;
    [SerializeField]
    private Inventary inventary;

    /// <summary>
    /// Symbol prefabs instantiated on the reels by the last spin; DestroyArray removes them before
    /// the next spin or when the panel opens again.
    /// </summary>
    private List<GameObject> symbols = new List<GameObject>();

    /// <summary>
    /// Weights for each symbol index, used by Choose to pick the winning symbol; the array length
    /// is also the range for losing reels, so it must match the prefabs under UI/Slots.
    /// </summary>
    [SerializeField]
    private float[] chanceItem;

    private bool video;
    [SerializeField]
    private float chance = 5f;
    /// <summary>
    /// Together with chance and current, sets the win odds in Rand: current counts losses since the
    /// last win, and each loss shrinks attempts - current, which raises the odds.
    /// </summary>
    private float attempts = 10f;
    public GameObject panel;
    private int current = 0;

    [SerializeField]
    private RectTransform center;
    [SerializeField]
    private MoveObject[] effects;
    /// <summary>
    /// One flag per entry of effects; Update scrolls only reels whose flag is true, and Spin reads
    /// index 2 to reject a new spin while the third reel still moves.
    /// </summary>
    bool[] moveEffect;
    [SerializeField]
    private float speedRotation = 1f;

    [Space(20)]
    [SerializeField]
    [Header("UI")]
    private Text yourChip;
    [SerializeField]
    private Button buttonSpin;
    [SerializeField]
    private GameObject panelWin;
    [SerializeField]
    private GameObject buttonVideo;
    [SerializeField]
    private Text timerAds;

    [Space(20)]
    [SerializeField]
    [Header("Sound")]
    private AudioSource effectSpin;
    [SerializeField]
    private AudioSource spinEnd;
    [SerializeField]
    private AudioSource winner;

    string appKey;

    /// <summary>
    /// Static, so the value outlives this instance; a failed ad load sets it back to true so the
    /// next Start initializes Appodeal again.
    /// </summary>
    public static bool isInitialize = true;
    /// <summary>
    /// Static so a reward from a finished video is not lost: if this object is gone before _Finish
    /// runs, the next instance's Start sees the flag and calls FinishVideo.
    /// </summary>
    public static bool videoFinish;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        appKey = "YOUR_APPODEAL_APP_KEY";
        if (isInitialize)
        {
            Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);
        }

        moveEffect = new bool[effects.Length];
        SetMoveEffect(false);

        panelWin.SetActive(false);
        buttonVideo.SetActive(false);
        timerAds.enabled = false;

        if (videoFinish)
        {
            FinishVideo();
        }
        else
            ServerTimer.Get(PlayerSave.GetString("PlayerID", false), ServerTimer.Type.SlotAds, true);
    }

    public void Open()
    {
        DestroyArray();
        SetMoveEffect(false);
        StartEffect(true);
        UpdateChip();
        // Spinning needs at least one chip, so the button stays disabled at zero.
        buttonSpin.interactable = PlayerSave.GetInt("ChipSlot", false) > 0;
        panelWin.SetActive(false);
        winner.Stop();
        Analytics.CustomEvent("Gatcha: Open", new Dictionary<string, object>
        {
        });
    }

    public void Spin()
    {
        winner.Stop();
        // Guards against a second spin while the third reel still moves and against spinning with
        // no chips.
        if (moveEffect[2] || PlayerSave.GetInt("ChipSlot", false) <= 0)
        {
            return;
        }
        panelWin.SetActive(false);
        // The chip is taken and saved before the outcome is known, so leaving mid-spin still costs
        // the chip.
        PlayerSave.SetInt("ChipSlot", PlayerSave.GetInt("ChipSlot", false) - 1, false);
        UpdateChip();
        StartCoroutine(_Start());
        // Must come after UpdateChip, which would enable the button again while chips remain.
        buttonSpin.interactable = false;
        PlayerSave.Save();
        Analytics.CustomEvent("Gatcha: Spin", new Dictionary<string, object>
        {
        });
    }

    IEnumerator _Start()
    {
        DestroyArray();
        SetMoveEffect(true);
        StartEffect(false);
        // The reels scroll for 1.8 seconds, then stop one at a time 0.7 seconds apart.
        yield return new WaitForSeconds(1.8f);
        bool rand = Rand();
        // On a win all three reels show the same symbol, picked by the chanceItem weights; on a
        // loss each reel gets a uniform random symbol, so a loss can still show three matching
        // symbols without paying.
        int symbol = (int)Choose(chanceItem);
        for(int i = 0; i < spawn.Length; i ++)
        {
            if(!rand)
            {
                symbol = Random.Range(0,chanceItem.Length);
            }
            // The prefab path is the symbol index, so index 3 loads UI/Slots/3.
            symbols.Add(Instantiate(Resources.Load("UI/Slots/" + symbol), spawn[i]) as GameObject);
            SetMoveEffect(false,i);
            spinEnd.Play();
            yield return new WaitForSeconds(0.7f);
        }
        // On a loss Finish is skipped, so even three matching losing symbols pay nothing.
        panelWin.SetActive(rand);

        if (rand)
        {
            Finish(symbol);
        }

        buttonSpin.interactable = PlayerSave.GetInt("ChipSlot", false) > 0;

        if (rand)
        {
            Analytics.CustomEvent("Gatcha: winner, " + symbol, new Dictionary<string, object>
            {
            });
        }
        else
        {
            Analytics.CustomEvent("Gatcha: lose", new Dictionary<string, object>
            {
            });
        }
    }

    void Update()
    {
        for (int i = 0; i < effects.Length; i ++)
        {
            if (moveEffect[i])
            {
                // Moves the whole strip down by speedRotation units per second, independent of
                // frame rate.
                float _y = effects[i].parent.anchoredPosition.y - Time.deltaTime * speedRotation;
                effects[i].parent.anchoredPosition = new Vector2(effects[i].parent.anchoredPosition.x, _y);
                float[] dis = new float[effects[i].panels.Length];
                for(int a = 0; a < dis.Length; a ++)
                {
                    dis[a] = center.position.y - effects[i].panels[a].position.y;
                    // A panel more than 860 units below the center is moved up by two of its own
                    // heights, so a strip of panels loops endlessly.
                    if(dis[a] > 860f)
                    {
                        effects[i].panels[a].localPosition = new Vector2(effects[i].panels[a].localPosition.x, effects[i].panels[a].sizeDelta.y * 2f + effects[i].panels[a].localPosition.y);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Grants the reward tied to a winning symbol index. Indices 3 to 19 give one item each; 20 to
    /// 24 give 8, 16, 32, 64 or 128 of Item20; 25 refunds a chip. An index with no branch gives
    /// nothing, but the sound still plays and the save still runs.
    /// </summary>
    void Finish(int value)
    {
        winner.Play();
        if (value == 0)
        {
            EncriptValue.AddInt("Crypto", 1000);
            Shop.GetCrypto();
            UIMenu.instance.SetCrypto();
        }
        if (value == 1)
        {
            EncriptValue.AddInt("Gold", 10);
            Shop.GetGold();
            UIMenu.instance.SetGold();
        }
        if (value == 2)
        {
            Vip.instance.SetVipAward(20, false);
        }
        if (value == 3)
        {
            inventary.CreateItem("Item0", 1, false);
        }
        if (value == 4)
        {
            inventary.CreateItem("Item1", 1, false);
        }
        if (value == 5)
        {
            inventary.CreateItem("Item2", 1, false);
        }
        if (value == 6)
        {
            inventary.CreateItem("Item3", 1, false);
        }
        if (value == 7)
        {
            inventary.CreateItem("Item4", 1, false);
        }
        if (value == 8)
        {
            inventary.CreateItem("Item5", 1, false);
        }
        if (value == 9)
        {
            inventary.CreateItem("Item21", 1, false);
        }
        if (value == 10)
        {
            inventary.CreateItem("Item22", 1, false);
        }
        if (value == 11)
        {
            inventary.CreateItem("Item19", 1, false);
        }
        if (value == 12)
        {
            inventary.CreateItem("Item6", 1, false);
        }
        if (value == 13)
        {
            inventary.CreateItem("Item7", 1, false);
        }
        if (value == 14)
        {
            inventary.CreateItem("Item9", 1, false);
        }
        if (value == 15)
        {
            inventary.CreateItem("Item8", 1, false);
        }
        if (value == 16)
        {
            inventary.CreateItem("Item15", 1, false);
        }
        if (value == 17)
        {
            inventary.CreateItem("Item17", 1, false);
        }
        if (value == 18)
        {
            inventary.CreateItem("Item16", 1, false);
        }
        if (value == 19)
        {
            inventary.CreateItem("Item18", 1, false);
        }
        if (value == 20)
        {
            inventary.CreateItem("Item20", 8, true);
        }
        if (value == 21)
        {
            inventary.CreateItem("Item20", 16, true);
        }
        if (value == 22)
        {
            inventary.CreateItem("Item20", 32, true);
        }
        if (value == 23)
        {
            inventary.CreateItem("Item20", 64, true);
        }
        if (value == 24)
        {
            inventary.CreateItem("Item20", 128, true);
        }
        if (value == 25)
        {
            PlayerSave.SetInt("ChipSlot", PlayerSave.GetInt("ChipSlot", false) + 1, false);
            UpdateChip();
        }
        PlayerSave.Save();
    }

    void DestroyArray()
    {
        for(int i = 0; i < symbols.Count; i ++)
        {
            Destroy(symbols[i]);
        }
        symbols.Clear();
    }

    /// <summary>
    /// Shows or hides the still picture of each reel that stands in place of the scrolling strip.
    /// </summary>
    void StartEffect(bool value)
    {
        for (int i = 0; i < moveEffect.Length; i++)
        {
            effects[i].startImg.SetActive(value);
        }
    }

    /// <summary>
    /// Starts or stops every reel at once; the spin sound starts only when turning them on.
    /// </summary>
    void SetMoveEffect(bool value)
    {
        for (int i = 0; i < moveEffect.Length; i++)
        {
            moveEffect[i] = value;
            effects[i].parent.gameObject.SetActive(value);
        }
        if (value)
        {
            effectSpin.Play();
        }
    }

    /// <summary>
    /// Stops or starts a single reel; reaching index 2, the third reel, also stops the spin sound,
    /// so the sound runs until the last reel lands.
    /// </summary>
    void SetMoveEffect(bool value,int _num)
    {
        moveEffect[_num] = value;
        effects[_num].parent.gameObject.SetActive(value);
        if(_num >= 2)
        {
            effectSpin.Stop();
        }
    }

    /// <summary>
    /// Win odds in percent are chance / (attempts - current) * 10. With chance 5 and attempts 10,
    /// the first spin wins 5/10*10 = 5 percent, the second 5/9*10 ≈ 5.6 percent, and the tenth
    /// 5/1*10 = 50 percent. A win resets current to 0.
    /// </summary>
    bool Rand()
    {
        float curr = (chance / (attempts - current)) * 10f;
        float currInverse = 100f - curr;

        current++;
        // Index 1 of the weights {100 - curr, curr} means a win.
        int result = (int)Choose(new float[] { currInverse, curr });
        if(result == 1)
        {
            current = 0;
        }

        return result == 1;
    }

    /// <summary>
    /// Weighted random pick that returns the index as a float. For {2, 3, 5} the total is 10; a
    /// random point of 4.5 is not below 2, becomes 2.5, is below 3, and returns index 1.
    /// </summary>
    float Choose(float[] probs)
    {

        float total = 0;

        foreach (float elem in probs)
        {
            total += elem;
        }

        float randomPoint = Random.value * total;

        for (int i = 0; i < probs.Length; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        // Reached when the random point equals the total, since Random.value can return exactly 1;
        // the last index is returned then.
        return probs.Length - 1;
    }

    /// <summary>
    /// One reel: the picture shown while it is still, the RectTransform that Update scrolls, and
    /// the panels that wrap around inside it.
    /// </summary>
    [System.Serializable]
    public class MoveObject
    {
        public GameObject startImg;
        public RectTransform parent;
        public RectTransform[] panels;
    }

    public void BuyChip()
    {
        // Five chips cost five gold; with too little gold, the gold shop opens and nothing is
        // charged.
        if (EncriptValue.GetInt("Gold") < 5)
        {
            Shop.OpenShop(Shop.ShopPanel.Gold);
            return;
        }

        PlayerSave.SetInt("ChipSlot", PlayerSave.GetInt("ChipSlot", false) + 5, false);
        UpdateChip();
        EncriptValue.MinusInt("Gold", 5);
        Shop.GetGold();
        UIMenu.instance.SetGold();
        PlayerSave.Save();
        Analytics.CustomEvent("Gatcha: buy gold", new Dictionary<string, object>
            {
            });
    }

    public void WacthVideo()
    {
        Analytics.CustomEvent("Gatcha: Watch video", new Dictionary<string, object>
            {
            });
        // Registers this object for the ad callbacks right before showing, so that
        // onRewardedVideoClosed reaches this instance.
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    void FinishVideo()
    {
        // Starts the server-side wait before the next video can be watched, using the TimeWaitAds
        // value, and shows the countdown text.
        ServerTimer.Set(PlayerSave.GetString("PlayerID", false), ImprovementPlayer.dataFeatures["TimeWaitAds"].ToString(), ServerTimer.Type.SlotAds, 0, true);
        timerAds.enabled = true;
        buttonVideo.SetActive(false);
        PlayerSave.SetInt("ChipSlot", PlayerSave.GetInt("ChipSlot", false) + 2, false);
        UpdateChip();
        PlayerSave.Save();
        // Cleared last so Start does not grant the two chips a second time.
        videoFinish = false;
    }

    public void SetTimer(string _text, bool value)
    {
        timerAds.text = _text;
        timerAds.enabled = value;
    }

    public void FinishTimer()
    {
        // The button appears only if an ad is already loaded; otherwise video stays true, and
        // onRewardedVideoLoaded shows the button later.
        buttonVideo.SetActive(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO));
        timerAds.enabled = false;
        video = true;
    }

    void UpdateChip()
    {
        yourChip.text = PlayerSave.GetInt("ChipSlot", false).ToString();
        // Keeps the spin button in step with the chip count each time the label is refreshed.
        buttonSpin.interactable = PlayerSave.GetInt("ChipSlot", false) > 0;
    }

    IEnumerator _Finish()
    {
        // Runs FinishVideo a short 0.3 seconds after the ad closes instead of inside the callback.
        yield return new WaitForSeconds(0.3f);
        FinishVideo();
    }

    public void onRewardedVideoLoaded()
    {
        print("appodeal callback Video loaded free coins " );   
        if (video)
        {
            buttonVideo.SetActive(true);
        }
    }

    public void onRewardedVideoFailedToLoad()
    {
        print(" appodeal callback Video failed free coins");
        isInitialize = true;
    }

    public void onRewardedVideoShown()
    {
        print("appodeal callback Video shown free coins");
    }

    public void onRewardedVideoClosed(bool finish)
    {
        print("appodeal callback Video closed free: " + finish);
        // The reward is granted only when the close reports that the video was watched to the end.
        if (finish)
        {
            videoFinish = true;
            StartCoroutine(_Finish());
        }
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        print("Reward: " + amount + " " + name);
    }
}
