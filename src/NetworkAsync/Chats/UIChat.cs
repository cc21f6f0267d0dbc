/*
 * Owns the chat screen's widgets and the list of message rows spawned from prefabs.
 * ListenerUpdateChat takes a page of records and builds one row per record, placing an admin
 * warning first when one is given. RemovePanels destroys all rows so callers can rebuild a page.
 * ControlButoon sets the paging buttons from ChatControl's max, and the admin panel sends and
 * removes alliance notices through Chat.SetMessage under fixed ids.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace NetworkAsync.Chats {
public class UIChat : MonoBehaviour {

    #region Variable
    public static UIChat instance;
    public GameObject prefabMessage, prefabMesBattle, prefabMesWarning,panelChat,imgUpdate, imgLoad, chatPanel,buttonAdmin;
    public RectTransform parentPanel;

    [SerializeField]
    private GameObject butNext, butBack, butBegin;

    public TMP_InputField _input,inputAdmin;
    public TextMeshProUGUI labelChat;

    //Complaint
    public GameObject panelComplaint, panelForm, buttonChat;
    public GameObject panelOk, imgComplaintLoad;
    public Dropdown _dropdown;

    public TextMeshProUGUI lenghtMessage;
    #endregion
    #region Private Variable

    [SerializeField] private TextMeshProUGUI[] _lang;

    /// <summary>
    /// Every spawned row, including hidden ones and the admin warning, so that RemovePanels can
    /// destroy them all.
    /// </summary>
    private List<GameObject> panelMessage = new List<GameObject>();

    private string nameLang = "Chat_";
    #endregion
    #region Public Method
    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Reads UIMenu.instance, so that object must have run Awake first. Labels use the key nameLang
    /// plus the index, for example Chat_0, and null slots are skipped. Dropdown options use
    /// Chat_dd_0 and up.
    /// </summary>
    void Start() {
        buttonChat = UIMenu.instance.buttonChat;
        imgUpdate = buttonChat.transform.Find("ImageUpdate").gameObject;
        imgUpdate.SetActive(false);
        for (int a = 0; a < _lang.Length; a++) {
            if (_lang[a] != null)
                _lang[a].text = LocalizationManager.GetWord(nameLang + a);
        }

        for (int i = 0; i < _dropdown.options.Count; i++)
            _dropdown.options[i].text = LocalizationManager.GetWord(nameLang + "dd_" + i);
    }

    /// <summary>
    /// Rows are built only while panelChat is active; otherwise the data is dropped. _date is
    /// indexed in step with data, so it needs at least data.Count entries.
    /// </summary>
    public void ListenerUpdateChat(JsonData data, List<string> _date, JsonData admin) {
        if (panelChat.activeSelf) {
            if (admin != null) {
                GameObject _mes = Instantiate(prefabMesWarning, parentPanel);
                _mes.GetComponent<PanelMessage>().Set(admin["message"].ToString());
                panelMessage.Add(_mes);
            }
            instance.imgLoad.SetActive(false);
            for (int i = 0; i < data.Count; i++) {
                Mes(data, _date, i, true);
            }
        } 
    }

    private void Mes(JsonData data, List<string> _date,int i,bool active) {
        GameObject _prefab = prefabMessage;
        // Records whose id_player is "12" use the battle prefab and SetBattle. All others go
        // through the plain Set with an empty alliance name.
        if (data[i]["id_player"].ToString() == "12") _prefab = prefabMesBattle;


        GameObject _message = Instantiate(_prefab, parentPanel);
        if (data[i]["id_player"].ToString() =="12") {
            _message.GetComponent<PanelMessage>().SetBattle(data[i], _date[i]);
        } else {
            _message.GetComponent<PanelMessage>().Set(data[i]["name"].ToString(), string.Empty, data[i]["message"].ToString(), _date[i], data[i]["id_player"].ToString());
        }
       
        panelMessage.Add(_message);
        _message.SetActive(active);
    }
 
    public void ControlButoon(int _count,int lenght) {
        // With max 20, a count of 20 or less hides all paging controls. A count of 55 with lenght
        // 40 shows Next, Back and Begin.
        if (_count <= ChatControl.instance.max) {
            butBack.SetActive(false);
            butNext.SetActive(false);
            butBegin.SetActive(false);
            lenghtMessage.enabled = false;
        } else {
           
            butNext.SetActive(lenght < _count);

            lenghtMessage.enabled = true;
            butBack.SetActive(lenght > ChatControl.instance.max);
            butBegin.SetActive(lenght > ChatControl.instance.max);

        }


    }
    #endregion

    #region Addministration panel

    public void OpenAdminMessage() {
        inputAdmin.text = string.Empty;
        inputAdmin.transform.parent.parent.gameObject.SetActive(true);
    }

 
    public void SendAdminMessage() {
        if (inputAdmin.text == string.Empty) return;
        // Sends the text under the fixed id "11" instead of the player's id, and saves it as
        // LastMessage.
        Chat.SetMessage("11", Alliance.Alliance.AllianceName, inputAdmin.text);
        PlayerSave.SetString("LastMessage", inputAdmin.text);
        inputAdmin.text = string.Empty;
        ChatControl.instance.chagedChat = false;
        // Closes the same grandparent panel that OpenAdminMessage activates.
        inputAdmin.transform.parent.parent.gameObject.GetComponent<AnimationMenu>().Close();
    }

    public void RemoveAdminMessage() {
        Chat.SetMessage("10", Alliance.Alliance.AllianceName, "null");
        inputAdmin.transform.parent.parent.gameObject.GetComponent<AnimationMenu>().Close();

    }

    #endregion

    #region Private Method

    public void RemovePanels() {
        for (int i = 0; i < panelMessage.Count; i++) Destroy(panelMessage[i]);

        panelMessage.Clear();
    }

    void OnEnable() {
        _input.onValidateInput = ValidateInput;

        inputAdmin.onValidateInput = ValidateInput;
    }

    /// <summary>
    /// Turns '*', '^', ';', '"' and ':' into '\0' and passes every other character through
    /// unchanged.
    /// </summary>
    public char ValidateInput(string text, int charIndex, char addedChar) {
        if (addedChar == '*' ||
            addedChar == '^' ||
            addedChar == ';' ||
            addedChar == '\"' ||
            addedChar == ':')
            addedChar = '\0';

        return addedChar;
    }


    #endregion
}
}
