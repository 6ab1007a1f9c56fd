using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.ComponentModel;

namespace BrataRen.Framework.Services.Database 
{
    /// <summary>
    /// PlayerPrefs "NoSQL" database implementation. Please note this has a problem with storing many primitive data types
    /// as PlayerPrefs only accepts floats, ints, strings and booleans by default, so the typing is lost stored as a string. To account for this, 
    /// we check for the stored string type by appending a text typing string to the key string (for construction of the value type 
    /// at a future point in time) and we store a list of the strings within PlayerPrefs itself (If we didn't do this bool might
    /// just be stored & retrieved as a string, in which case we wouldn't be able to easily distinguish bools from ints or otherwise.
    /// </summary>
    public class PlayerPrefsDB : IDataStore, IPersistencyService
    {
        // Our special key storage keys...
        private const string KEY_FLOAT_KEYS = "database_float_Keys";
        private const string KEY_INT_KEYS = "database_int_Keys";
        private const string KEY_STRING_KEYS = "database_string_Keys";
        private const string KEY_BOOL_KEYS = "database_bool_Keys";
        private const string KEY_LONG_KEYS = "database_long_Keys";
        private const string DELIMETER = "||";
        private const string TYPE_DELIMETER = "#T#";
        //  Key lookup table (all indecies below should have the same indexes in all lists and should be kept in sync)
        private Dictionary<Type, List<string>> keys;
        // This is a special, unshuffled table for our keys -> used for something that behaves like a dictionary, where we need to know what type the stored key is to retrieve the correct value
        private Dictionary<string, System.Type> _typeLookupTable;
        // To be quicker sometimes we should just use a string convert as PlayerPrefs defaults to writing only based on ~7 or so data-types (some of which could be redundant)
        private readonly bool _onlyUseStrings;
        // To allow for making varying types of PlayerPrefsDB
        private readonly string _prefix;
        private readonly Dictionary<System.Type, string> KEYSTORAGE_KEYS = new Dictionary<System.Type, string>
        {
            { typeof(float), KEY_FLOAT_KEYS },
            { typeof(int), KEY_INT_KEYS },
            { typeof(string), KEY_STRING_KEYS },
            { typeof(bool), KEY_BOOL_KEYS },
            { typeof(long), KEY_LONG_KEYS }
        };
        #region Broadcaster
        private EventBroadcaster<object> _broadcaster = new EventBroadcaster<object>();
        #endregion

        public PlayerPrefsDB(bool onlyUseStrings = false, string prefix = "")
        {
            _onlyUseStrings = onlyUseStrings;
            _prefix = prefix;

            keys = new Dictionary<Type, List<string>>();
            keys[typeof(int)] = new List<string>();
            keys[typeof(long)] = new List<string>();
            keys[typeof(float)] = new List<string>();
            keys[typeof(string)] = new List<string>();
            keys[typeof(bool)] = new List<string>();

            _typeLookupTable = new Dictionary<string, System.Type>();
            ReadKeys();
        }

        private void ReadKeys()
        {
            // Read all back stored special keys...
            foreach (System.Type type in KEYSTORAGE_KEYS.Keys)
            {
                if (PlayerPrefs.HasKey(_prefix + KEYSTORAGE_KEYS[type]))
                {
                    // The over-arching string that contains all keys of this type
                    string[] collectedKeysUnsplit = PlayerPrefs.GetString(_prefix + KEYSTORAGE_KEYS[type]).Split(new string[]{DELIMETER}, System.StringSplitOptions.RemoveEmptyEntries);

                    // Add all new ones...
                    foreach (string storedKey in collectedKeysUnsplit)
                    {
                        string prefsKey = storedKey;
                        if (storedKey.Contains(TYPE_DELIMETER)) // We have an object definition within this key, lets deal with it!
                        {
                            object reconstitutedObject = DeserializeObject(storedKey);
                            if (reconstitutedObject == null)
                            {
                                continue;
                            }
                            prefsKey = ConvertObjectToString(reconstitutedObject);
                        }

                        if (!PlayerPrefs.HasKey(_prefix + prefsKey))
                            continue;
                        // Make sure the keys are not already added (the special keys are from previously built keys)
                        if (!keys[type].Contains(storedKey))
                        {
                            if (!_typeLookupTable.ContainsKey(prefsKey))
                            {
                                _typeLookupTable.Add(prefsKey, type);
                            }
                            keys[type].Add(storedKey);
                        }
                    }
                }
            }
        }

