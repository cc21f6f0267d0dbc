/*
 * Opens a player's profile and fills in the name from the server. OpenProfilePlayer shows the
 * panel at once, then runs GetProfile as a coroutine, which posts the player id and hands the
 * returned name back through the callback.
 */
using System.Collections;
using LitJson;
using TMPro;
using UnityEngine;

namespace NetworkAsync.Profile
{
    public class ProfilePlayerUI : MonoBehaviour
    {
        public static ProfilePlayerUI instance;

        [SerializeField]
        private GameObject panelProfile;
        [SerializeField]
        private TextMeshProUGUI namePlayer;

        void Awake()
        {
            instance = this;
        }

        public void OpenProfilePlayer(string id)
        {
            // Cleared first, so the previous player's name does not show while the request runs.
            namePlayer.text = string.Empty;
            panelProfile.SetActive(true);
            StartCoroutine(GetProfile(id, name => namePlayer.text = name));
        }

        /// <summary>Reads a player's profile from the server and hands its name to setName.</summary>
        public IEnumerator GetProfile(string id, System.Action<string> setName)
        {
            WWWForm form = new WWWForm();
            form.AddField("idPlayer", id);
            WWW www = new WWW(ServerData.hosts[ServerData.valueHost] + "/Replica/ProfilePlayer/getProfile.php", form);
            yield return www;
            // On error the panel stays open with an empty name.
            if (www.error != null)
            {
                Debug.Log("There was an error getting the profile: " + www.error);
                yield break;
            }
            // The response must be a JSON object with a name member.
            setName(JsonMapper.ToObject(www.text)["name"].ToString());
        }
    }
}
