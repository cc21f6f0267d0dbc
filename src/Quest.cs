/// <summary>
/// Quest progress: how many times each kind of event happened, in the player save.
/// </summary>
public static class Quest
{
    public static void Set(TypeQuest.Type type)
    {
        PlayerSave.SetInt("Quest_" + type, PlayerSave.GetInt("Quest_" + type) + 1);
    }
}
