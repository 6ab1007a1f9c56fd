/*
 * Encrypts and decrypts strings with Rijndael in CBC mode with PKCS7 padding, using a key given as
 * hex text and an IV fixed for the instance's lifetime. encrypt turns UTF-8 text into Base64
 * ciphertext and decrypt reverses it, one string per call. Both return an empty string for null or
 * whitespace-only input instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrataRen.Framework.Services.Analytics.Lib.File
{
    /// <summary>
    /// Class used to perform Encrypt/Decrypt operations on strings
    /// </summary>
    public class Crypter
    {
        private RijndaelManaged _aes;

        public Crypter(string i_key, byte[] i_iv)
        {
            // RijndaelManaged defaults to a 128-bit block, so the IV must be 16 bytes; the key
            // takes one byte per two hex characters and must come to 16, 24 or 32 bytes.
            _aes = new RijndaelManaged();
            _aes.Mode = CipherMode.CBC;
            _aes.Padding = PaddingMode.PKCS7;
            _aes.Key = fromHexString(i_key);
            _aes.IV = i_iv;
        }

        /// <summary>
        /// Encrypts the supplied string
        /// </summary>
        /// <param name="i_value">The value to encrypt</param>
        public string encrypt(string i_value)
        {
            String result = string.Empty;
            // Whitespace-only input is treated like null and yields an empty string, so it does
            // not round-trip.
            if (i_value != null && !i_value.Trim().Equals(string.Empty))
            {
                // A new encryptor per call starts each message from the configured IV.
                ICryptoTransform cryptoTransformer = _aes.CreateEncryptor();
                byte[] plainText = Encoding.UTF8.GetBytes(i_value);
                byte[] cipherText = cryptoTransformer.TransformFinalBlock(plainText, 0, plainText.Length);
                result = Convert.ToBase64String(cipherText);
            }
            return result;
        }

        /// <summary>
        /// Decrypts the supplied string
        /// </summary>
        /// <param name="i_value">The value to decrypt</param>
        public string decrypt(string i_value)
        {
            String result = string.Empty;
            if (i_value != null && !i_value.Trim().Equals(string.Empty))
            {
                ICryptoTransform cryptoTransform = _aes.CreateDecryptor();
                // Invalid Base64 or a wrong key makes these calls throw; DictionaryFile.Load
                // catches such failures.
                byte[] cipherText = Convert.FromBase64CharArray(i_value.ToCharArray(), 0, i_value.Length);
                byte[] plainText = cryptoTransform.TransformFinalBlock(cipherText, 0, cipherText.Length);
                result = Encoding.UTF8.GetString(plainText);
            }
            return result;
        }


        /// <summary>
        /// Converts a hex string into a ByteArray
        /// </summary>
        /// <param name="i_hexString">The string to convert from</param>
        private byte[] fromHexString(string i_hexString)
        {
            // Null or blank key text yields an empty array.
            if (i_hexString == null || i_hexString.Trim().Equals(string.Empty))
                return new byte[0];
            // Parse from HEX
            byte[] bytes = new byte[i_hexString.Length / 2];
            char[] tempCharArr = i_hexString.ToCharArray();
            // Reads two characters per byte, so "0aFF" gives 0x0A then 0xFF; the input is expected
            // to have an even number of hex digits.
            for (int i = 0; i < tempCharArr.Length; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(Convert.ToInt32(Convert.ToString(tempCharArr[i]) + tempCharArr[i + 1], 16));
            }

            return bytes;
        }
    }
}
