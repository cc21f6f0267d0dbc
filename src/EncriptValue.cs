using System.Collections.Generic;

/// <summary>
/// Player values kept in PlayerSave and held in memory masked with keyChange (set once a run), so they
/// cannot be found and changed in memory.
/// </summary>
public static class EncriptValue
{
	public static string keyChange = string.Empty;

	static Dictionary<string, int> values = new Dictionary<string, int> ();

	static int Mask ()
	{
		return keyChange.GetHashCode ();
	}

	public static int GetInt (string key)
	{
		if (!values.ContainsKey (key))
			values[key] = PlayerSave.GetInt (key) ^ Mask ();
		return values[key] ^ Mask ();
	}

	public static void SetInt (string key, int value)
	{
		values[key] = value ^ Mask ();
		PlayerSave.SetInt (key, value);
	}

	public static void AddInt (string key, int value)
	{
		SetInt (key, GetInt (key) + value);
	}

	public static void MinusInt (string key, int value)
	{
		SetInt (key, GetInt (key) - value);
	}

	/// <summary>Forgets the held values when PlayerSave's values are replaced.</summary>
	internal static void Clear ()
	{
		values.Clear ();
	}
}
