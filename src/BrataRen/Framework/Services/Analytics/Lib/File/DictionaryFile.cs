/*
 * Keeps a string-to-string dictionary in memory and persists it as one encrypted line of JSON. A
 * second encrypted file holds the MD5 of that JSON wrapped in a per-file salt. The constructor
 * loads both files, and when the signature does not match or reading fails, the stored data is
 * dropped and an empty dictionary is used. Typed setters store values as strings and write to disk
 * only when asked to flush, while typed getters parse on read and return the default for missing
 * keys. A semaphore guards loading, mutation and writing; getters read without taking it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics.Lib.File
{
    public class DictionaryFile
    {
        private static readonly string encryptionkey = "00000000000000000000000000000000";
        private static readonly byte[] encryptioniv = {0x00, 0x00, 0x00, 0x00
                            ,0x00, 0x00, 0x00, 0x00
                            ,0x00, 0x00, 0x00, 0x00
                            ,0x00, 0x00, 0x00, 0x00};
        private readonly string _filePath;
        /// <summary>
        /// Defaults to the MD5 of the file name, so files with different names sign the same
        /// content differently.
        /// </summary>
        private readonly string _fileSalt;
        private readonly string _fileSignaturePath;

        private Dictionary<string, string> _dataDict;
        /// <summary>
        /// A one-slot semaphore used as a lock; it is not reentrant, which is why Remove and
        /// PutData release it before calling Write.
        /// </summary>
        private Semaphore fileLock;

        public DictionaryFile(string fileName, string signatureFileName = "", string fileSalt = "")
        {
            fileLock = new Semaphore(1, 1);
            _filePath = Application.persistentDataPath + "/" + fileName;
            // An empty argument means none was given and selects fileName plus ".signature" in the
            // same folder.
            if (signatureFileName.Equals(string.Empty))
            {
                _fileSignaturePath = Application.persistentDataPath + "/" + fileName + ".signature";
            }
            else
            {
                _fileSignaturePath = Application.persistentDataPath + "/" + signatureFileName;
            }

            if (fileSalt.Equals(string.Empty))
            {
                _fileSalt = MD5Tool.CalculateMD5Hash(fileName);
            }
            else
            {
                _fileSalt = fileSalt;
            }
            Load();
        }

        private void Load()
        {
            // Both readers create missing files, so on a first launch the signature line is null,
            // the comparison fails and the dictionary starts empty.
            fileLock.WaitOne();
            StringBuilder toBeChecked = new StringBuilder();
            bool isValid;

            EncryptedLocalReader reader = null;
            EncryptedLocalReader readerSignature = null;
            try
            {
                reader = new EncryptedLocalReader(_filePath, encryptionkey, encryptioniv);
                readerSignature = new EncryptedLocalReader(_fileSignaturePath, encryptionkey, encryptioniv);
                string signatureHash = readerSignature.ReadLine();
                string persistedContent = reader.ReadLine();

                // The salt goes before and after the content in the same order Write uses;
                // changing either side invalidates every stored signature.
                toBeChecked.Append(_fileSalt);
                while (persistedContent != null)
                {
                    // Each line is parsed as the whole dictionary, so only the last line's data
                    // survives, while every line is added to the hashed text.
                    _dataDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(persistedContent);
                    toBeChecked.Append(persistedContent);
                    persistedContent = reader.ReadLine();
                }
                toBeChecked.Append(_fileSalt);

                string calculatedHash = MD5Tool.CalculateMD5Hash(toBeChecked.ToString());

                // A mismatch still reaches the success log below but falls through to the reset
                // after the finally block.
                isValid = calculatedHash.Equals(signatureHash);
                Debug.Log("[GA, Persistence: " + _filePath + "] Successfully restored.");
            }
            catch (Exception e)
            {
                // Any failure while opening, decrypting or parsing counts as invalid.
                isValid = false;
                Debug.LogError("[GA, Persistence: " + _filePath + "] Error reading file. First launch?");
                Debug.LogError(e);
            }
            finally
            {
                if (reader != null)
                {
                    try
                    {
                        reader.Close();
                    }
                    catch (Exception e)
                    {
                        Debug.Log("[Persistence: " + _filePath + "] Error closing StreamReader.");
                        Debug.LogError(e);
                    }
                }

                if (readerSignature != null)
                {
                    try
                    {
                        readerSignature.Close();
                    }
                    catch (Exception e)
                    {
                        Debug.Log("[Persistence: " + _fileSignaturePath + "] Error closing StreamReader.");
                        Debug.LogError(e);
                    }
                }
            }

            // Only a matching signature keeps the parsed dictionary; otherwise it is replaced by
            // an empty one and the altered or unreadable data is lost.
            if (isValid)
            {
                fileLock.Release();
                return;
            }

            Debug.LogError("[GA, Persistence: " + _filePath + "] Failed.");

            _dataDict = new Dictionary<string, string>();
            fileLock.Release();
        }

        public bool HasKey(string key)
        {
            return _dataDict.ContainsKey(key);
        }

        public void SetFloat(string key, float val, bool flush = false)
        {
            PutData(key, val.ToString(), flush);
        }

        public void SetLong(string key, long val, bool flush = false)
        {
            PutData(key, val.ToString(), flush);
        }

        public void SetInt(string key, int val, bool flush = false)
        {
            PutData(key, val.ToString(), flush);
        }

        public void SetString(string key, string val, bool flush = false)
        {
            PutData(key, val, flush);
        }

        public void SetBool(string key, bool val, bool flush = false)
        {
            PutData(key, val.ToString(), flush);
        }

        public float GetFloat(string key, float def)
        {
            if (_dataDict.ContainsKey(key))
            {
                return float.Parse(_dataDict[key]);
            }

            return def;
        }

        /// <summary>
        /// A stored value that is not a valid number makes Parse throw instead of returning def.
        /// </summary>
        public long GetLong(string key, long def)
        {
            if (_dataDict.ContainsKey(key))
            {
                return long.Parse(_dataDict[key]);
            }

            return def;
        }

        public int GetInt(string key, int def)
        {
            if (_dataDict.ContainsKey(key))
            {
                return int.Parse(_dataDict[key]);
            }

            return def;
        }

        public string GetString(string key, string def)
        {
            if (_dataDict.ContainsKey(key))
            {
                return _dataDict[key];
            }

            return def;
        }

        public bool GetBool(string key, bool def)
        {
            if (_dataDict.ContainsKey(key))
            {
                return bool.Parse(_dataDict[key]);
            }

            return def;
        }

        public void Remove(string key)
        {
            // Writes to disk even when the key was absent; the lock is released first because
            // Write takes it again.
            fileLock.WaitOne();
            if (_dataDict.ContainsKey(key))
            {
                _dataDict.Remove(key);
            }
            fileLock.Release();
            Write();
        }

        private void PutData(string key, string val, bool flush)
        {
            fileLock.WaitOne();
            // Removing then adding replaces an existing value; without flush the change stays in
            // memory until a later Write.
            if (_dataDict.ContainsKey(key))
            {
                _dataDict.Remove(key);
            }

            _dataDict.Add(key, val);
            fileLock.Release();
            if (flush)
            {
                Write();
            }
        }

        public void Write()
        {
            // Both files are written to .tmp copies first, then the live files are deleted and the
            // copies put in their place; the finally block removes the temporaries.
            fileLock.WaitOne();
            StringBuilder hash = new StringBuilder();
            EncryptedLocalWriter writer = null;
            EncryptedLocalWriter writerSignature = null;
            try
            {
                writer = new EncryptedLocalWriter(_filePath + ".tmp", encryptionkey, encryptioniv);
                writerSignature = new EncryptedLocalWriter(_fileSignaturePath + ".tmp", encryptionkey, encryptioniv);

                hash.Append(_fileSalt);

                String serialized = JsonConvert.SerializeObject(_dataDict);
                hash.Append(serialized);

                writer.WriteLine(serialized);

                hash.Append(_fileSalt);

                writerSignature.WriteLine(MD5Tool.CalculateMD5Hash(hash.ToString()));
                // Closing before copying makes the temporary files complete and releases their
                // handles.
                writer.Close();
                writerSignature.Close();

                // File.Copy without overwrite fails when the target exists, so the live files are
                // deleted first.
                System.IO.File.Delete(_filePath);
                System.IO.File.Delete(_fileSignaturePath);
                System.IO.File.Copy(_filePath + ".tmp", _filePath);
                System.IO.File.Copy(_fileSignaturePath + ".tmp", _fileSignaturePath);
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed; the in-memory dictionary is unchanged and
                // the temporaries are still cleaned up below.
                Debug.LogError("[GA, Persistence: " + _filePath + "] Error writing.");
                Debug.LogError(e);
            }
            finally
            {
                if (writer != null)
                {
                    try
                    {
                        // A second Close is allowed on a StreamWriter, and this also covers the
                        // path where the try block threw before closing.
                        writer.Close();
                        System.IO.File.Delete(_filePath + ".tmp");
                    }
                    catch (Exception e)
                    {
                        Debug.Log("[Persistence: " + _filePath + ".tmp] Error closing StreamWriter.");
                        Debug.LogError(e);
                    }
                }

                if (writerSignature != null)
                {
                    try
                    {
                        writerSignature.Close();
                        System.IO.File.Delete(_fileSignaturePath + ".tmp");
                    }
                    catch (Exception e)
                    {
                        Debug.Log("[Persistence: " + _fileSignaturePath + ".tmp] Error closing StreamWriter.");
                        Debug.LogError(e);
                    }
                }
            }
            fileLock.Release();
        }
    }
}
