/*
 * Reads a text file line by line and decrypts each line with a Crypter built from the given hex
 * key and IV. At end of stream it returns null, which is the condition that ends the loop in
 * DictionaryFile.Load.
 */
using System.IO;
using System.Security.Cryptography;

namespace BrataRen.Framework.Services.Analytics.Lib.File
{
    public class EncryptedLocalReader : LocalFileReader
    {
        private Crypter _crypter;

        public EncryptedLocalReader(string i_fileName, string i_key, byte[] i_iv)
            : base(i_fileName)
        {
            _crypter = new Crypter(i_key, i_iv);
        }

        public override string ReadLine()
        {
            if (!m_reader.EndOfStream)
                return _crypter.decrypt(m_reader.ReadLine());
            return null;
        }
    }
}
