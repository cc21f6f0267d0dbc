namespace TutorialGame
{
    /// <summary>
    /// Which tutorial is being played: a scene holding FirstTutorial or MiniTutorial.
    /// </summary>
    public static class Tutorial
    {
        public static bool Check()
        {
            return FirstTutorial.instance != null;
        }

        public static bool MiniTutorial()
        {
            return global::MiniTutorial.instance != null;
        }
    }
}
