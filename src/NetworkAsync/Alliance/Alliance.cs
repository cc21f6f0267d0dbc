namespace NetworkAsync.Alliance
{
    /// <summary>
    /// The player's alliance, as saved (empty when the player is in none).
    /// </summary>
    public static class Alliance
    {
        public static string AllianceName
        {
            get { return PlayerSave.GetString("AllianceName"); }
        }

        public static string AllianceIDCreator
        {
            get { return PlayerSave.GetString("AllianceIDCreator"); }
        }
    }
}
