/*
 * Holds one row returned by SqliteDatabase.Query, mapping each column descriptor to the value the
 * reader gave for it.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Services.SQLite {
    public class SqliteQueryResultRow {
        /// <summary>
        /// Keys are compared by reference, so a new SqliteField with the same name will not find an
        /// entry.
        /// </summary>
        public readonly Dictionary<SqliteField, object> fields = new Dictionary<SqliteField, object>();
    }
}
