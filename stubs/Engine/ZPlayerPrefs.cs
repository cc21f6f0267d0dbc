// Stand-in for ZPlayerPrefs (a secure PlayerPrefs library): values are kept through PlayerPrefs, AES-encrypted
// with a key made from the password and salt given to Initialize; key names are hashed with the salt.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    static byte[] key, iv;
    static string salt;

    public static void Initialize(string password, string newSalt)
    {
        salt = newSalt;
        byte[] bytes = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(newSalt), 1000, HashAlgorithmName.SHA256, 48);
        key = bytes[..32];
        iv = bytes[32..];
    }

    public static void SetString(string name, string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            PlayerPrefs.SetString(Hash(name), Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(value), iv)));
        }
    }

    public static string GetString(string name, string defaultValue = "")
    {
        if (!PlayerPrefs.HasKey(Hash(name))) return defaultValue;
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(PlayerPrefs.GetString(Hash(name))), iv));
        }
    }

    public static void SetInt(string name, int value)
    {
        SetString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public static int GetInt(string name, int defaultValue = 0)
    {
        return int.Parse(GetString(name, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    static string Hash(string name)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + name)));
    }
}
