/*
 * Builds parameterized DELETE, INSERT and UPDATE commands for either OLE DB or SQL Server, and
 * routes dataset, non-query, reader and scalar calls to the matching provider's static helper. One
 * provider value, set in the constructor, drives every choice. It decides which command and
 * parameter classes are created, which placeholder goes into the SQL text, and which helper class
 * receives a forwarded call. The builders return commands with text and parameters filled in but
 * no connection, so the caller runs them. The forwarding methods cast the interface-typed
 * connection, transaction and parameter arguments to the concrete provider types before passing
 * them on.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;

namespace Util.Data
{
    /// <summary>
    /// This class forwards each call to the OLE DB or SQL Server helper chosen at construction. The
    /// command builders emit bracket-quoted identifiers and the provider's placeholders: the
    /// positional "?" for OLE DB, "@" and the field name for SqlClient.
    /// </summary>
    public sealed class SqlHelper
    {
        /// <summary>
        /// Fixed by the constructor and read by every member. It decides the command class, the
        /// parameter class, the placeholder style and which provider helper receives a forwarded
        /// call.
        /// </summary>
        private DataProviderName _type;

        /// <summary>
        /// No check is made here. A value other than OleDb or SqlClient is accepted, and it shows
        /// up later as an exception from the builders or as a null or -1 result from the forwarding
        /// methods.
        /// </summary>
        public SqlHelper(DataProviderName type)
        {
            _type = type;
        }

        /// <summary>
        /// Creates an empty command of the selected provider. The builders fill in only CommandText
        /// and Parameters, so the caller has to attach a connection, and a transaction if one is in
        /// use, before executing it.
        /// </summary>
        private IDbCommand _newCommand()
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return new OleDbCommand();
                case DataProviderName.SqlClient:
                    return new SqlCommand();
                default:
                    throw new ArgumentOutOfRangeException("DataProviderName", _type, "The only supported values for DataProviderName are OleDB and SqlClient");
            }
        }

        /// <summary>
        /// The name is passed through unchanged. The builders pass the placeholder, so OLE DB's
        /// "?" parameters are matched by position.
        /// </summary>
        private IDataParameter _newParameter(string name, object value)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return new OleDbParameter(name, value);
                case DataProviderName.SqlClient:
                    return new SqlParameter(name, value);
                default:
                    throw new ArgumentOutOfRangeException("DataProviderName", _type, "The only supported values for DataProviderName are OleDB and SqlClient");
            }
        }

        private string _parameterName(string fieldName)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return "?";
                case DataProviderName.SqlClient:
                    return "@" + fieldName;
                default:
                    throw new ArgumentOutOfRangeException("DataProviderName", _type, "The only supported values for DataProviderName are OleDB and SqlClient");
            }
        }

        /// <summary>
        /// Doubles each closing bracket so a name stays inside its bracket quotes: the name a]b
        /// becomes a]]b and is written as [a]]b]. A null name returns null, which AppendFormat
        /// writes as an empty string, giving "[]" in the SQL.
        /// </summary>
        private static string _escapeName(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        /// <summary>
        /// Builds a DELETE whose WHERE clause ANDs one equality test per key column, with one
        /// parameter per column holding the key value. The column order comes from enumerating the
        /// key's Hashtable, so it need not match the order the columns were added in. Text and
        /// parameters come from the same pass, so they still line up.
        /// </summary>
        public IDbCommand CreateDeleteCommand(string tableName, PrimaryKey primaryKey)
        {
            IDbCommand cmd = _newCommand();
            StringBuilder sb = new StringBuilder(800);

            sb.AppendFormat("DELETE FROM [{0}] WHERE", _escapeName(tableName));

            Hashtable pairs = primaryKey.NameValuePairs;
            foreach (string name in pairs.Keys)
            {
                // For OLE DB each placeholder is the positional "?", so the order of the
                // parameters added must match the order of the placeholders in the text. Both come
                // from this same loop, which keeps them aligned.
                sb.AppendFormat(" [{0}] = {1} AND", _escapeName(name), _parameterName(name));
                // The placeholder doubles as the parameter name, so for SqlClient the parameter
                // "@Id" matches the "@Id" in the text. For OLE DB the name "?" carries no meaning
                // and only the position counts.
                cmd.Parameters.Add(_newParameter(_parameterName(name), pairs[name]));
            }

            // remove the trailing "AND"
            sb.Remove(sb.Length - 3, 3);

            // With key columns Id and Rev, the OLE DB text is "DELETE FROM [T] WHERE [Id] = ? AND
            // [Rev] = ? " once the last "AND" is removed. A trailing space is left, which is
            // harmless.
            cmd.CommandText = sb.ToString();
            return cmd;
        }

        public IDbCommand CreateDeleteCommand(string tableName, string primaryKeyFieldName,
                                              object primaryKeyValue)
        {
            PrimaryKey key = new PrimaryKey(primaryKeyFieldName, primaryKeyValue);
            return CreateDeleteCommand(tableName, key);
        }


        /// <summary>
        /// Splits the dictionary into parallel name and value arrays and delegates to the array
        /// overload. Pairing by index relies on Keys and Values enumerating the entries in the same
        /// order, which Hashtable keeps. That enumeration order also fixes the column order of the
        /// INSERT.
        /// </summary>
        public IDbCommand CreateInsertCommand(string tableName, IDictionary nameValuePairs,
                                              bool selectScopeIdentity)
        {
            string[] names = new string[nameValuePairs.Keys.Count];
            object[] values = new object[nameValuePairs.Values.Count];

            // The target array is string[], so a key that is not a string makes this copy fail.
            nameValuePairs.Keys.CopyTo(names, 0);
            nameValuePairs.Values.CopyTo(values, 0);

            return CreateInsertCommand(tableName, names, values, selectScopeIdentity);
        }

        public IDbCommand CreateInsertCommand(string tableName, string[] fieldNames, object[] values, bool selectScopeIdentity)
        {
            IDbCommand cmd = _newCommand();
            var sb = new StringBuilder(800);
            var values_sql = new StringBuilder(800);
            {
                sb.AppendFormat("INSERT INTO [{0}] (", _escapeName(tableName));
                values_sql.Append(" VALUES (");

                // Each pass adds a column, its placeholder and its parameter together, keeping all
                // three in the same order, which OLE DB's positional binding needs.
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    sb.AppendFormat("[{0}],", _escapeName(fieldNames[i]));
                    values_sql.Append(_parameterName(fieldNames[i]) + ",");
                    cmd.Parameters.Add(_newParameter(_parameterName(fieldNames[i]), values[i]));
                }

                // Drops the comma after the last column name before closing the column list.
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");

                // remove the trailing comma and add the closing parenthensis
                values_sql.Remove(values_sql.Length - 1, 1);
                values_sql.Append(")");

                // When requested, a SELECT of SCOPE_IDENTITY() follows the INSERT in the same
                // command text, so the identity value generated by this insert comes back as a
                // one-column result named id. SCOPE_IDENTITY is a SQL Server function, and the
                // text is appended the same way for OLE DB.
                if (selectScopeIdentity)
                {
                    values_sql.Append(" Select Scope_Identity() as id ");
                }

                // The finished OLE DB text has the form "INSERT INTO [T] ([A],[B]) VALUES (?,?)",
                // followed by the identity select when requested.
                sb.Append(values_sql.ToString());

                cmd.CommandText = sb.ToString();
            }

            return cmd;
        }

        /// <summary>
        /// The SET parameters are added before the WHERE parameters because for OLE DB both use
        /// positional "?". Reordering either loop would bind values to the wrong columns.
        /// </summary>
        public IDbCommand CreateUpdateCommand(string tableName, PrimaryKey primaryKey, IDictionary assetProperties)
        {
            IDbCommand cmd = _newCommand();
            StringBuilder sb = new StringBuilder(800);

            sb.AppendFormat("UPDATE [{0}] SET", _escapeName(tableName));

            // One assignment and one parameter per entry, in the dictionary's enumeration order.
            // The comma after the last assignment is removed right after the loop.
            foreach (string name in assetProperties.Keys)
            {
                sb.AppendFormat(" [{0}] = {1},", _escapeName(name), _parameterName(name));
                cmd.Parameters.Add(_newParameter(_parameterName(name), assetProperties[name]));
            }

            // Removes the comma after the last assignment. The key conditions added next each
            // start with their own space, so the text reads "WHERE  [Id]" with two spaces, which
            // SQL ignores.
            sb.Remove(sb.Length - 1, 1);
            sb.AppendFormat(" WHERE ");

            // Key conditions take the same form as in CreateDeleteCommand. With SqlClient,
            // property Name and key Id, the finished text is "UPDATE [T] SET [Name] = @Name WHERE
            // [Id] = @Id ", with parameters @Name then @Id.
            Hashtable pairs = primaryKey.NameValuePairs;
            foreach (string name in pairs.Keys)
            {
                sb.AppendFormat(" [{0}] = {1} AND", _escapeName(name), _parameterName(name));
                cmd.Parameters.Add(_newParameter(_parameterName(name), pairs[name]));
            }

            // remove the trailing "AND"
            sb.Remove(sb.Length - 3, 3);

            cmd.CommandText = sb.ToString();
            return cmd;
        }

        /// <summary>
        /// Single-column key form: wraps the key in a PrimaryKey and delegates, so the dictionary's
        /// entries become the SET list unchanged.
        /// </summary>
        public IDbCommand CreateUpdateCommand(string tableName, string primaryKeyFieldName, object primaryKeyValue, IDictionary nameValuePairs)
        {
            PrimaryKey key = new PrimaryKey(primaryKeyFieldName, primaryKeyValue);
            return CreateUpdateCommand(tableName, key, nameValuePairs);
        }

        /// <summary>
        /// Pairs fieldNames[i] with values[i] in a Hashtable before delegating. Hashtable.Add
        /// throws ArgumentException for a repeated field name and ArgumentNullException for a null
        /// one. The SET order follows the Hashtable's enumeration, not the order of fieldNames.
        /// </summary>
        public IDbCommand CreateUpdateCommand(string tableName, string primaryKeyFieldName, object primaryKeyValue, string[] fieldNames, object[] values)
        {
            var assetProps = new Hashtable();

            for (int i = 0; i < fieldNames.Length; i++)
            {
                assetProps.Add(fieldNames[i], values[i]);
            }

            return CreateUpdateCommand(tableName, primaryKeyFieldName, primaryKeyValue, assetProps);
        }


        /// <summary>
        /// The forwarding methods below share one shape: switch on the provider, cast the interface
        /// arguments to that provider's concrete types, and return the helper's result. A
        /// connection from the other provider fails the cast with InvalidCastException. For a
        /// provider value outside the two cases, execution leaves the switch and the method returns
        /// null instead of throwing.
        /// </summary>
        public DataSet ExecuteDataset(IDbConnection connection, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset((OleDbConnection)connection, commandType, commandText);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset((SqlConnection)connection, commandType, commandText);
            }

            return null;
        }

        /// <summary>
        /// Stored-procedure form: the procedure name and the values go to the provider helper as
        /// given, with no casting of the values. Only the connection is cast.
        /// </summary>
        public DataSet ExecuteDataset(IDbConnection connection, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset(
                            (OleDbConnection)connection, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset(
                            (SqlConnection)connection, spName, parameterValues);
            }

            return null;
        }

        /// <summary>
        /// Transaction form: the transaction is cast to OleDbTransaction or SqlTransaction, so it
        /// has to come from the same provider as the one chosen in the constructor.
        /// </summary>
        public DataSet ExecuteDataset(IDbTransaction transaction, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset(
                            (OleDbTransaction)transaction, commandType, commandText);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset(
                            (SqlTransaction)transaction, commandType, commandText);
            }

            return null;
        }

        /// <summary>
        /// Combines the transaction cast with stored-procedure values passed through unchanged. An
        /// unmatched provider value returns null.
        /// </summary>
        public DataSet ExecuteDataset(IDbTransaction transaction, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset(
                            (OleDbTransaction)transaction, spName,
                            parameterValues);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset(
                            (SqlTransaction)transaction, spName,
                            parameterValues);
            }

            return null;
        }

        /// <summary>
        /// Connection-string form: nothing is cast, so no InvalidCastException can arise here. The
        /// string goes to the chosen provider's helper as is.
        /// </summary>
        public DataSet ExecuteDataset(string connectionString, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset(
                            connectionString, commandType, commandText);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset(
                            connectionString, commandType, commandText);
            }

            return null;
        }

        /// <summary>
        /// Stored procedure by connection string: both the string and the values pass through
        /// uncast.
        /// </summary>
        public DataSet ExecuteDataset(string connectionString, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset(
                            connectionString, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset(
                            connectionString, spName, parameterValues);
            }

            return null;
        }

        /// <summary>
        /// The parameter array is cast as a whole, which succeeds only when the array object itself
        /// is an OleDbParameter[] or SqlParameter[]. An IDataParameter[] fails the cast with
        /// InvalidCastException even if every element has the right provider type. That includes
        /// the array the compiler builds when parameters are listed individually at the call. A
        /// null array passes the cast as null.
        /// </summary>
        public DataSet ExecuteDataset(IDbConnection connection, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset(
                            (OleDbConnection)connection, commandType, commandText,
                            (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset(
                            (SqlConnection)connection, commandType, commandText,
                            (SqlParameter[])commandParameters);
            }

            return null;
        }

        /// <summary>
        /// Applies the same whole-array parameter cast as the connection form, together with the
        /// transaction cast.
        /// </summary>
        public DataSet ExecuteDataset(IDbTransaction transaction, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset(
                            (OleDbTransaction)transaction, commandType, commandText,
                            (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset(
                            (SqlTransaction)transaction, commandType, commandText,
                            (SqlParameter[])commandParameters);
            }

            return null;
        }

        /// <summary>
        /// Only the parameter array is cast here; the connection string passes through.
        /// </summary>
        public DataSet ExecuteDataset(string connectionString, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteDataset(
                            connectionString, commandType, commandText,
                            (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteDataset(
                            connectionString, commandType, commandText,
                            (SqlParameter[])commandParameters);
            }

            return null;
        }

        /// <summary>
        /// Returns the helper's count. For a provider value outside the two cases, the switch is
        /// left and -1 is returned, which can't be told apart from a -1 passed up by the helper.
        /// </summary>
        public int ExecuteNonQuery(IDbConnection connection, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            (OleDbConnection)connection, commandType, commandText);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            (SqlConnection)connection, commandType, commandText);
            }

            return -1;
        }

        /// <summary>
        /// Stored-procedure values pass through uncast; only the connection is cast to the
        /// provider's type.
        /// </summary>
        public int ExecuteNonQuery(IDbConnection connection, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            (OleDbConnection)connection, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            (SqlConnection)connection, spName, parameterValues);
            }

            return -1;
        }

        /// <summary>
        /// Transaction form. The cast ties the transaction to the provider selected in the
        /// constructor, and any other transaction type throws InvalidCastException.
        /// </summary>
        public int ExecuteNonQuery(IDbTransaction transaction, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            (OleDbTransaction)transaction, commandType, commandText);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            (SqlTransaction)transaction, commandType, commandText);
            }

            return -1;
        }

        /// <summary>
        /// Transaction plus stored-procedure values. The values are forwarded uncast, and an
        /// unmatched provider gives -1.
        /// </summary>
        public int ExecuteNonQuery(IDbTransaction transaction, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            (OleDbTransaction)transaction, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            (SqlTransaction)transaction, spName, parameterValues);
            }

            return -1;
        }

        /// <summary>
        /// Connection-string form with no casts. The result is the helper's count, or -1 for an
        /// unmatched provider.
        /// </summary>
        public int ExecuteNonQuery(string connectionString, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            connectionString, commandType, commandText);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            connectionString, commandType, commandText);
            }

            return -1;
        }

        public int ExecuteNonQuery(string connectionString, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            connectionString, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            connectionString, spName, parameterValues);
            }

            return -1;
        }

        /// <summary>
        /// The parameter array has to be an OleDbParameter[] or SqlParameter[] object itself, not
        /// just an IDataParameter[] holding elements of that type, or the cast throws.
        /// </summary>
        public int ExecuteNonQuery(IDbConnection connection, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            (OleDbConnection)connection, commandType, commandText,
                            (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            (SqlConnection)connection, commandType, commandText,
                            (SqlParameter[])commandParameters);
            }

            return -1;
        }

        /// <summary>
        /// Casts both the transaction and the whole parameter array, so both have to belong to the
        /// provider chosen in the constructor.
        /// </summary>
        public int ExecuteNonQuery(IDbTransaction transaction, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            (OleDbTransaction)transaction, commandType, commandText,
                            (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            (SqlTransaction)transaction, commandType, commandText,
                            (SqlParameter[])commandParameters);
            }

            return -1;
        }

        /// <summary>
        /// Only the parameter array is cast. -1 comes back for a provider value outside the two
        /// cases.
        /// </summary>
        public int ExecuteNonQuery(string connectionString, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return
                        OleDb.SqlHelper.ExecuteNonQuery(
                            connectionString, commandType, commandText,
                            (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return
                        SqlClient.SqlHelper.ExecuteNonQuery(
                            connectionString, commandType, commandText,
                            (SqlParameter[])commandParameters);
            }

            return -1;
        }

        /// <summary>
        /// Reader forwarding uses the same casts as the dataset methods and returns null when the
        /// provider value matches neither case. The helper's provider-specific reader is returned
        /// typed as IDataReader.
        /// </summary>
        public IDataReader ExecuteReader(IDbConnection connection, CommandType commandType, string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader((OleDbConnection)connection, commandType, commandText);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader((SqlConnection)connection, commandType, commandText);
            }

            return null;
        }

        /// <summary>
        /// Stored-procedure reader: only the connection is cast; the procedure name and values pass
        /// through.
        /// </summary>
        public IDataReader ExecuteReader(IDbConnection connection, string spName, params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader((OleDbConnection)connection, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader((SqlConnection)connection, spName, parameterValues);
            }

            return null;
        }

        /// <summary>
        /// Transaction reader: the transaction has to be the provider's own type for the cast to
        /// succeed.
        /// </summary>
        public IDataReader ExecuteReader(IDbTransaction transaction, CommandType commandType, string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader((OleDbTransaction)transaction, commandType, commandText);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader((SqlTransaction)transaction, commandType, commandText);
            }

            return null;
        }

        public IDataReader ExecuteReader(IDbTransaction transaction, string spName, params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader((OleDbTransaction)transaction, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader((SqlTransaction)transaction, spName, parameterValues);
            }

            return null;
        }

        /// <summary>
        /// Connection-string reader: no casts, and null for an unmatched provider.
        /// </summary>
        public IDataReader ExecuteReader(string connectionString, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader(connectionString, commandType, commandText);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader(connectionString, commandType, commandText);
            }

            return null;
        }

        public IDataReader ExecuteReader(string connectionString, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader(connectionString, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader(connectionString, spName, parameterValues);
            }

            return null;
        }

        /// <summary>
        /// The parameter array cast succeeds only when the array object is the provider's own
        /// parameter array type.
        /// </summary>
        public IDataReader ExecuteReader(IDbConnection connection, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader((OleDbConnection)connection, commandType, commandText,
                        (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader((SqlConnection)connection, commandType, commandText,
                        (SqlParameter[])commandParameters);
            }

            return null;
        }

        public IDataReader ExecuteReader(IDbTransaction transaction, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader((OleDbTransaction)transaction, commandType, commandText,
                        (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader((SqlTransaction)transaction, commandType, commandText,
                        (SqlParameter[])commandParameters);
            }

            return null;
        }

        /// <summary>
        /// Only the parameter array is cast; the connection string passes through unchanged.
        /// </summary>
        public IDataReader ExecuteReader(string connectionString, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteReader(connectionString, commandType, commandText,
                        (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteReader(connectionString, commandType, commandText,
                        (SqlParameter[])commandParameters);
            }

            return null;
        }

        /// <summary>
        /// Returns whatever the helper returns, typed as object. A null here can come from an
        /// unmatched provider value or be passed up from the helper.
        /// </summary>
        public object ExecuteScalar(IDbConnection connection, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar((OleDbConnection)connection, commandType, commandText);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar((SqlConnection)connection, commandType, commandText);
            }

            return null;
        }

        /// <summary>
        /// Stored-procedure scalar: the connection is cast and the values are forwarded uncast.
        /// </summary>
        public object ExecuteScalar(IDbConnection connection, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar((OleDbConnection)connection, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar((SqlConnection)connection, spName, parameterValues);
            }

            return null;
        }

        /// <summary>
        /// Transaction scalar: an unmatched provider returns null without using the transaction.
        /// </summary>
        public object ExecuteScalar(IDbTransaction transaction, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar((OleDbTransaction)transaction, commandType, commandText);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar((SqlTransaction)transaction, commandType, commandText);
            }

            return null;
        }

        public object ExecuteScalar(IDbTransaction transaction, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar((OleDbTransaction)transaction, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar((SqlTransaction)transaction, spName, parameterValues);
            }

            return null;
        }

        /// <summary>
        /// Connection-string scalar with no casts.
        /// </summary>
        public object ExecuteScalar(string connectionString, CommandType commandType,
            string commandText)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar(connectionString, commandType, commandText);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar(connectionString, commandType, commandText);
            }

            return null;
        }

        public object ExecuteScalar(string connectionString, string spName,
            params object[] parameterValues)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar(connectionString, spName, parameterValues);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar(connectionString, spName, parameterValues);
            }

            return null;
        }

        /// <summary>
        /// The whole parameter array is cast, so it has to be created as the provider's own
        /// parameter array type.
        /// </summary>
        public object ExecuteScalar(IDbConnection connection, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar((OleDbConnection)connection, commandType, commandText,
                        (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar((SqlConnection)connection, commandType, commandText,
                        (SqlParameter[])commandParameters);
            }

            return null;
        }

        public object ExecuteScalar(IDbTransaction transaction, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar((OleDbTransaction)transaction, commandType, commandText,
                        (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar((SqlTransaction)transaction, commandType, commandText,
                        (SqlParameter[])commandParameters);
            }

            return null;
        }

        /// <summary>
        /// Only the parameter array is cast. Null is returned when the provider value matches
        /// neither case.
        /// </summary>
        public object ExecuteScalar(string connectionString, CommandType commandType,
            string commandText, params IDataParameter[] commandParameters)
        {
            switch (_type)
            {
                case DataProviderName.OleDb:
                    return OleDb.SqlHelper.ExecuteScalar(connectionString, commandType, commandText,
                        (OleDbParameter[])commandParameters);
                case DataProviderName.SqlClient:
                    return SqlClient.SqlHelper.ExecuteScalar(connectionString, commandType, commandText,
                        (SqlParameter[])commandParameters);
            }

            return null;
        }
    }
}
