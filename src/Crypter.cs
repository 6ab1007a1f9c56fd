/*
 * Encrypts and decrypts single strings with RijndaelManaged in CBC mode with ISO 10126 padding. It
 * takes the key as a hex string and the IV as bytes, and carries ciphertext as Base64 text.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class Crypter
{

	private readonly RijndaelManaged _aes;

	public Crypter(string i_key, byte[] i_iv)
	{
		_aes = new RijndaelManaged();
		_aes.Mode = CipherMode.CBC;
		_aes.Padding = PaddingMode.ISO10126;
		_aes.Key = fromHexString(i_key);
		_aes.IV = i_iv;
	}

	public string encrypt(string i_value)
	{
		string result = string.Empty;
		// Null, empty or whitespace-only input is not encrypted and yields an empty string;
		// decrypt treats such input the same way.
		if ((i_value != null) && (i_value.Trim() != string.Empty))
		{
			ICryptoTransform encryptor = _aes.CreateEncryptor();
			byte[] valueBytes = System.Text.Encoding.UTF8.GetBytes(i_value);
			byte[] encrypted = encryptor.TransformFinalBlock(valueBytes, 0, valueBytes.Length);
			result = Convert.ToBase64String(encrypted);
		}
		return result;
	}

	public string decrypt(string i_value)
	{
		string result = string.Empty;
		if ((i_value != null) && (i_value.Trim() != string.Empty))
		{
			ICryptoTransform decryptor = _aes.CreateDecryptor();
			byte[] encryptedBytes = Convert.FromBase64CharArray(i_value.ToCharArray(), 0, i_value.Length);
			byte[] decrypted = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
			result = System.Text.Encoding.UTF8.GetString(decrypted);
		}
		return result;
	}

	private byte[] fromHexString(string i_hexString)
	{
		if ((i_hexString == null) || (i_hexString.Trim() == string.Empty)) return new byte[0];
		byte[] result = new byte[i_hexString.Length / 2];
		char[] arrayOfChar = i_hexString.ToCharArray();
		// Each pair of hex characters becomes one byte, e.g. "0aFF" gives {0x0A, 0xFF}, so the key
		// is half as many bytes as the string has characters.
		for (int i = 0; i < arrayOfChar.Length; i += 2) result[i / 2] = (byte)Convert.ToInt32(Convert.ToString(arrayOfChar[i]) + arrayOfChar[(i + 1)], 16);
		return result;
	}


}
