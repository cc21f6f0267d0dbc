/*
 * Handles first-time registration. CreatePlayer shows the load panel and, when no player id is
 * saved, fetches a country code and then an id from the server before opening the name panel.
 * OkData posts the name, the age and some starting values. On success it marks registration done
 * in PlayerSave and loads the "load" scene with one of four game scenes picked at random.
 * ValidateInput, installed in OnEnable, filters what can be typed as a name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using LitJson;

public class EnterName : MonoBehaviour
{
    public static EnterName instance = null;
    [SerializeField]
    private Text[] lang;
    [SerializeField]
    private InputField inputName;
    [SerializeField]
    private Dropdown age;
    [SerializeField]
    private Button buttonOk;
    [SerializeField]
    private GameObject panelName;
    [SerializeField]
    private GameObject panelLoad;

    public static bool tutorial = false;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StatusPlayer[] _statusP = FindObjectsOfType<StatusPlayer>();

        for (int _i = 0; _i < _statusP.Length; _i++)
        {
            Destroy(_statusP[_i].gameObject);
        }

        for (int i = 0; i < lang.Length; i++)
        {
            // Label i gets the word keyed "Tutorial_" plus its index, so lang[0] reads
            // "Tutorial_0" and the inspector order decides each label's text.
            lang[i].text = LocalizationManager.GetWord("Tutorial_" + i);
        }

        tutorial = true;
    }

    public void CreatePlayer()
    {
        panelLoad.SetActive(true);

        StartCoroutine(_SendDataFirst());
    }

    IEnumerator _SendDataFirst()
    {
        // An empty saved PlayerID means this device has no id yet, so both server requests run;
        // otherwise only the unfinished-registration check applies.
        if (PlayerSave.GetString("PlayerID") == string.Empty)
        {
            WWW getCountry = new WWW(ServerData.typeHost + ServerData.hosts[ServerData.valueHost] + "/Server/geoip/index.php?");

            yield return getCountry;

            bool _endLocation = getCountry.error == null;

            Debug.Log(_endLocation ? "Done!" : "error get location: " + getCountry.error);

            // The country code is stored only when the request succeeded and none was saved
            // before, so a rerun never overwrites an earlier code.
            if (_endLocation && PlayerSave.GetString("CountryCode") == string.Empty)
            {
                PlayerSave.SetString("CountryCode", getCountry.text);
            }

            MyDebug.Log("Get location at world code country: " + getCountry.text);

            string URL = "/Server/ProfilePlayer/Registration/getId.php?";

            WWW hs_post = new WWW(ServerData.typeHost + ServerData.hosts[ServerData.valueHost] + URL);
            yield return hs_post;

            bool _end = hs_post.error == null;

            MyDebug.Log(_end ? "Done!" : "error set id and location: " + hs_post.error);

            if (_end)
            {
                // "check" holds either the literal "false" or the new id; on "false" the whole
                // coroutine starts again, country request included, until an id comes back.
                if (JsonMapper.ToObject(hs_post.text)["check"].ToString() != "false")
                {
                    PlayerSave.SetString("PlayerID", JsonMapper.ToObject(hs_post.text)["check"].ToString());

                    PanelOpen();
                }
                else
                {
                    StartCoroutine(_SendDataFirst());
                }
            }
        }
        else
        {
            // An id exists but EndReg is still 0, so DataSend never finished and the name panel
            // opens again; with EndReg 1 nothing happens.
            if (PlayerSave.GetInt("EndReg") == 0)
            {
                PanelOpen();
            }
        }
    }

    public void PanelOpen()
    {
        panelLoad.GetComponent<AnimationMenu>().Close();
        panelName.SetActive(true);
    }

    public void WriteName()
    {
        // OK stays off for "Al" and turns on for "Ali".
        buttonOk.interactable = inputName.text.Length >= 3;

        ChangedName();
    }

    public void OkData()
    {
        print("Name: " + inputName.text + " Age: " + age.captionText.text);

        // The caption must parse as an integer or int.Parse throws before anything is sent; a
        // caption of 25 gives the current year minus 25.
        Analytics.SetUserBirthYear(System.DateTime.Now.Year - int.Parse(age.captionText.text));

        panelLoad.SetActive(true);

        StartCoroutine(DataSend());
    }

    IEnumerator DataSend()
    {
        string device = "Android";

        // The int overload of Random.Range excludes the max, so scene is 0 to 3 and the load later
        // targets Scene_0 through Scene_3.
        int scene = Random.Range(0, 4);

        string getNameURL = "/Server/ProfilePlayer/Registration/setCreatePlayer.php?";

        WWWForm form1 = new WWWForm();
        form1.AddField("idPlayer", PlayerSave.GetString("PlayerID"));
        form1.AddField("CountryCode", PlayerSave.GetString("CountryCode"));
        form1.AddField("Device", device);
        form1.AddField("LangDevice", Application.systemLanguage.ToString());
        form1.AddField("Name", inputName.text);
        form1.AddField("Age", age.captionText.text);
        form1.AddField("Crypto", GameControllInLevel.instance.CryptoLevel + EncriptValue.GetInt("CryptoLevelPC"));
        form1.AddField("Gold", 100);
        form1.AddField("Energy", 3);
        form1.AddField("InfoEncript", (GameControllInLevel.instance.InfoEncripted + EncriptValue.GetInt("InfoEncriptPC")).ToString());
        form1.AddField("Scene", scene);

        WWW get_name = new WWW(ServerData.typeHost + ServerData.hosts[ServerData.valueHost] + getNameURL, form1);

        yield return get_name;

        if (get_name.error != null)
        {
            MyDebug.LogError("There was an error set data after tutorial for REGISTRATION: " + get_name.error);

            // A failed post starts DataSend anew, which draws a fresh random scene, and this run
            // ends; this repeats until a post succeeds.
            StartCoroutine(DataSend());

            yield break;
        }

        print("Registration");

        // These saves happen only after the server accepted the form; EndReg 1 stops
        // _SendDataFirst from reopening the name panel.
        PlayerSave.SetInt("EnergyGuard", 3);

        PlayerSave.SetInt("Tutorial", 1);

        PlayerSave.SetInt("EndReg", 1);
        PlayerSave.SetInt("SceneGamePlayer", scene);

        yield return new WaitForSeconds(1f);

        ControlGame._typeGame = ControlGame.TypeGame.Menu;
        LoadScene.nameLoad = "Scene_" + PlayerSave.GetInt("SceneGamePlayer");

        SceneManager.LoadSceneAsync("load");
    }

    public void ChangedName()
    {
    }

    bool CheckChar(string _text, char _char)
    {
        int _count = 0;

        for (int i = 0; i < _text.Length; i++)
        {
            if (_text[i] == _char)
                _count++;
        }

        return _count > 0;
    }

    void OnEnable()
    {
        inputName.onValidateInput = delegate (string text, int charIndex, char addedChar) { return ValidateInput(text, charIndex, addedChar); };
    }

    public void OpoenURL(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Returning '\0' makes InputField drop the character. Space, hyphen and underscore match
    /// themselves only when inputName.text already holds one, else they are compared with '+',
    /// which is blocked anyway; so each may appear once, e.g. "Ann Lee" is accepted but a second
    /// space is dropped.
    /// </summary>
    public char ValidateInput(string text, int charIndex, char addedChar)
    {
        var _char = addedChar;

        if (_char == '*' || _char == '!' || _char == '@' || _char == '#' ||
         _char == '$' || _char == ';' || _char == ':' || _char == '%' ||
         _char == '&' || _char == '^' || _char == '?' || _char == ',' ||
         _char == '{' || _char == '=' || _char == '+' || _char == '(' ||
         _char == ')' || _char == '}' || _char == '[' || _char == ']' ||
         _char == '|' || _char == '/' || _char == '.' || _char == '"' ||
         _char == '№' || _char == '<' || _char == '>' || _char == (CheckChar(inputName.text, ' ') ? ' ' : '+') ||
            _char == (CheckChar(inputName.text, '-') ? '-' : '+') || _char == (CheckChar(inputName.text, '_') ? '_' : '+'))
        { _char = '\0'; }
        return _char;
    }
}
