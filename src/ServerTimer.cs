using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Keeps a player's wait on the server and counts it down on the slot machine's timer text.
/// </summary>
public static class ServerTimer
{
    public enum Type { SlotAds }

    /// <summary>
    /// passed: seconds of the wait already gone; show: whether the time left is shown.
    /// </summary>
    public static void Set(string idPlayer, string seconds, Type type, int passed, bool show)
    {
        Gatcha.instance.StartCoroutine(_Set(idPlayer, seconds, type, passed, show));
    }

    static IEnumerator _Set(string idPlayer, string seconds, Type type, int passed, bool show)
    {
        WWWForm form = new WWWForm();
        form.AddField("idPlayer", idPlayer);
        form.AddField("Seconds", int.Parse(seconds) - passed);
        form.AddField("Type", type.ToString());
        WWW www = new WWW(ServerData.hosts[ServerData.valueHost] + "/Replica/Timer/set.php", form);
        yield return www;
        Debug.Log(www.error != null ? "There was an error set timer: " + www.error : "Timer set: " + www.text);

        // Counts down to the wait's end time, so the frames' lengths do not add up to a drift.
        float end = Time.time + int.Parse(seconds) - passed;
        for (int left = int.Parse(seconds) - passed; left > 0; left = (int)System.Math.Ceiling(end - Time.time))
        {
            Gatcha.instance.SetTimer(string.Format("{0:00}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60), show);
            yield return null;
        }
        Gatcha.instance.FinishTimer();
    }

    /// <summary>
    /// Takes up the player's wait kept on the server: with none left the timer finishes, else the rest
    /// of the TimeWaitAds wait is counted down.
    /// </summary>
    public static void Get(string idPlayer, Type type, bool show)
    {
        Gatcha.instance.StartCoroutine(_Get(idPlayer, type, show));
    }

    static IEnumerator _Get(string idPlayer, Type type, bool show)
    {
        WWWForm form = new WWWForm();
        form.AddField("idPlayer", idPlayer);
        form.AddField("Type", type.ToString());
        WWW www = new WWW(ServerData.hosts[ServerData.valueHost] + "/Replica/Timer/get.php", form);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("There was an error get timer: " + www.error);
            yield break;
        }
        int left = int.Parse(JsonMapper.ToObject(www.text)["time"].ToString());
        if (left <= 0)
            Gatcha.instance.FinishTimer();
        else
        {
            string seconds = ImprovementPlayer.dataFeatures["TimeWaitAds"].ToString();
            Set(idPlayer, seconds, type, int.Parse(seconds) - left, show);
        }
    }
}
