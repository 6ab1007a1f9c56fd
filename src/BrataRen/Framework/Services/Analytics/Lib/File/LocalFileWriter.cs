/*
 * Creates or truncates a text file and writes lines with AutoFlush on, so each WriteLine reaches
 * the file without an explicit flush; Close, which the finalizer also calls, releases the file.
 */
using Newtonsoft.Json;
using System.IO;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics.Lib.File
{
    public class LocalFileWriter
    {
        private readonly string m_fileName;
        protected readonly StreamWriter m_writer;

        public LocalFileWriter(string i_fileName)
        {
            m_fileName = i_fileName;
            m_writer = System.IO.File.CreateText(m_fileName);
            m_writer.AutoFlush = true;
        }

        ~LocalFileWriter()
        {
            Close();
        }

        public virtual void WriteLine(string i_line)
        {
            m_writer.WriteLine(i_line);
        }

        public void Close()
        {
            m_writer?.Close();
        }
    }
}
