using System;

public static class UtcToTime
{
    /// <summary>
    /// Seconds since 1970-01-01.
    /// </summary>
    public static long Timestamp(DateTime date)
    {
        return (long)(date - new DateTime(1970, 1, 1)).TotalSeconds;
    }

    /// <summary>
    /// How long before now a moment was, e.g. "5 min".
    /// </summary>
    public static string TimeReverse(long then, long now)
    {
        long seconds = now - then;
        if (seconds < 60)
            return seconds + " sec";
        if (seconds < 3600)
            return seconds / 60 + " min";
        if (seconds < 86400)
            return seconds / 3600 + " h";
        return seconds / 86400 + " d";
    }
}
