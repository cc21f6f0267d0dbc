using System;
using UnityEngine;

public class Vip : MonoBehaviour
{
    public static Vip instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Adds amount hours to the saved VIP end (a UTC timestamp, "VipEnd"), counting from now when
    /// the VIP has run out; save is passed on as PlayerSave's flag.
    /// </summary>
    public void SetVipAward(int amount, bool save)
    {
        long now = UtcToTime.Timestamp(DateTime.UtcNow);
        long end;
        long.TryParse(PlayerSave.GetString("VipEnd", save), out end);
        PlayerSave.SetString("VipEnd", (Math.Max(end, now) + amount * 3600L).ToString(), save);
    }
}
