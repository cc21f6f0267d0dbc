/// <summary>
/// Daily quest progress by quest id, in the player save.
/// </summary>
public static class DailyQuest
{
    public static void Set(int id)
    {
        PlayerSave.SetInt("DailyQuest_" + id, PlayerSave.GetInt("DailyQuest_" + id) + 1);
    }
}
