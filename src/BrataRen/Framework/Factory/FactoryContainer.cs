/*
 * Keeps one process-wide static registry of factories by string key. Register overwrites by
 * default, and Get returns null for a null or unknown key. The one-argument Remove returns the
 * removed factory without destroying it. The two-argument Remove calls Destroy first when asked.
 * Clear goes through the one-argument Remove, so cleared factories are not destroyed.
 */
using BrataRen.Framework.Core.Log;
using System.Collections.Generic;

namespace BrataRen.Framework.Factory
{
    public class FactoryContainer
    {

        private static Dictionary<string, IFactory> factoryMap;

        static FactoryContainer()
        {
            factoryMap = new Dictionary<string, IFactory>();
        }

        private FactoryContainer()
        {
            factoryMap = new Dictionary<string, IFactory>();
        }

        public static bool Register(string i_factoryKey, IFactory i_factoryToRegister)
        {
            return Register(i_factoryKey, i_factoryToRegister, true);
        }

        public static bool Register(string i_factoryKey, IFactory i_factoryToRegister, bool i_override)
        {
            bool registered = false;

            // Rebuilds the map if it is null, so registration always has a dictionary to write to.
            if (factoryMap == null)
            {
                factoryMap = new Dictionary<string, IFactory>();
            }

            // Null or empty keys and null factories are rejected, and the method returns false.
            if (i_factoryKey != null && i_factoryKey.Length > 0 && i_factoryToRegister != null)
            {
                // Registers when overriding is allowed, or when the key is not yet taken;
                // otherwise an existing entry stays and false is returned.
                if (i_override || (i_override == false && factoryMap.ContainsKey(i_factoryKey) == false))
                {
                    factoryMap[i_factoryKey] = i_factoryToRegister;
                    registered = true;
                }
            }
            return registered;
        }

        public static IFactory Get(string i_factoryKey)
        {
            return factoryMap != null && i_factoryKey != null && factoryMap.ContainsKey(i_factoryKey) == true ? factoryMap[i_factoryKey] : null;
        }

        public static IFactory Remove(string i_factoryKey)
        {
            // The factory is looked up before removal so it can still be returned; the result is
            // null if the key was absent.
            IFactory factory = Get(i_factoryKey);
            Remove(i_factoryKey, false);
            return factory;
        }

        public static bool Remove(string i_factoryKey, bool i_destroyFactory)
        {
            bool removed = false;
            if (factoryMap != null && i_factoryKey != null)
            {
                // Destroy is only called on a factory that is actually present, and it is called
                // before the entry is removed.
                if (i_destroyFactory == true && factoryMap.ContainsKey(i_factoryKey))
                {
                    IFactory factory = factoryMap[i_factoryKey];
                    factory.Destroy();
                }
                removed = factoryMap.Remove(i_factoryKey);
            }
            return removed;
        }

        public static void Clear()
        {
            if (factoryMap != null)
            {
                // The keys are copied first because Remove changes the dictionary, and changing it
                // while enumerating its Keys would throw.
                List<string> keyCollection = new List<string>(factoryMap.Keys);
                foreach (string key in keyCollection)
                {
                    Remove(key);
                }
            }
        }

        public static int Size()
        {
            return factoryMap != null ? factoryMap.Count : 0;
        }

    }
}
