/*
 * Forwards log and error messages unchanged to Unity's Debug.
 */
using UnityEngine;

public static class MyDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
