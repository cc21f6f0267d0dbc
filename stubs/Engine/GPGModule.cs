// Stand-in for the game's sign-in module (GPGModule, over Google Play Games): a local account whose id
// is the device id; signing in succeeds at once.
using System;
using UnityEngine;

public static class GPGModule
{
    static bool activated;

    /// <summary>True while a sign-in is on its way (never here: the local sign-in answers at once).</summary>
    public static bool waitLogin;
    /// <summary>True once signed in.</summary>
    public static bool login;

    public static void Activate()
    {
        activated = true;
    }

    public static void Auth()
    {
        login = activated;
    }

    public static string GetId()
    {
        return login ? SystemInfo.deviceUniqueIdentifier : string.Empty;
    }

    public static string GetName()
    {
        return login ? Environment.UserName : string.Empty;
    }
}
