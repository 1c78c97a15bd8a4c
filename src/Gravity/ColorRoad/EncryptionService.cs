/*
 * Encrypts and decrypts text with AES-CBC under a fixed key. The output is Base64 of the IV
 * followed by the ciphertext, and Decrypt splits that same layout back apart.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// Encrypts the save files: AES with the game's key, a fresh IV written before the data, as Base64 text.
    /// </summary>
    public class EncryptionService
    {
        public static readonly EncryptionService Instance = new EncryptionService();

        /// <summary>
        /// SHA-256 gives 32 bytes, so the key selects AES-256.
        /// </summary>
        private readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("Gravity.ColorRoad.Save"));

        public string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                // Aes.Create makes a random IV for each instance, and EncryptCbc pads with PKCS7.
                byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] all = new byte[aes.IV.Length + data.Length];
                aes.IV.CopyTo(all, 0);
                data.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }

        public string Decrypt(string text)
        {
            byte[] all = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                // A 128-bit block gives a 16-byte IV. For example, 5 bytes of text become 16 IV
                // bytes plus 16 cipher bytes, which is 44 Base64 characters. Bad Base64 or bad
                // padding throws.
                int ivLength = aes.BlockSize / 8;
                return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(ivLength), all.AsSpan(0, ivLength)));
            }
        }
    }
}
