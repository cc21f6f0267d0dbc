public static class SaveLoadMenu
{
    /// <summary>
    /// Sends the current base (rooms and objects) to the server.
    /// </summary>
    public static void SaveBase()
    {
        BaseSaveSystem.BaseSaveControl.Save(ControlGame.instance.Rooms(), ControlGame.instance.AboutBase(), null);
    }
}
