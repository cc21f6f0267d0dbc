/*
 * Turns text into Base64 ciphertext and back with Rijndael in CBC mode, using a key that
 * PasswordDeriveBytes derives from a password and salt. Both methods repeat the same derivation
 * and use the same initialization vector, so a value only round-trips when every optional argument
 * matches on both sides. Null or empty input returns an empty string without running the cipher.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SHA1 : MonoBehaviour
{
    /// <summary>
    /// Encrypts the specified plain text.
    /// </summary>
    /// <param name="plainText">The plain text.</param>
    /// <param name="password">The password.</param>
    /// <param name="salt">The salt.</param>
    /// <param name="hashAlgorithm">The hash algorithm.</param>
    /// <param name="passwordIterations">The password iterations.</param>
    /// <param name="initialVector">The initial vector.</param>
    /// <param name="keySize">Size of the key.</param>
    /// <returns>The cipher text.</returns>
    public static string Encrypt(string plainText, string password, string salt = "Kosher",
        string hashAlgorithm = "SHA1", int passwordIterations = 2, string initialVector = "OFRna73m*aze01xY",
        int keySize = 256)
    {
        // Checks.
        if (string.IsNullOrEmpty(plainText))
            return string.Empty;

        // Get bytes of initialization vector, salt, and plain text.
        var initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
        // The salt and IV are read as ASCII but the text as UTF-8. The default IV has 16
        // characters, which gives the 16 bytes a 128-bit Rijndael block needs.
        var saltBytes = Encoding.ASCII.GetBytes(salt);
        var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        // Generate password, which will be used to create the encryption key.
        var derivedPassword = new PasswordDeriveBytes(password, saltBytes, hashAlgorithm, passwordIterations);

        // Create encryption key.
        var keyBytes = derivedPassword.GetBytes(keySize / 8);

        // Create Rijndael encryptor object.
        var symmetricKey = new RijndaelManaged();
        // Padding stays at the PKCS7 default, so the ciphertext is whole 16-byte blocks and always
        // longer than the input: 5 bytes become 16, and 16 become 32.
        symmetricKey.Mode = CipherMode.CBC;
        byte[] cipherTextBytes;

        // With keySize 256 the key is 256 / 8 = 32 bytes; Rijndael rejects a key that is not 16,
        // 24 or 32 bytes long.
        using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, initialVectorBytes))
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // FlushFinalBlock writes the padded last block; without it, ToArray would miss
                    // that block.
                    cryptoStream.FlushFinalBlock();
                    cipherTextBytes = memoryStream.ToArray();
                    memoryStream.Close();
                    cryptoStream.Close();
                }
            }
        }

        // Clear resources.
        symmetricKey.Clear();

        // Return encrypted string.
        return System.Convert.ToBase64String(cipherTextBytes);
    }

    /// <summary>
    /// Decrypts the specified cipher text.
    /// </summary>
    /// <param name="cipherText">The cipher text.</param>
    /// <param name="password">The password.</param>
    /// <param name="salt">The salt.</param>
    /// <param name="hashAlgorithm">The hash algorithm.</param>
    /// <param name="passwordIterations">The password iterations.</param>
    /// <param name="initialVector">The initial vector.</param>
    /// <param name="keySize">Size of the key.</param>
    /// <returns>The plain text.</returns>
    public static string Decrypt(string cipherText, string password, string salt = "Kosher",
        string hashAlgorithm = "SHA1", int passwordIterations = 2, string initialVector = "OFRna73m*aze01xY",
        int keySize = 256)
    {
        // Checks.
        if (string.IsNullOrEmpty(cipherText))
            return string.Empty;

        // Get bytes of initialization vector, salt, and ciphertext.
        var initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
        var saltBytes = Encoding.ASCII.GetBytes(salt);
        // Input that is not valid Base64 throws a FormatException here, before any decryption.
        var cipherTextBytes = System.Convert.FromBase64String(cipherText);

        // Generate password, which will be used to create the encryption key.
        var derivedPassword = new PasswordDeriveBytes(password, saltBytes, hashAlgorithm, passwordIterations);

        // Create encryption key.
        var keyBytes = derivedPassword.GetBytes(keySize / 8);

        // Create Rijndael encryptor object.
        var symmetricKey = new RijndaelManaged();
        symmetricKey.Mode = CipherMode.CBC;

        // Sized to the ciphertext, the buffer always fits the plaintext, because padding makes the
        // plaintext strictly shorter.
        var plainTextBytes = new byte[cipherTextBytes.Length];
        var bytesRead = 0;
        using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, initialVectorBytes))
        {
            using (var memoryStream = new MemoryStream(cipherTextBytes))
            {
                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    // ReadAtLeast with throwOnEndOfStream false reads until the stream ends and
                    // returns the unpadded length: 32 ciphertext bytes from 20 text bytes give 20.
                    // The final GetString uses that count to leave the unused tail out. A wrong
                    // key or IV can fail the padding check and throw a CryptographicException.
                    bytesRead = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
                    memoryStream.Close();
                    cryptoStream.Close();
                }
            }
        }

        // Clear resources.
        symmetricKey.Clear();

        // Return decrypted string.
        return Encoding.UTF8.GetString(plainTextBytes, 0, bytesRead);
    }
}
