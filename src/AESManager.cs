using System;
using System.IO;
using System.Security.Cryptography;

public class AESManager
{
    /// <summary>
    /// Output layout is the IV followed by the ciphertext. The decrypt method expects exactly this
    /// layout.
    /// </summary>
    public static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key)
    {
        byte[] encrypted;
        // Create an Aes object 
        // with the specified key and a generated IV.                
        using (Aes aesAlg = Aes.Create())
        {
            // Key length must be a valid AES size (16, 24 or 32 bytes), otherwise the setter
            // throws.
            aesAlg.Key = Key;
            // A fresh random IV per call means the same plaintext encrypts to different bytes each
            // time.
            aesAlg.GenerateIV();

            var IV = aesAlg.IV;

            // Create an encryptor to perform the stream transform.             
            aesAlg.Mode = CipherMode.CBC;
            ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            // Create the streams used for encryption.                
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                // The writer and crypto stream must be disposed before reading the memory stream,
                // so that the final padded block is flushed.
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                {
                    //Write all data to the stream.                        
                    swEncrypt.Write(plainText);
                }
                encrypted = msEncrypt.ToArray();
            }

            // With AES's 16-byte IV, a 5-byte UTF-8 plaintext pads to 16 bytes of ciphertext,
            // giving 32 bytes in total.
            var combinedIvCt = new byte[IV.Length + encrypted.Length];
            Array.Copy(IV, 0, combinedIvCt, 0, IV.Length);
            Array.Copy(encrypted, 0, combinedIvCt, IV.Length, encrypted.Length);

            return combinedIvCt;
        }
    }

    /// <summary>
    /// Input must be at least one IV long, otherwise the ciphertext array length goes negative and
    /// throws. A wrong key or tampered data usually fails at padding removal.
    /// </summary>
    public static string DecryptStringFromBytes_Aes(byte[] cipherTextCombined, byte[] Key)
    {
        // Declare the string used to hold the decrypted text.
        string plaintext = null;

        // Create an Aes object 
        // with the specified key.
        using (Aes aesAlg = Aes.Create())
        {
            aesAlg.Key = Key;

            // Get the initialization vector from the encrypted stream
            byte[] IV = new byte[aesAlg.BlockSize / 8];
            byte[] cipherText = new byte[cipherTextCombined.Length - IV.Length];

            Array.Copy(cipherTextCombined, IV, IV.Length);
            Array.Copy(cipherTextCombined, IV.Length, cipherText, 0, cipherText.Length);

            aesAlg.IV = IV;

            // The mode must match the one used for encryption.
            aesAlg.Mode = CipherMode.CBC;

            // Create a decryptor to perform the stream transform.
            ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            // Create the streams used for decryption.                
            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        // Read the decrypted bytes from the decrypting stream
                        // and place them in a string.
                        plaintext = srDecrypt.ReadToEnd();
                    }
                }

            }

        }

        return plaintext;

    }
}
