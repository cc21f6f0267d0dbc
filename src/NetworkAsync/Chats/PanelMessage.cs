/*
 * Fills one chat message row. Set writes a normal or admin message, SetBattle fills a
 * battle-result row, and the buttons open the sender's profile or start a complaint using the
 * stored sender id. Set must run before ProfilePlayer or ComplaintPlayer, since both read id.
 */
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NetworkAsync.Chats {
public class PanelMessage : MonoBehaviour {

    public TextMeshProUGUI namePlayer, nameAliance, message, date;
    private string id;

    [SerializeField]
    private Color systemMessgaeColor;

    [Space(20)]
    [Header("Battle alliance")]
    [SerializeField]
    private Image imgScore;
    [SerializeField]
    private TextMeshProUGUI nameLeft,nameRight;

    #region Public Method
    public void Set(string _namePlayer, string _nameAliance, string _message, string _date, string _id) {
        namePlayer.text = _namePlayer;
        nameAliance.text = _nameAliance;
        message.text = Important(_message);
        date.text = _date;
        id = _id;
    }

    public void ProfilePlayer() {
        AudioManager.Play("Button");
  
        Profile.ProfilePlayerUI.instance.OpenProfilePlayer(id);
    }

    public void ProfileAliance() {
        Debug.Log("Aliance");
    }

    public void ComplaintPlayer() {
        AudioManager.Play("Button");
        ChatControl.instance.idChatPlayer = id;
        ChatControl.instance.OpenComplaint(true);
    }
    #endregion

    #region Private Method
    /// <summary>
    /// Removes every '*' and tints the message with systemMessgaeColor if any was found. The a--
    /// keeps the index on the character that shifted into place, so "**hi" becomes "hi".
    /// </summary>
    private string Important(string _text) {
        for (int a = 0; a < _text.Length; a++) {
            if (_text[a] == '*') {
                _text = _text.Remove(a--, 1);
                message.color = systemMessgaeColor;
            }
        }


        return _text;
    }



    public void SetBattle(JsonData _jd,string _date) {
        // The record's message field holds a nested JSON string with both names, both scores and a
        // win flag.
        JsonData jd = JsonMapper.ToObject(_jd["message"].ToString());
        nameLeft.text = jd["name_1"].ToString();
        nameRight.text = jd["name_2"].ToString();

        float _score1 = float.Parse(jd["score_1"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
        float _score2 = float.Parse(jd["score_2"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
        // The bar fill is the left side's share of the total: scores 30 and 10 give 0.75, and two
        // zeros give 0.5.
        imgScore.fillAmount = _score1 + _score2 > 0 ? _score1 / (_score1 + _score2) : 0.5f;

        message.text = LocalizationManager.GetWord(jd["win"].ToString() == "true" ? "WinBatlleAlliance" : "LoseBatlleAlliance");

        date.text = _date;
     
    }
    #endregion

    #region Addministration panel
    public void Set(string _message) {
        message.text = _message;
    }

    #endregion
}
}
