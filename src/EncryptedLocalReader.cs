/// <summary>
/// Reads a file line by line, decrypting each line separately with Crypter, and returns null once
/// the stream ends.
/// </summary>
public class EncryptedLocalReader : LocalFileReader
{
    private readonly Crypter _crypter;

    public EncryptedLocalReader(string i_fileName, string i_key, byte[] i_iv)
        : base(i_fileName)
    {
        _crypter = new Crypter(i_key, i_iv);
    }

    public override string ReadLine()
    {
        return !m_reader.EndOfStream ? _crypter.decrypt(m_reader.ReadLine()) : null;
    }
}
