using System;
using System.Security.Cryptography;
using System.Text;

public class MD5Tool
{
    public static string CalculateMD5Hash(string input)
    {
        // step 1, calculate MD5 hash from input
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(input);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // step 2, convert byte array to hex string
        string hash = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hash += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hash.PadLeft(32, '0');
    }
}
