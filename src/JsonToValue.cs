using LitJson;

public static class JsonToValue
{
    /// <summary>
    /// Whether the JSON object has the key.
    /// </summary>
    public static bool Key(JsonData json, string key)
    {
        return json.ContainsKey(key);
    }
}