        private void WriteKeys()
        {
            StringBuilder everythingElseKeyStringBuilder = new StringBuilder();
            foreach (string specialKeyKey in KEYSTORAGE_KEYS.Values)
                PlayerPrefs.DeleteKey(_prefix + specialKeyKey);

            foreach (System.Type key in keys.Keys)
            {
                if(keys[key].Count == 0)
                    continue;

                StringBuilder temp = new StringBuilder();
                string delimiter = DELIMETER;
                foreach (string k in keys[key])
                {
                    temp.Append(k + delimiter);
                }
                // If keys contains items, remove last appended DELIMETER from temp...
                temp.Remove(temp.Length - delimiter.Length, delimiter.Length);
                if (KEYSTORAGE_KEYS.ContainsKey(key))
                    PlayerPrefs.SetString(_prefix + KEYSTORAGE_KEYS[key], temp.ToString());
                else
                    everythingElseKeyStringBuilder.Append(temp);
            }

            if (everythingElseKeyStringBuilder.Length > 0)
                UpdatePlayerPrefsStringKVPair(KEYSTORAGE_KEYS[typeof(string)], everythingElseKeyStringBuilder.ToString(), DELIMETER);
        }

        private void UpdatePlayerPrefsStringKVPair(string key, string valueToAdd, string delim = DELIMETER)
        {
            if (!PlayerPrefs.HasKey(_prefix + key) || string.IsNullOrEmpty(PlayerPrefs.GetString(_prefix + key)))
            {
                PlayerPrefs.SetString(_prefix + key, valueToAdd);
            }
            else
            {
                string lastVal = PlayerPrefs.GetString(_prefix + key);
                PlayerPrefs.SetString(_prefix + key, lastVal + delim + valueToAdd);
            }
        }

        private void AddKey(System.Type dataType, object key)
        {
            if (!keys.ContainsKey(dataType))
                keys[dataType] = new List<string>();
            System.Type t = key.GetType();
            string keyToAdd;
            if (t != typeof(string))
            {
                keyToAdd = SerializeObject(key);
            }
            else
            {
                keyToAdd = (string)key;
            }
            if (!keys[dataType].Contains(keyToAdd))
            {
                keys[dataType].Add(keyToAdd);
                _typeLookupTable[ConvertObjectToString(key)] = dataType;
            }
        }

        private System.Type GetTypeForKey(string key)
        {
            if (_typeLookupTable.ContainsKey(key))
                return _typeLookupTable[key];
            foreach (System.Type type in keys.Keys)
            {
                if (keys[type].Contains(key))
                    return type;
            }
            return null;
        }

        #region Impl

        // object is serialized in form {convertedObjAsString_PUTTINGWEIRDTERMHERE_typeOfObjSerialized__PUTANOTHERWEIRDTERMHERE_typeAssemblyQualifiedNameInfo}
        private object DeserializeObject(string objectDefinition)
        {
            string[] segmentedDefinition = objectDefinition.Split(new string[] { TYPE_DELIMETER }, StringSplitOptions.RemoveEmptyEntries);
            string objectConvertedToString = segmentedDefinition[0];
            string objectToSerializeTypeSimple = segmentedDefinition[1];
            string objectToSerializeTypeAssemblyQualifiedInfo = segmentedDefinition[2];

            Type convertedType = Type.GetType(objectToSerializeTypeSimple + ", " + objectToSerializeTypeAssemblyQualifiedInfo);
            try
            {
                TypeConverter convertConverter = TypeDescriptor.GetConverter(convertedType);
                return convertConverter.ConvertFromInvariantString(objectConvertedToString);
            } catch(Exception ex)
            {
                UnityEngine.Debug.LogError("[PlayerPrefsDB] Something went wrong rebuilding our object! Error: '" + ex.Message + "', Stack trace: " + ex.StackTrace);
                return null;
            }
        }

        private string GetTypeAndAssemblyString(Type type)
        {
            return TYPE_DELIMETER + type + TYPE_DELIMETER + type.Assembly.FullName;
        }

        private string SerializeObject(object objToSerialize)
        {
            return ConvertObjectToString(objToSerialize) + GetTypeAndAssemblyString(objToSerialize.GetType());
        }

