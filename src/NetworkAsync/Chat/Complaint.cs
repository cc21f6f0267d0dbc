/*
 * Posts a complaint form to the chat server and updates the chat UI when the reply arrives.
 */
using UnityEngine;
using System.Collections;

using LitJson;
using NetworkAsync.Chats;

namespace NetworkAsync.Chat
{
    public class Complaint : MonoBehaviour
    {
        public static Complaint instance;

        string setURL = "/Server/Chat/setComplaint.php?";

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Routes to the instance set in Awake, so this component must be awake in the scene before
        /// anyone calls it.
        /// </summary>
        public static void SetMessage(string uniqId, string message)
        {
            instance.Set(uniqId, message);
        }

        public void Set(string uniqId, string _message)
        {
            // The coroutine runs on this component, so deactivating its GameObject stops a pending
            // send.
            StartCoroutine(_SetMessage(uniqId, _message));
        }

        /// <summary>
        /// The success panel shows only when the request succeeds; an error only reaches the log.
        /// </summary>
        IEnumerator _SetMessage(string uniqId, string _message)
        {
            WWWForm form = new WWWForm();
            form.AddField("From", PlayerSave.GetString("PlayerID"));
            form.AddField("Theme", uniqId);
            form.AddField("Message", _message);

            WWW hs_post = new WWW(ServerData.typeHost + ServerData.hosts[ServerData.valueHost] + setURL, form);

            yield return hs_post;

            Debug.Log(hs_post.error != null ? "There was an error send message chat: " + hs_post.error : "Loaded! " + hs_post.text);

            UIChat.instance.panelOk.SetActive(hs_post.error == null);
            // The loading image is hidden whether the request failed or not.
            UIChat.instance.imgComplaintLoad.SetActive(false);
        }
    }
}
