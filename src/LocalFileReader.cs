/*
 * Opens a text file for line-by-line reading, first creating it empty if it is missing. ReadLine
 * returns null at end of stream, and the finalizer closes the reader.
 */
using System.IO;

public class LocalFileReader
{
    private readonly string m_fileName;
    protected readonly StreamReader m_reader;

    public LocalFileReader(string i_fileName)
    {
        m_fileName = i_fileName;

        if (!File.Exists(m_fileName))
            File.CreateText(m_fileName).Close();
        m_reader = File.OpenText(m_fileName);
    }

    ~LocalFileReader()
    {
        Close();
    }

    public virtual string ReadLine()
    {
        return !m_reader.EndOfStream ? m_reader.ReadLine() : null;
    }

    public void Close()
    {
        m_reader?.Close();
    }
}