        // Requires conversion methods for the object type we're attempting to convert
        private string ConvertObjectToString(object objToConvert)
        {
            Type t = objToConvert.GetType();
            // Special case
            if (t == typeof(string))
            {
                return (string)objToConvert;
            }

            TypeConverter convert = TypeDescriptor.GetConverter(t);
            if (convert.CanConvertTo(typeof(string)) && convert.CanConvertFrom(typeof(string)))
            {
                return (string)convert.ConvertTo(objToConvert, typeof(string));
            }

            UnityEngine.Debug.LogError("[PlayerPrefsDB] Converter type: " + convert.GetType() + " is unable to read/write from a string, throwing an exception...");

            string errorMessage = "Can't convert object: '" + objToConvert + "' of type: '" + t + "' to a string, because: ";
            if (!convert.CanConvertTo(typeof(string)))
            {
                errorMessage += "We can't convert it to a string! ";
                if (!convert.CanConvertFrom(typeof(string)))
                {
                    errorMessage += "...nor can we convert it back from a string! ";
                }
            }
            else if (!convert.CanConvertFrom(typeof(string)))
            {
                errorMessage += "We can't convert it back from a string! ";
            }
            throw new System.InvalidOperationException(errorMessage);
        }

        #endregion

        #region IProvider

        // Reloads all keys (in case changes were made after the game launch)
        public void Awake()
        {
            // Reload keys as people might still be adding them
            ReadKeys();
        }

        public void Start()
        {

        }

        public void Destroy() { }

        #endregion

        #region IWDatastore

        public object this[object key]
        {
            // setter
            set
            {
                System.Type t = value.GetType();
                if (t == typeof(int))
                    SetInt(key, (int)value);
                else if (t == typeof(float))
                    SetFloat(key, (float)value);
                else if (t == typeof(bool))
                    SetBool(key, (bool)value);
                else if (t == typeof(long))
                    SetLong(key, (long)value);
                else if (t == typeof(string))
                    SetString(key, value.ToString());
                else
                    SetString(key, SerializeObject(value));
            }
        }

        public void SetFloat(object key, float valueToSet, bool flush = false)
        {
            if (_onlyUseStrings)
            {
                AddKey(typeof(string), key);
                PlayerPrefs.SetString(_prefix + ConvertObjectToString(key), ConvertObjectToString(valueToSet));
            }
            else
            {
                AddKey(typeof(float), key);
                PlayerPrefs.SetFloat(_prefix + ConvertObjectToString(key), valueToSet);
            }

            this.FireListeners(key, valueToSet);
            if (flush)
            {
                PersistData();
            }
        }

        public void SetLong(object key, long valueToSet, bool flush = false)
        {
            // Unfortunately long is greater than the inbuilt value range for both int & float - so we serialize this...
            SetString(key, SerializeObject(valueToSet), flush);
        }

        public void SetInt(object key, int valueToSet, bool flush = false)
        {
            if (_onlyUseStrings)
            {
                AddKey(typeof(string), key);
                PlayerPrefs.SetString(_prefix + ConvertObjectToString(key), ConvertObjectToString(valueToSet));
            }
            else
            {
                AddKey(typeof(int), key);
                PlayerPrefs.SetInt(_prefix + ConvertObjectToString(key), valueToSet);
            }

            this.FireListeners(key, valueToSet);
            
            if (flush)
            {
                PersistData();
            }
        }

        public void SetString(object key, string valueToSet, bool flush = false)
        {
            AddKey(typeof(string), key);
            PlayerPrefs.SetString(_prefix + ConvertObjectToString(key), valueToSet);

            this.FireListeners(key, valueToSet);
            if (flush)
            {
                PersistData();
            }
        }

        public void SetBool(object key, bool valueToSet, bool flush = false)
        {
            if (_onlyUseStrings)
            {
                AddKey(typeof(string), key);
                PlayerPrefs.SetString(_prefix + ConvertObjectToString(key), ConvertObjectToString(valueToSet));
            }
            else
            {
                AddKey(typeof(bool), key);
                PlayerPrefs.SetInt(_prefix + ConvertObjectToString(key), valueToSet ? 1 : 0);
            }

            this.FireListeners(key, valueToSet);
            if (flush)
            {
                PersistData();
            }
        }

        public void Remove(object key)
        {
            // The key lists hold a key that is not a string in its serialized form (see AddKey)
            string keyToRemove = key.GetType() != typeof(string) ? SerializeObject(key) : (string)key;
            foreach (List<string> entry in keys.Values)
            {
                if (entry.Contains(keyToRemove))
                {
                    // Remove key from ALL entries...
                    entry.Remove(keyToRemove);
                }
            }
            _typeLookupTable.Remove(ConvertObjectToString(key));
            PlayerPrefs.DeleteKey(_prefix + ConvertObjectToString(key));
        }

