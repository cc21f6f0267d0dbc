using System.Collections;
using System.Text;
using UnityEngine;
using LitJson;

namespace BaseSaveSystem
{
    /// <summary>
    /// Sends the base save to the server.
    /// </summary>
    public static class BaseSaveControl
    {
        /// <summary>
        /// Writes rooms and about into the base save and posts it for the base's owner; callback
        /// runs once the server kept it.
        /// </summary>
        public static void Save(JsonData rooms, JsonData about, System.Action callback)
        {
            BaseSave.Data["Rooms"] = rooms;
            BaseSave.Data["AboutBase"] = about;
            BaseSave.Write();
            ControlGame.instance.StartCoroutine(Send(callback));
        }

        static IEnumerator Send(System.Action callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("idPlayer", Owner());
            form.AddField("Data", Encoding.UTF8.GetString(ProfileBase.cloudData));
            WWW www = new WWW(ServerData.typeHost + ServerData.hosts[ServerData.valueHost] + "/Replica/Saves/setBaseNew.php?", form);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("Base save not sent: " + www.error);
                yield break;
            }
            if (callback != null)
                callback();
        }

        /// <summary>
        /// The id whose base is loaded, chosen as LoadGame chooses it.
        /// </summary>
        static string Owner()
        {
            if (ControlGame._typeGame == ControlGame.TypeGame.Game)
                return ProfileBase.idEnemy;
            if (ControlGame._typeGame == ControlGame.TypeGame.WatchBase)
                return ProfileBase.idWatchBase;
            if (ControlGame._typeGame == ControlGame.TypeGame.TestBase && ProfileBase.idTestBase != string.Empty)
                return ProfileBase.idTestBase;
            return PlayerSave.GetString("PlayerID");
        }
    }
}
