using System.Collections;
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
        form.AddField("Seconds", seconds);
        form.AddField("Type", type.ToString());
        WWW www = new WWW(ServerData.hosts[ServerData.valueHost] + "/Replica/Timer/set.php", form);
        yield return www;
        Debug.Log(www.error != null ? "There was an error set timer: " + www.error : "Timer set: " + www.text);

        for (int left = int.Parse(seconds) - passed; left > 0; left--)
        {
            Gatcha.instance.SetTimer(string.Format("{0:00}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60), show);
            yield return new WaitForSeconds(1f);
        }
        Gatcha.instance.FinishTimer();
    }
}
