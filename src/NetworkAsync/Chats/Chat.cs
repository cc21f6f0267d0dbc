using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NetworkAsync.Alliance;

namespace NetworkAsync.Chats
{
    /// <summary>
    /// Singleton that posts and fetches team chat messages, drives the timed refresh while the
    /// panel is open, and shows the new-message marker while it is closed.
    /// </summary>
    public class Chat : MonoBehaviour
    {
        public static Chat instance;

        [SerializeField] private string id;
        public bool set;
        public bool system;
        [HideInInspector] public bool update;
        [SerializeField] float timeUpdate = 5;
        private List<string> message = new List<string>();
        public string currentTime = string.Empty;
        public enum FormatDate { None, Date, After };
        public FormatDate formatDate = FormatDate.After;

        private void Awake()
        {
            instance = this;
        }

        public void _Start()
        {
            // Chat is only offered to players in an alliance. Otherwise the button is hidden and
            // no fetch starts.
            if (Alliance.Alliance.AllianceName != string.Empty)
            {
                GetChat(Alliance.Alliance.AllianceName, ChatControl.instance.lenght);

                UIChat.instance.buttonChat.SetActive(true);
            }
            else
            {
                UIChat.instance.buttonChat.SetActive(false);
            }
        }

        public static void SetMessage(string uniqId, string tableName, string message, bool _system = false)
        {
            instance.StartCoroutine(instance._SetMessage(uniqId, tableName, message, _system));
        }
        private IEnumerator _SetMessage(string uniqId, string _tableName, string _message, bool _system)
        {
            WWWForm form = new WWWForm();
            form.AddField("idPlayer", uniqId);
            // A leading "*" flags a system message. LastMessage below is saved with it, as the
            // server keeps it.
            form.AddField("Message", (_system ? "*" : string.Empty) + _message);
            form.AddField("TableName", _tableName);

            WWW hs_post = new WWW(ServerData.hosts[ServerData.valueHost] + "/Replica/Chat/setMessage.php?", form);
            yield return hs_post;
            Debug.Log(hs_post.error != null ? "There was an error send message chat: " + hs_post.error : "Loaded! " + hs_post.text);
            // Saved whether or not the post succeeded. Get compares it with the newest fetched
            // message to decide on the marker.
            PlayerSave.SetString("LastMessage", (_system ? "*" : string.Empty) + _message);
        }

        private Coroutine getChat;
        public static void GetChat(string tableName, object lenght)
        {
            instance.getChat = instance.StartCoroutine(instance.Get(tableName, lenght));
        }
        private IEnumerator Get(string tableName, object lenght)
        {
            // Every fetch waits one second first, refreshes included, so with timeUpdate = 5 a
            // cycle takes about 6 seconds.
            yield return new WaitForSeconds(1);
            List<string> dateMess = new List<string>();
            WWWForm form = new WWWForm();

            form.AddField("TableName", tableName);
            form.AddField("Current", lenght.ToString());
            form.AddField("Max", ChatControl.instance.max.ToString());
            WWW get = new WWW(ServerData.hosts[ServerData.valueHost] + "/Replica/Chat/get.php?", form);
            yield return get;
            if (get.error != null)
            {
                Debug.Log("There was an error getting the chat:" + get.error);
            }
            else
            {
                JsonData obj = JsonMapper.ToObject(get.text);
                for (int x = 0; x < obj["data"].Count; x++)
                {
                    if (formatDate == FormatDate.After)
                    {
                        // Relative times use the server's "time" field as now, so the device clock
                        // does not affect them.
                        dateMess.Add(UtcToTime.TimeReverse(UtcToTime.Timestamp(Convert.ToDateTime(obj["data"][x]["time"].ToString())), UtcToTime.Timestamp(Convert.ToDateTime(obj["time"].ToString()))));
                    }
                    currentTime = obj["time"].ToString();
                }

                // Skipped when no messages come back, because data[0] would not exist.
                if (!UIChat.instance.panelChat.activeSelf && obj["data"].Count != 0)
                {
                    // While the panel is closed, the marker shows only if the first returned
                    // message differs from the last one sent or seen.
                    UIChat.instance.imgUpdate.SetActive(PlayerSave.GetString("LastMessage") != obj["data"][0]["message"].ToString());
                }

                if (UIChat.instance.panelChat.activeSelf)
                {
                    // The next refresh is scheduled before this batch is drawn. The loop keeps
                    // running only while the panel is open and update is true.
                    if (UIChat.instance.panelChat.activeSelf && update) { StartCoroutine(_Up(tableName, lenght)); }

                    ChatControl.instance.count = int.Parse(obj["count"].ToString());
                    // The unboxing cast requires lenght to hold an int and throws for any other
                    // type.
                    UIChat.instance.ControlButoon(ChatControl.instance.count, (int)lenght);
                    ChatControl.instance.UpdateCountMessage();

                    UIChat.instance.imgUpdate.SetActive(false);

                    if (UIChat.instance.panelChat.activeSelf) UIChat.instance.RemovePanels();

                    // Records the message now on screen so a later closed-panel fetch does not
                    // flag it again.
                    if (obj["data"].Count != 0) PlayerSave.SetString("LastMessage", obj["data"][0]["message"].ToString());

                    UIChat.instance.ListenerUpdateChat(obj["data"], dateMess, JsonToValue.Key(obj, "admin") ? obj["admin"] : null);
                }
            }
        }
        private IEnumerator _Up(string tableName, object lenght)
        {
            UIChat.instance.imgLoad.SetActive(message.Count == 0);

            // When update is false this returns at once, so no further fetch is queued.
            if (update) yield return new WaitForSeconds(timeUpdate); else yield break;
            if (UIChat.instance.panelChat.activeSelf && update)
            {
                getChat = StartCoroutine(Get(tableName, lenght));
            }
        }
        public void Stop()
        {
            update = false;
            StopCoroutine(getChat);
        }
        private string TimeMessage(string _time)
        {
            DateTime date = Convert.ToDateTime(_time).ToLocalTime();
            return string.Format("{0}-{1}-{2} {3}:{4}:{5}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
        }
    }
}
