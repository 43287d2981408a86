using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Encrypts the match data sent to the server: AES-256 in CBC mode with the key in Config and a random
/// IV, given as base64 of the IV followed by the cipher text.
/// </summary>
public class CryptManager : MonoBehaviour {
    public static CryptManager instance;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public string Encrypt(string plain) {
        using (Aes aes = Aes.Create()) {
            aes.Key = Encoding.UTF8.GetBytes(Config.cryptKey);
            aes.GenerateIV();
            byte[] bytes = Encoding.UTF8.GetBytes(plain);
            byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
            byte[] message = new byte[aes.IV.Length + cipher.Length];
            Buffer.BlockCopy(aes.IV, 0, message, 0, aes.IV.Length);
            Buffer.BlockCopy(cipher, 0, message, aes.IV.Length, cipher.Length);
            return Convert.ToBase64String(message);
        }
    }
}
