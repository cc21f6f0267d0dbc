using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A short tutorial level that may start again when the alarm goes off.
/// </summary>
public class MiniTutorial : MonoBehaviour
{
    public static MiniTutorial instance;
    public bool restartIfAlarm;

    private void Awake()
    {
        instance = this;
    }

    public IEnumerator _Restart()
    {
        // Later alarms do not restart it again.
        restartIfAlarm = false;
        yield return new WaitForSeconds(1f);
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }
}
