// Stand-in for the GameSparks SDK's data objects (GSData, GSRequestData) and its JSON reader (GSJson):
// a string-keyed dictionary with typed getters, written out as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace GameSparks.Core
{
    public class GSData
    {
        private readonly IDictionary<string, object> _data;

        public GSData()
            : this(new Dictionary<string, object>())
        {
        }

        public GSData(IDictionary<string, object> data)
        {
            _data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> BaseData
        {
            get { return _data; }
        }

        public string JSON
        {
            get { return GSJson.To(_data); }
        }

        public bool ContainsKey(string key)
        {
            return _data.ContainsKey(key);
        }

        public string GetString(string key)
        {
            object value = Get(key);
            if (value == null || value is string)
            {
                return (string)value;
            }
            return value is IConvertible ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        public bool? GetBoolean(string key)
        {
            object value = Get(key);
            return value is bool ? (bool?)(bool)value : null;
        }

        public int? GetInt(string key)
        {
            object value = Get(key);
            return IsNumber(value) ? (int?)Convert.ToInt32(value, CultureInfo.InvariantCulture) : null;
        }

        public double? GetDouble(string key)
        {
            object value = Get(key);
            return IsNumber(value) ? (double?)Convert.ToDouble(value, CultureInfo.InvariantCulture) : null;
        }

        public GSData GetGSData(string key)
        {
            return AsGSData(Get(key));
        }

        public List<GSData> GetGSDataList(string key)
        {
            IList list = Get(key) as IList;
            if (list == null)
            {
                return null;
            }
            List<GSData> result = new List<GSData>();
            foreach (object item in list)
            {
                result.Add(AsGSData(item));
            }
            return result;
        }

        private object Get(string key)
        {
            object value;
            return key != null && _data.TryGetValue(key, out value) ? value : null;
        }

        private static GSData AsGSData(object value)
        {
            if (value is GSData)
            {
                return (GSData)value;
            }
            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            return dictionary != null ? new GSData(dictionary) : null;
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is double || value is float || value is decimal;
        }
    }

    /// <summary>
    /// The body is empty in this stub. The GameSparks SDK's GSRequestData has Add methods, such as
    /// AddString and AddNumber, for building request data.
    /// </summary>
    public class GSRequestData : GSData
    {
    }

    public static class GSJson
    {
        /// <summary>
        /// Reads JSON into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or null.
        /// </summary>
        public static object From(string json)
        {
            return Facebook.MiniJSON.Json.Deserialize(json);
        }

        internal static string To(object value)
        {
            return Facebook.MiniJSON.Json.Serialize(value);
        }
    }
}
