/*
 * Shows tutorial tips. Static Tutorial.Open overloads instantiate the CanvasTutorial prefab from
 * Resources, hand the text and position to its TutObj and play the open sound. Some variants delay
 * the tip, close it after a time or add an arrow. Close destroys the current panel and arrow, and
 * Close(name) also marks that tip as seen. TriggerTutorial opens tips when an object tagged
 * PlayerEvent enters a trigger, guarded by FirstTutorial flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TriggerTutorial : MonoBehaviour
{
    [SerializeField]
    TriggerTutorial.Type _type;

    void OnTriggerEnter(Collider other)
    {
        // Fires only while both FirstTutorial flags are set; clearing firstViewCamera afterwards
        // makes this tip show once.
        if (_type == Type.Camera && other.gameObject.CompareTag("PlayerEvent") && FirstTutorial.instance.firstViewCamera && FirstTutorial.instance.closeInvisibleItem)
        {
            print("Invisble view");
            Tutorial.Open(LocalizationManager.GetWord("Tutorial_text_6"), FirstTutorial.instance.butInvisible.localPosition);
            FirstTutorial.instance.firstViewCamera = false;
            FirstTutorial.instance.invisible = true;
        }

        if(_type == Type.PosThrowGrenade && other.gameObject.CompareTag("PlayerEvent") && FirstTutorial.instance.posThrowGreande)
        {
            // The current tip is destroyed first so the grenade tip replaces it, and clearing
            // posThrowGreande stops it repeating.
            Tutorial.Close();
            Tutorial.Open(LocalizationManager.GetWord("Tutorial_text_11"), FirstTutorial.instance.positionGrenade, -175);
            FirstTutorial.instance.posThrowGreande = false;
        }
    }

    enum Type
    {
        Camera,
        PosThrowGrenade
    }
}

public class TutObj : MonoBehaviour
{
    [SerializeField]
    private RectTransform _rect;

    [SerializeField]
    Text text;
    [SerializeField]
    Transform arrowUI;

    public void Set(string _text, float posY)
    {
        text.text = _text;

        // This overload hides the arrow when one is assigned, so the text-only tip shows none.
        if (arrowUI != null)
            arrowUI.gameObject.SetActive(false);

        SetPos(posY);
    }

    public void Set(string _text, float time, float posY)
    {
        text.text = _text;

        StartCoroutine(CloseTime(time));

        SetPos(posY);
    }

    /// <summary>
    /// After the delay the panel plays its close animation and FirstTutorial.StartPoint is called.
    /// </summary>
    IEnumerator CloseTime(float _t)
    {
        yield return new WaitForSeconds(_t);

        GetComponent<AnimationMenu>().Close();

        FirstTutorial.instance.StartPoint();
    }

    public void Set(string _text, Vector3 posArrow, float posY)
    {
        text.text = _text;

        arrowUI.gameObject.SetActive(true);
        arrowUI.localPosition = posArrow;

        SetPos(posY);
    }

    public void Set(string _text, Transform _parent, float posY)
    {
        text.text = _text;

        // Re-parenting and zeroing the local position puts the arrow on the parent's pivot, so it
        // moves with that transform.
        arrowUI.parent = _parent;

        arrowUI.gameObject.SetActive(true);
        arrowUI.localPosition = Vector2.zero;

        SetPos(posY);
    }

    void SetPos(float y)
    {
        // Only the anchored y changes.
        if(_rect != null)
        _rect.anchoredPosition = new Vector2(_rect.anchoredPosition.x, y);
    }

    public void CloseArrow()
    {
        arrowUI.gameObject.SetActive(false);
    }
}

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; every static method goes through it and starts its coroutines on it, so a
    /// Tutorial must be awake in the scene.
    /// </summary>
    public static Tutorial instance;
    [HideInInspector]
    public GameObject panel;

    [HideInInspector]
    public GameObject arrow;

    private void Awake()
    {
        instance = this;
    }

    public static void Open(string _text, float posY = -175)
    {
        // panel always holds the most recently opened tip, which is what Close destroys.
        instance.panel = Instantiate(Resources.Load("Tutorial/CanvasTutorial")) as GameObject;

        instance.panel.GetComponent<TutObj>().Set(_text, posY);

        AudioManager.Play("TutorialOpen");
    }

    public static void Open(string _text, float timeOpen, float posY = -175)
    {
        instance.Create(_text, timeOpen, posY);
    }

    public void Create(string _text, float _time, float posY)
    {
        StartCoroutine(CreateTime(_text, _time, posY));
    }

    /// <summary>
    /// Waits first, so with timeOpen 1.5 the tip appears 1.5 seconds after the call.
    /// </summary>
    IEnumerator CreateTime(string _text, float _t, float posY)
    {
        yield return new WaitForSeconds(_t);

        instance.panel = Instantiate(Resources.Load("Tutorial/CanvasTutorial")) as GameObject;

        instance.panel.GetComponent<TutObj>().Set(_text, posY);

        AudioManager.Play("TutorialOpen");
    }

    /// <summary>
    /// With _open false the tip shows now and is destroyed timeClose seconds later. With _open
    /// true, CreateTime waits timeClose and calls back here with false, so for 2 the tip appears at
    /// 2 seconds and is gone at 4.
    /// </summary>
    public static void Open(string _text, float timeClose, bool _open, float posY = -175)
    {
        if (!_open)
        {
            instance.panel = Instantiate(Resources.Load("Tutorial/CanvasTutorial")) as GameObject;

            instance.panel.GetComponent<TutObj>().Set(_text, posY);

            Destroy(instance.panel, timeClose);

            AudioManager.Play("TutorialOpen");
        }
        else
            instance.Create(_text, timeClose, false, posY);
    }

    public void Create(string _text, float _time, bool _open, float posY)
    {
        StartCoroutine(CreateTime(_text, _time, _open, posY));
    }

    IEnumerator CreateTime(string _text, float _t, bool _open, float posY)
    {
        yield return new WaitForSeconds(_t);

        Open(_text, _t, _open, posY);
    }

    public static void Open(string _text, float timeClose, string nameClose, float posY = -175)
    {
        instance.panel = Instantiate(Resources.Load("Tutorial/CanvasTutorial")) as GameObject;

        instance.panel.GetComponent<TutObj>().Set(_text, posY);

        // The seen flag is saved only when CloseTimer closes the tip by name after timeClose.
        instance.StartCoroutine(instance.CloseTimer(nameClose, timeClose));

        AudioManager.Play("TutorialOpen");
    }

    public IEnumerator CloseTimer(string _name, float _t)
    {
        yield return new WaitForSeconds(_t);
        Close(_name);
    }

    public static void Open(string _text, Vector3 posArrow, float posY = -175)
    {
        instance.panel = Instantiate(Resources.Load("Tutorial/CanvasTutorial")) as GameObject;

        instance.panel.GetComponent<TutObj>().Set(_text, posArrow, posY);

        AudioManager.Play("TutorialOpen");
    }

    public static void Open(string _text, Transform _parent)
    {
        instance.panel = Instantiate(Resources.Load("Tutorial/CanvasTutorial")) as GameObject;

        instance.panel.GetComponent<TutObj>().Set(_text, _parent, -175);

        AudioManager.Play("TutorialOpen");
    }

    public static void Open(string _text, Vector3 posArrow, float timeOpen, float posY = -175)
    {
        instance.Create(_text, posArrow, timeOpen, posY);
    }

    public void Create(string _text, Vector3 _pos, float _time, float posY)
    {
        StartCoroutine(CreateTime(_text, _pos, _time, posY));
    }

    IEnumerator CreateTime(string _text, Vector3 _pos, float _t, float posY)
    {
        yield return new WaitForSeconds(_t);

        Open(_text, _pos, posY);
    }

    public static void Open(string _text, Transform posArrow, float posY)
    {
        instance.panel = Instantiate(Resources.Load("Tutorial/CanvasTutorial")) as GameObject;

        instance.panel.GetComponent<TutObj>().Set(_text, posY);

        // The arrow is created in the world at the target's position without a parent, so it stays
        // put if the target moves.
        instance.arrow = Instantiate(Resources.Load("Tutorial/Arrow"), posArrow.position, Quaternion.identity) as GameObject;

        AudioManager.Play("TutorialOpen");
    }

    public static void OpenArrow(Transform posArrow)
    {
        instance.arrow = Instantiate(Resources.Load("Tutorial/Arrow"), posArrow.position, Quaternion.identity) as GameObject;

        AudioManager.Play("TutorialOpen");
    }

    public static void Close()
    {
        if (instance.panel != null)
            Destroy(instance.panel);

        if (instance.arrow != null)
            Destroy(instance.arrow);
    }

    public static void Close(string _name)
    {
        if (instance.panel != null)
            Destroy(instance.panel);

        if (instance.arrow != null)
            Destroy(instance.arrow);

        SetSave(_name);
    }

    /// <summary>
    /// Hides only the arrow inside the panel; a world arrow from OpenArrow stays.
    /// </summary>
    public static void CloseArrow()
    {
        if (instance.panel != null)
            instance.panel.GetComponent<TutObj>().CloseArrow();
    }

    public static void SetSave(string _name)
    {
        // A tip counts as seen once its name is saved as 1.
        PlayerSave.SetInt(_name, 1, false);
    }

    public static bool GetSave(string _name)
    {
        // True means not yet seen: the flag is still 0, as before Close(name) has run for it.
        return PlayerSave.GetInt(_name, false) == 0;
    }
}
