/// <summary>
/// Sprite tags of the text sprite asset, put before amounts.
/// </summary>
public class UI
{
    public static TextSprite textSprite = new TextSprite();

    public class TextSprite
    {
        public string crypto = "<sprite=0>";
        public string gold = "<sprite=1>";
        public string vip = "<sprite=2>";
        public string infoEncript = "<sprite=3>";
    }
}
