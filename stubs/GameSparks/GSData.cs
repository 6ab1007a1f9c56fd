// Stand-in for the GameSparks SDK's data objects (GSData, GSRequestData) and its JSON reader (GSJson):
// a string-keyed dictionary with typed getters, written out as JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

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
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Read(document.RootElement);
            }
        }

        internal static string To(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = Read(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(Read(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    return element.TryGetInt64(out integer) ? (object)integer : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            if (value is GSData)
            {
                value = ((GSData)value).BaseData;
            }
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is int || value is long)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (value is float || value is double || value is decimal)
            {
                writer.WriteNumberValue(Convert.ToDouble(value));
            }
            else if (value is IDictionary<string, object>)
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in (IDictionary<string, object>)value)
                {
                    writer.WritePropertyName(pair.Key);
                    Write(writer, pair.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
    }
}