        public object[] GetKeys()
        {
            List<string> collectedStringKeys = new List<string>();
            foreach (List<string> kList in keys.Values)
            {
                collectedStringKeys.AddRange(kList);
            }
            object[] keyObjects = new object[collectedStringKeys.Count];
            for (int i = 0; i < keyObjects.Length; i++)
            {
                if (collectedStringKeys[i].Contains(TYPE_DELIMETER))
                {
                    keyObjects[i] = DeserializeObject(collectedStringKeys[i]);
                }
                else
                {
                    keyObjects[i] = collectedStringKeys[i];
                }
            }
            return keyObjects;
        }

        public void PersistData()
        {
            WriteKeys();
            PlayerPrefs.Save();
        }

        public void DeleteAll()
        {
            foreach (object key in GetKeys())
                PlayerPrefs.DeleteKey(_prefix + ConvertObjectToString(key));
            keys.Clear();
            keys[typeof(int)] = new List<string>();
            keys[typeof(long)] = new List<string>();
            keys[typeof(float)] = new List<string>();
            keys[typeof(string)] = new List<string>();
            keys[typeof(bool)] = new List<string>();
            _typeLookupTable = new Dictionary<string, System.Type>();
            // A prefixed database shares PlayerPrefs with others: it deletes only its own keys and key lists
            if (_prefix.Length > 0)
                WriteKeys();
            else
                PlayerPrefs.DeleteAll();
        }

        #endregion

        #region IRDatastore

        /// <summary>
        /// All in one getter/setter for values, optimized for one-liners and value retrieval (note that you can't send
        /// null for the 2nd argument if getting the value, as there's no type for this operation to get the value from).
        /// </summary>
        public object this[object key, object defaultValue]
        {
            // Since we must set and get in the same method we need to create our value if it doesn't exist and we want to
            // specify a default value other than null..
            get
            {
                if (HasKey(key))
                {
                    System.Type pfType = GetTypeForKey(ConvertObjectToString(key));
                    if (pfType == typeof(int))
                    {
                        if (defaultValue == null)
                            defaultValue = 0;
                        return GetInt(key, (int)defaultValue);
                    }
                    if (pfType == typeof(float))
                    {
                        if (defaultValue == null)
                            defaultValue = 0f;
                        return GetFloat(key, (float)defaultValue);
                    }
                    if (pfType == typeof(bool))
                    {
                        if (defaultValue == null)
                            defaultValue = false;
                        return GetBool(key, (bool)defaultValue);
                    }

                    if (defaultValue == null)
                        defaultValue = string.Empty;
                    string returnValueStr = GetString(key, defaultValue.ToString());
                    if (returnValueStr.Contains(TYPE_DELIMETER))
                    {
                        if (returnValueStr == defaultValue.ToString())
                            return defaultValue;

                        return DeserializeObject(returnValueStr);
                    }
                    // If not (marked appropriately) returned above - we must (thus) be a string
                    return returnValueStr;
                }
                return defaultValue;
            }
        }

        public bool HasKey(object key)
        {
            return PlayerPrefs.HasKey(_prefix + ConvertObjectToString(key));
        }
        
        public float GetFloat(object key, float def)
        {
            if (!HasKey(key))
                return def;
            if (_onlyUseStrings)
            {
                return float.Parse(PlayerPrefs.GetString(_prefix + ConvertObjectToString(key)));
            }
            return PlayerPrefs.GetFloat(_prefix + ConvertObjectToString(key));
        }

        public long GetLong(object key, long def)
        {
            return (long)this[key, def];
        }

        public int GetInt(object key, int def)
        {
            if (!HasKey(key))
                return def;
            if (_onlyUseStrings)
            {
                return int.Parse(PlayerPrefs.GetString(_prefix + ConvertObjectToString(key)));
            }
            return PlayerPrefs.GetInt(_prefix + ConvertObjectToString(key));
        }

        public string GetString(object key, string def)
        {
            if (!HasKey(key))
                return def;
            return PlayerPrefs.GetString(_prefix + ConvertObjectToString(key));
        }

        public bool GetBool(object key, bool def)
        {
            if (!HasKey(key))
                return def;
            if (_onlyUseStrings)
            {
                return bool.Parse(PlayerPrefs.GetString(_prefix + ConvertObjectToString(key)));
            }
            return (PlayerPrefs.GetInt(_prefix + ConvertObjectToString(key)) == 1);
        }

        #endregion

        #region Listenable

        public EventBroadcaster<object> Broadcaster
        {
            get
            {
                return _broadcaster;
            }
        }

        #endregion
    }
}
