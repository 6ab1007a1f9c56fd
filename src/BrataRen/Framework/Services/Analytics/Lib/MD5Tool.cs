using System.Security.Cryptography;
using System.Text;

namespace BrataRen.Framework.Services.Analytics.Lib
{
    /// <summary>
    /// Class usped to perform operations on MD5 strings
    /// </summary>
    public class MD5Tool
    {
        public MD5Tool()
        {
            
        }

        /// <summary>
        /// Performs a MD5 hash on the input
        /// </summary>
        /// <param name="input">The string to hash</param>
        public static string CalculateMD5Hash(string input)
        {
            MD5 md5 = MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
