/*
 * Describes one column: a name, one of the Int, Float or String types (or Undefined), and an
 * optional value, with conversions between those types and the SQLite declared type names INTEGER,
 * REAL and TEXT. Queries build one per column from the reader's type name, and writes pass lists
 * of them as rows.
 */
using UnityEngine;

namespace BrataRen.Framework.Services.SQLite {
    [System.Serializable]
    public class SqliteField
    {
        public string name;
        public SqliteFieldType type;
        public object value;

        public SqliteField(string fieldName, SqliteFieldType fieldType, object fieldValue = null) {
            name = fieldName;
            type = fieldType;
            value = fieldValue;
        }

        public SqliteField(string fieldName, string nativeType, object fieldValue = null) {
            name = fieldName;
            type = GetFieldTypeFromNativeType(nativeType);
            value = fieldValue;
        }

        /// <summary>
        /// For String, Int and Float the value is read back through the typed getters, so a null
        /// value throws NullReferenceException (String) or NullReferenceException on unboxing (Int,
        /// Float), and a boxed value of another type throws InvalidCastException.
        /// </summary>
        public SqliteField(SqliteField copyField) {
            name = copyField.name.ToString();
            type = copyField.type;

            switch(copyField.type) {
                case SqliteFieldType.String:
                    value = copyField.GetStringValue();
                    break;
                case SqliteFieldType.Int:
                    value = copyField.GetIntValue();
                    break;
                case SqliteFieldType.Float:
                    value = copyField.GetFloatValue();
                    break;
                default:
                    value = copyField.value;
                    break;
            }
        }

        public string sqliteNativeType {
            get { return GetNativeTypeFromFieldType(type); }
        }

        public string GetStringValue() {
            return value.ToString();
        }

        public int GetIntValue() {
            // An unboxing cast: it succeeds only when the stored object is a boxed int; a boxed
            // long or double throws InvalidCastException.
            return (int)value;
        }

        public float GetFloatValue() {
            return (float)value;
        }

        static string GetNativeTypeFromFieldType(SqliteFieldType type) {
            switch (type) {
                case SqliteFieldType.Int: return "INTEGER";
                case SqliteFieldType.Float: return "REAL";
                case SqliteFieldType.String: return "TEXT";
            }

            Debug.LogError("[SQLITE] Tried to get undefined SQLite field type=" + type);
            // Undefined, or any other type value, logs an error and returns the text "UNDEFINED"
            // instead of throwing.
            return "UNDEFINED";
        }

        static SqliteFieldType GetFieldTypeFromNativeType(string nativeType) {
            // Matching is exact and case-sensitive, so "integer" or "INT" fall through to
            // Undefined.
            switch (nativeType) {
                case "INTEGER": return SqliteFieldType.Int;
                case "REAL": return SqliteFieldType.Float;
                case "TEXT": return SqliteFieldType.String;
            }

            Debug.LogError("[SQLITE] Tried to get undefined SQLite field type=" + nativeType);
            return SqliteFieldType.Undefined;
        }
    }
}
