/*
 * Opens a text file for reading and creates an empty file first when it is missing, so a first
 * launch does not throw. ReadLine and ReadToEnd return null at end of stream.
 */
using Newtonsoft.Json;
using System.IO;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics.Lib.File
{
    public class LocalFileReader
    {
        private readonly string m_fileName;
        protected readonly StreamReader m_reader;

        public LocalFileReader(string i_fileName)
        {
            m_fileName = i_fileName;
            if (!System.IO.File.Exists(m_fileName))
            {
                StreamWriter sw = System.IO.File.CreateText(m_fileName);
                sw.Close();
            }
            m_reader = System.IO.File.OpenText(m_fileName);
        }

        /// <summary>
        /// Closes the stream when the object is collected without an explicit Close.
        /// </summary>
        ~LocalFileReader()
        {
            Close();
        }

        public virtual string ReadLine()
        {
            if (!m_reader.EndOfStream)
                return m_reader.ReadLine();
            return null;
        }

        public virtual string ReadToEnd()
        {
            if (!m_reader.EndOfStream)
                return m_reader.ReadToEnd();
            return null;
        }

        public void Close()
        {
            // Null-conditional because the finalizer can run on an object whose constructor threw
            // before m_reader was set.
            m_reader?.Close();
        }
    }
}
