// Stand-in for the Unity engine's Application, SystemInfo, Debug, PlayerPrefs, Resources and TextAsset, and the
// SystemLanguage and NetworkReachability enums.
// Settings: MK_PERSISTENT_DATA_PATH (default <current dir>/.persistent) is persistentDataPath,
// where PlayerPrefs keeps playerprefs.json; MK_RESOURCES_PATH (default
// <AppContext.BaseDirectory>/Resources) is the root Resources.Load reads from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// The folder from MK_PERSISTENT_DATA_PATH, else .persistent under the current folder;
        /// created on first use.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("MK_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), ".persistent");
                }
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A stable id of this machine: the SHA-1 (hex) of /etc/machine-id, else of the machine's
        /// name.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(source));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37
    }

    /// <summary>
    /// Writes to the console (standard output): warnings and errors with a prefix.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>
    /// Keys with one int, float or string value each, kept in playerprefs.json under
    /// Application.persistentDataPath: read on first use, written on Save and when the player quits.
    /// A getter of another type than the key's value returns its default.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;

        private static Store Prefs
        {
            get
            {
                if (s_Store == null)
                {
                    Reload();
                }
                return s_Store;
            }
        }

        /// <summary>
        /// Stand-in extra (for tests): reads the file again, dropping unsaved values.
        /// </summary>
        public static void Reload()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        public static void Save()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            string temporary = path + ".tmp";
            File.WriteAllText(temporary, JsonSerializer.Serialize(Prefs));
            File.Move(temporary, path, true);
        }

        public static bool HasKey(string key)
        {
            return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Prefs.ints.Remove(key);
            Prefs.floats.Remove(key);
            Prefs.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            s_Store = new Store();
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Prefs.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Prefs.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Prefs.strings[key] = value ?? "";
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Prefs.floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }
    }

    /// <summary>
    /// Text assets only: Load("Data/default/objects") reads Data/default/objects.json (or .txt,
    /// .bytes, ...) under MK_RESOURCES_PATH, else Resources beside the program. Other asset kinds
    /// (prefabs, sprites) have no files here and load as null.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".yaml", ".html", ".htm", ".fnt" };

        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string root = Environment.GetEnvironmentVariable("MK_RESOURCES_PATH");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(AppContext.BaseDirectory, "Resources");
            }
            string full = Path.Combine(root, path);
            string folder = Path.GetDirectoryName(full);
            string assetName = Path.GetFileName(full);
            if (string.IsNullOrEmpty(assetName) || !Directory.Exists(folder))
            {
                return null;
            }
            foreach (string extension in TextExtensions)
            {
                string file = Path.Combine(folder, assetName + extension);
                if (File.Exists(file))
                {
                    return (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = assetName };
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        /// <summary>
        /// The bytes as UTF-8 text, without a byte order mark.
        /// </summary>
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
    }
}
