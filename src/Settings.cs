/*
 * Drives the settings screen. Start writes the slider defaults on first run, then pushes the saved
 * sound, music and effect volumes into the mixers and sliders. The Volume methods later store each
 * slider change and write the save file. Open refreshes the id and version labels and sets the
 * toggles from PlayerSave. Name, fps and notification changes are saved locally, and name and
 * notification changes are also sent to the player profile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Settings : MonoBehaviour
{
    public static Settings instance;

    [SerializeField]
    private Text textId;
    [SerializeField]
    private Text textVersion;
    [SerializeField]
    private InputField inputName;

    [SerializeField]
    private AudioMixerGroup soundGroup;
    [SerializeField]
    public AudioMixerGroup effectGroup;
    [SerializeField]
    private AudioMixerGroup musicGroup;
    [SerializeField]
    private Slider soundSlider;
    [SerializeField]
    private Slider effectSlider;
    [SerializeField]
    private Slider musicSlider;

    [SerializeField]
    private Toggle _fps;
    [SerializeField]
    private Toggle notification;
    [SerializeField]
    private Toggle notInfo;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // A music volume never saved reads as empty, so the slider defaults are stored.
        if (PlayerSave.GetString("VolumeMusic") == string.Empty)
        {
            PlayerSave.SetFloat("VolumeMusic", musicSlider.value, false);
            PlayerSave.SetFloat("VolumeSound", soundSlider.value, false);
            PlayerSave.SetFloat("VolumeEffect", effectSlider.value, false);
        }

        // The saved value goes to the mixer before the slider shows it, so each slider and its
        // mixer parameter start from the same number.
        soundGroup.audioMixer.SetFloat("setVolume", PlayerSave.GetFloat("VolumeSound"));
        soundSlider.value = PlayerSave.GetFloat("VolumeSound");

        musicGroup.audioMixer.SetFloat("setMusic", PlayerSave.GetFloat("VolumeMusic"));
        musicSlider.value = PlayerSave.GetFloat("VolumeMusic");

        effectGroup.audioMixer.SetFloat("setEffect", PlayerSave.GetFloat("VolumeEffect"));
        effectSlider.value = PlayerSave.GetFloat("VolumeEffect");
    }

    public void Open()
    {
        LangFile();

        _fps.isOn = PlayerSave.GetInt("30FPS") == 1;
        // Notification flags are stored inverted: a saved 0 means enabled and turns the toggle on,
        // while 1 turns it off.
        notification.isOn = PlayerSave.GetInt("ResolutionPush") == 0;
        notInfo.isOn = PlayerSave.GetInt("ResolutionPushInfo") == 0;
    }

    void LangFile()
    {
        textId.text = LocalizationManager.GetWord("YourId") + " " + PlayerSave.GetString("PlayerID");

        textVersion.text = LocalizationManager.GetWord("Beta") + " " + LocalizationManager.GetWord("version") + " " + Application.version;
    }

    public void WriteToUs()
    {
        var subject = Application.productName;
        // Device model, name, type, memory, OS and processor count go into one body string;
        // subject and body are URL-escaped before entering the mailto link.
        var sbedy = "Devices_info__devicesModel_" + SystemInfo.deviceModel + "__devicesName_" + SystemInfo.deviceName + "__devicesType_" + SystemInfo.deviceType + "__memorySize_" + SystemInfo.systemMemorySize + "__devicesSystem_" + SystemInfo.operatingSystem + "__processorCount_" + SystemInfo.processorCount;

        string uri = string.Format("mailto:{0}?subject={1}&body={2}", "support@studio.example",
                                                                 WWW.EscapeURL(subject),
                                                                 WWW.EscapeURL(sbedy));
        Application.OpenURL(uri);
    }

    public void SetLang(string key)
    {
        LocalizationManager.SetLangKey(key);
        LangFile();
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public void VolumeMusic()
    {
        // Each volume method applies its slider to the mixer, stores it and writes the save file
        // at once, so every slider move is saved.
        musicGroup.audioMixer.SetFloat("setMusic", musicSlider.value);
        PlayerSave.SetFloat("VolumeMusic", musicSlider.value, false);
        PlayerSaveFile.SaveFile();
    }

    public void VolumeSound()
    {
        soundGroup.audioMixer.SetFloat("setVolume", soundSlider.value);
        PlayerSave.SetFloat("VolumeSound", soundSlider.value, false);
        PlayerSaveFile.SaveFile();
    }

    public void VolumeEffect()
    {
        effectGroup.audioMixer.SetFloat("setEffect", effectSlider.value);
        PlayerSave.SetFloat("VolumeEffect", effectSlider.value, false);
        PlayerSaveFile.SaveFile();
    }

    public void SetNameInput()
    {
        // Names shorter than three characters are not sent; the text turns red for two seconds
        // instead.
        if (inputName.text.Length >= 3)
            NetworkAsync.Profile.ProfilePlayer.Set("Name", inputName.text);
        else
            StartCoroutine(RedName());
    }

    public void ChangedName()
	{
    }

    IEnumerator RedName()
    {
        inputName.textComponent.color = Color.red;
        yield return new WaitForSeconds(2f);
        // The colour returns to white, not to whatever it was before.
        inputName.textComponent.color = Color.white;
    }

    public void SetName(string _name)
    {
        inputName.text = _name;
        // Keeps the settings field and the menu's player name label in step.
        UIMenu.instance.namePlayer.text = _name;
    }

    public void SetFps()
    {
        // Saved as 1 when the 30 fps toggle is on, 0 when off.
        PlayerSave.SetInt("30FPS", _fps.isOn ? 1 : 0, true);
    }

    public void SetNotification()
    {
        // An on toggle stores 0 and sends "0", matching the inverted rule Open reads back.
        PlayerSave.SetInt("ResolutionPush", notification.isOn ? 0 : 1, true);

        NetworkAsync.Profile.ProfilePlayer.Set("push_resolution", notification.isOn ? "0" : "1");
    }

    public void SetNotificationInfo()
    {
        PlayerSave.SetInt("ResolutionPushInfo", notInfo.isOn ? 0 : 1, true);

        NetworkAsync.Profile.ProfilePlayer.Set("push_resolution_info", notInfo.isOn ? "0" : "1");
    }

    /// <summary>
    /// True when the character occurs at least once in the text.
    /// </summary>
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
        // Each enable sets the handler again, replacing the one set before.
        inputName.onValidateInput = delegate (string text, int charIndex, char addedChar) { return ValidateInput(text, charIndex, addedChar); };
    }

    /// <summary>
    /// Same filter as name entry at registration: listed punctuation returns '\0', which drops the
    /// key. Space, hyphen and underscore are blocked only once inputName.text already contains one,
    /// since otherwise they are compared with '+'; with "Ann Lee" typed, another space is rejected.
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
