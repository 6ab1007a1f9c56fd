/*
 * Wraps one SQLite connection opened from a schema: the constructor builds the connection string
 * from the schema's database name, opens the connection and runs the schema's create commands,
 * closing the connection again if any of them throws. Reads go through Query, which turns each
 * result row into a SqliteQueryResultRow keyed by column descriptors. Writes go through
 * ReplaceRowInTable, ReplaceRowsInTable and DeleteRowInTable, which log a failure and return -1
 * instead of throwing. All of these share the single _connection field, run synchronously on the
 * calling thread, and give up early when that connection is null or closed.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using System.Text;
using UnityEngine;

namespace BrataRen.Framework.Services.SQLite {
    public class SqliteDatabase {
        /// <summary>
        /// Static, so turning it on makes every SqliteDatabase instance check rows and keys against
        /// its schema before writing.
        /// </summary>
        public static bool EnableSchemaValidation = false;

        /// <summary>
        /// Only the validation helpers read this; CreateSchema is run with the schema argument
        /// passed to the constructor.
        /// </summary>
        SqliteSchema _schema;
        string _connectionString;
        SqliteConnection _connection;

        public SqliteDatabase (SqliteSchema schema) {
            _connectionString = SqliteUtilities.GetConnectionString(schema.databaseName);
            // The connection must be open before CreateSchema runs, because every create command
            // is executed on _connection.
            _schema = new SqliteSchema(schema);
            OpenConnection();
            try {
                CreateSchema(schema);
            } catch {
                // Closes the half-initialised connection so a failed schema creation does not
                // leave it open, then rethrows the original exception to the caller.
                CloseConnectionImmediately();
                throw;
            }
        }

        public SqliteConnection Connection {
            get { return _connection; }
        }

        #region Database Connection Methods
        /// <summary>
        /// Reports Closed when no connection object exists, for example after
        /// CloseConnectionImmediately has set _connection to null.
        /// </summary>
        public ConnectionState GetConnectionState() {
            if (_connection != null) {
                return _connection.State;
            }

            return ConnectionState.Closed;
        }

        /// <summary>
        /// Any state other than Closed counts as open here, so Broken or Connecting return true.
        /// </summary>
        public bool IsConnectionOpen() {
            if (_connection == null || _connection.State == ConnectionState.Closed) {
                return false;
            }

            return true;
        }

        // blocking
        public void OpenConnection() {
            // Builds a fresh connection object from the stored connection string each time; the
            // constructor calls this once, and it can be called again after a close.
            _connection = new SqliteConnection(_connectionString);
            _connection.Open();
            Debug.Log("[SQLITE] opened connection to database: " + _connectionString);
        }

        /// <summary>
        /// Returns true only when it actually closed an Open or Broken connection, and false when
        /// there was nothing to close.
        /// </summary>
        public bool TryCloseConnection() {
            if (_connection != null && (_connection.State == ConnectionState.Open || _connection.State == ConnectionState.Broken)) {
                CloseConnectionImmediately();
                return true;
            }

            return false;
        }

        // blocking
        public void CloseConnectionImmediately() {
            // Makes repeated calls harmless: once _connection is null, IsConnectionOpen is false
            // and the method returns without touching it.
            if (!IsConnectionOpen()) {
                return;
            }

            _connection.Close();
            _connection.Dispose();
            _connection = null;
        }
        #endregion

        #region Database Query Methods
        // blocking
        public SqliteQueryResult Query(string query) {
            // A closed connection yields null rather than an empty result, so callers must check
            // for null.
            if (!IsConnectionOpen()) {
                return null;
            }

            var result = new SqliteQueryResult();

            using (SqliteCommand cmd = _connection.CreateCommand()) {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = query;
                using(SqliteDataReader reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        var row = new SqliteQueryResultRow();

                        for (int i = 0; i < reader.FieldCount; ++i) {
                            var fieldName = reader.GetName(i);
                            var fieldType = reader.GetDataTypeName(i);
                            var fieldValue = reader.GetValue(i);
                            // Uses the constructor that takes a native type name, so a declared
                            // type of "INTEGER", "REAL" or "TEXT" maps to Int, Float or String;
                            // any other name logs an error and becomes Undefined.
                            var field = new SqliteField(fieldName, fieldType);
                            // SqliteField does not override Equals or GetHashCode, so each column
                            // gets its own key compared by reference; finding a value by column
                            // name means iterating the keys.
                            row.fields[field] = fieldValue;
                        }

                        result.rows.Add(row);
                    }
                }
            }

            return result;
        }

        // blocking
        public SqliteQueryResult Query(ISqliteCommandBuilder builder) {
            return Query(builder.GetCommandText());
        }

        // blocking
        public SqliteQueryResult QueryTable(ISqliteCommandBuilder builder) {
            // Does exactly what Query(builder) does: runs the builder's command text through the
            // string overload.
            return Query(builder.GetCommandText());
        }
        #endregion

        #region Database Modification Methods
        // blocking
        public int ReplaceRowInTable(string tableName, List<SqliteField> row) {
            if (!IsConnectionOpen()) {
                Debug.LogErrorFormat("[SQLITE] tried to replace row in table {0} but database connection is closed", tableName);
                return -1;
            }

            // The empty check matters because the SQL below reads row[0] without a bounds check.
            if (row == null || row.Count == 0) {
                Debug.LogErrorFormat("[SQLITE] tried to replace row in table {0} but no data was provided", tableName);
                return -1;
            }

            if (EnableSchemaValidation) {
                var schemaValidationMessage = ValidateSchemaTable(tableName, row);
                if (!string.IsNullOrEmpty(schemaValidationMessage)) {
                    Debug.LogError("[SQLITE] INSERT OR REPLACE single row failed -- validation error: " + schemaValidationMessage);
                    return -1;
                }
            }

            using (SqliteCommand cmd = _connection.CreateCommand()) {
                // For fields id and score this builds "INSERT OR REPLACE INTO t (id, score) VALUES
                // (@id, @score);", with the values bound as parameters and only the names placed
                // in the text.
                var sb = new StringBuilder(string.Format("INSERT OR REPLACE INTO {0} (", tableName));

                sb.Append(row[0].name);
                for (var i = 1; i < row.Count; i++) {
                    sb.AppendFormat(", {0}", row[i].name);
                }

                sb.AppendFormat(") VALUES (@{0}", row[0].name);
                for (var i = 1; i < row.Count; i++) {
                    sb.AppendFormat(", @{0}", row[i].name);
                }

                sb.Append(");");

                foreach (var field in row) {
                    // Parameters are added under the bare field name while the SQL refers to
                    // @name; the two must stay in step for the values to bind.
                    cmd.Parameters.AddWithValue(field.name, field.value);
                }

                try {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sb.ToString();
                    var affectedRows = cmd.ExecuteNonQuery();

                    // A single-row insert or replace is expected to report exactly one affected
                    // row; any other count is treated as failure and returns -1.
                    if (affectedRows != 1) {
                        Debug.LogErrorFormat("[SQLITE] Tried to update a row in table {0} but got unexpected result={1}", tableName, affectedRows);
                        return -1;
                    }

                    return affectedRows;

                } catch (System.Exception ex) {
                    Debug.LogException(ex);
                    Debug.LogError("[SQLITE] INSERT command failed, reason=" + ex.Message + ", command=" + sb);
                    return -1;
                }
            }
        }

        // blocking
        public int ReplaceRowsInTable(string tableName, List<List<SqliteField>> rows) {
            if (!IsConnectionOpen()) {
                Debug.LogErrorFormat("[SQLITE] tried to replace rows in table {0} but database connection is closed", tableName);
                return -1;
            }

            // A null rows list is not checked and throws here; an empty list logs an error and
            // returns -1.
            if (rows.Count == 0) {
                Debug.LogErrorFormat("[SQLITE] tried to replace rows in table {0} but no data was provided", tableName);
                return -1;
            }

            // A single row skips the transaction and goes straight to ReplaceRowInTable, which
            // does its own validation.
            if (rows.Count == 1) {
                return ReplaceRowInTable(tableName, rows[0]);
            }

            if (EnableSchemaValidation) {
                // Validates every row before any write, so one bad row aborts the batch before the
                // transaction starts; ReplaceRowInTable then validates each row again when it
                // runs.
                foreach (var row in rows) {
                    var schemaValidationMessage = ValidateSchemaTable(tableName, row);
                    if (!string.IsNullOrEmpty(schemaValidationMessage)) {
                        Debug.LogError("[SQLITE] INSERT OR REPLACE multiple rows failed -- validation error: " + schemaValidationMessage);
                        return -1;
                    }
                }
            }

            SqliteTransaction transaction = null;
            var error = false;
            try {
                // The transaction is begun on the same connection each ReplaceRowInTable command
                // uses, so the per-row writes can be committed or rolled back together.
                transaction = _connection.BeginTransaction();

                for (var rowIndex = 0; rowIndex < rows.Count; ++rowIndex) {
                    var row = rows[rowIndex];
                    // ReplaceRowInTable catches its own exceptions and returns -1, so a failing
                    // row lands here as error rather than in the catch block below; for three rows
                    // where the second fails, the loop stops and the transaction is rolled back.
                    var updateCount = ReplaceRowInTable(tableName, row);
                    if(updateCount != 1) {
                        error = true;
                        break;
                    }
                }

                if (!error) {
                    transaction.Commit();
                }
            } catch (System.Exception ex) {
                Debug.LogException(ex);
                Debug.LogError("SQLITE] INSERT OR REPLACE multiple rows failed with exception: " + ex.Message);
                error = true;
            }

            if (error) {
                if (transaction != null) {
                    try {
                        Debug.LogError("[SQLITE] Transaction failed -- rolling back");
                        transaction.Rollback();
                    } catch (System.Exception rollbackEx) {
                        Debug.LogException(rollbackEx);
                        Debug.LogError("[SQLITE] Rollback failed with exception: " + rollbackEx.Message);
                    } finally {
                        // Disposes the transaction even when Rollback itself throws.
                        transaction.Dispose();
                    }
                }
                return -1;
            }

            transaction.Dispose();
            // On success returns the number of rows written, which equals rows.Count because each
            // row had to affect exactly one row.
            return rows.Count;
        }
        // blocking
        public int DeleteRowInTable(string tableName, SqliteField index) {
            if (!IsConnectionOpen()) {
                Debug.LogErrorFormat("[SQLITE] tried to delete rows in table {0} but database connection is closed", tableName);
                return -1;
            }

            // index itself is dereferenced without a null check; only a null value is turned into
            // a warning and -1.
            if (index.value == null) {
                Debug.LogWarningFormat("[SQLITE]  tried to delete rows in table {0} but no data was provided", tableName);
                return -1;
            }

            if (EnableSchemaValidation) {
                var schemaValidationMessage = ValidateSchemaPrimaryKey(tableName, index);
                if (!string.IsNullOrEmpty(schemaValidationMessage)) {
                    Debug.LogError("[SQLITE] DELETE command failed -- validation error: " + schemaValidationMessage);
                    return -1;
                }
            }

            using (SqliteCommand cmd = _connection.CreateCommand()) {
                // For index name id this yields "DELETE FROM t WHERE id = @id;", with the value
                // bound as the parameter named id.
                var command = string.Format("DELETE FROM {0} WHERE {1} = @{2};", tableName, index.name, index.name);
                cmd.Parameters.AddWithValue(index.name, index.value);

                cmd.CommandType = CommandType.Text;
                cmd.CommandText = command;

                try {
                    var affectedRows = cmd.ExecuteNonQuery();

                    // Zero means no row matched and is returned as a normal result. A count above
                    // 1 means the column matched several rows; those rows are already deleted when
                    // -1 is returned, since there is no transaction.
                    if (affectedRows != 1 && affectedRows != 0) {
                        Debug.LogErrorFormat("[SQLITE] Tried to DELETE a row in table {0} but got unexpected result={1}", tableName, affectedRows);
                        return -1;
                    }

                    return affectedRows;
                } catch (System.Exception ex) {
                    Debug.LogException(ex);
                    Debug.LogError("[SQLITE] DELETE command failed, reason='" + ex.Message + "', command=" + command);
                    return -1;
                }
            }
        }
        #endregion

        #region Private Database Schema Methods
        void CreateSchema(SqliteSchema schema) {
            var commands = schema.GetCreateCommands();

            // Runs the commands one by one in the order the schema returns them; an exception
            // stops the loop and propagates to the constructor, which closes the connection.
            foreach (var command in commands) {
                using (SqliteCommand cmd = _connection.CreateCommand()) {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = command;
                    var rowsAffected = cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns null or an empty string when the row passes, and an error message otherwise; an
        /// unknown table name is itself reported as a failure.
        /// </summary>
        string ValidateSchemaTable(string tableName, List<SqliteField> fields) {
            var table = _schema.GetTable(tableName);
            if (table == null) {
                return string.Format("[SQLITE] schema validation failed: table {0} not found in database {1}", tableName, _schema.databaseName);
            }
            return table.ValidateSchema(fields);
        }

        string ValidateSchemaPrimaryKey(string tableName, SqliteField index) {
            var table = _schema.GetTable(tableName);
            if (table == null) {
                return string.Format("[SQLITE] schema validation failed: table {0} not found in database {1}", tableName, _schema.databaseName);
            }
            // Same table lookup as ValidateSchemaTable, but checks a single key field for a delete
            // instead of a whole row.
            return table.ValidatePrimaryKey(index);
        }

        #endregion
    }
}
