using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Veldetix.Util.Data
{
	/// <summary>
	/// Summary description for SqlHelper.
	/// </summary>
	public class SqlHelper
	{
		#region Private Members
		// stores what implementation we are to use
		private DataProviderName _type;
		#endregion
		#region constructors
		/// <summary>
		/// The provider chosen here is fixed for the life of the instance. Every builder and
		/// Execute method switches on it, so one instance always produces and runs commands for a
		/// single provider.
		/// </summary>
		public SqlHelper(DataProviderName type)
		{
			_type = type;
		}
		#endregion
		#region Private functions
		/// <summary>
		/// Creates an empty command of the provider's concrete type. The builders add parameters to
		/// it, and its concrete type has to match the parameter objects made by _newParameter.
		/// </summary>
		private IDbCommand _newCommand()
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return new OleDbCommand();

				case DataProviderName.SqlClient:
					return new SqlCommand();

				default:
					// Builders fail fast on an unknown provider. The Execute methods instead
					// return null or -1 for the same case.
					throw new ArgumentOutOfRangeException("DataProviderName",_type,"The only supported values for DataProviderName are OleDB and SqlClient");
			}
		}

		/// <summary>
		/// The parameter type has to match the command type from _newCommand. A provider command
		/// accepts only parameters of its own type.
		/// </summary>
		private IDataParameter _newParameter(string name, object value)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return new OleDbParameter(name,value);

				case DataProviderName.SqlClient:
					return new SqlParameter(name,value);

				default:
					throw new ArgumentOutOfRangeException("DataProviderName",_type,"The only supported values for DataProviderName are OleDB and SqlClient");
			}
		}

		private static OleDbParameter[] _toOleDbParameters(IDataParameter[] commandParameters)
		{
			if((commandParameters == null) || (commandParameters is OleDbParameter[]))
				return (OleDbParameter[])commandParameters;
			OleDbParameter[] result = new OleDbParameter[commandParameters.Length];
			Array.Copy(commandParameters,result,commandParameters.Length);
			return result;
		}

		private static SqlParameter[] _toSqlParameters(IDataParameter[] commandParameters)
		{
			if((commandParameters == null) || (commandParameters is SqlParameter[]))
				return (SqlParameter[])commandParameters;
			SqlParameter[] result = new SqlParameter[commandParameters.Length];
			Array.Copy(commandParameters,result,commandParameters.Length);
			return result;
		}

		private string _parameterName(string fieldName)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					// Every OleDb parameter gets the name "?". The only rule that keeps values
					// lined up is that parameters are added in the same order their placeholders
					// appear in the text.
					return "?";

				case DataProviderName.SqlClient:
					// The field name is used as it stands. A field name that is not a valid
					// identifier after "@" gives a parameter name the server cannot parse.
					return "@" + fieldName;

				default:
					throw new ArgumentOutOfRangeException("DataProviderName",_type,"The only supported values for DataProviderName are OleDB and SqlClient");
			}
		}
		#endregion
		#region Utility Functions
		/// <summary>
		/// Builds a SQL DELETE Command base on the table and primary key supplied
		/// </summary>
		/// <param name="tableName">Name of the table to perform the delete</param>
		/// <param name="primaryKey">PrimaryKey object containing the name-value pair of the primary key(s)</param>
		/// <returns>An IDbCommand that has been initialized as a SqlDelete command</returns>
		public IDbCommand CreateDeleteCommand(string tableName,PrimaryKey primaryKey)
		{
			// Builds one equality test per primary key entry, joined with AND. For keys Id and Ver
			// on SqlClient the text is "DELETE FROM [T] WHERE  [Id] = @Id  AND  [Ver] = @Ver ".
			IDbCommand cmd = _newCommand();

			string delSQL = "DELETE FROM [" + tableName + "] WHERE ";
			string delParam;
			int counter=0;

			// The clause text and the parameters are built in the same pass over the keys. That
			// keeps placeholder order and parameter order the same, which OleDb's positional "?"
			// requires.
			foreach(string key in primaryKey.NameValuePairs.Keys)
			{
				delParam = _parameterName(key);
				delSQL += " [" + key + "] = " + delParam + " ";
				// AND is added after every key except the last, so the clause never ends with a
				// dangling AND. With a single key no AND is written.
				if(counter < (primaryKey.NameValuePairs.Keys.Count -1))
					delSQL += " AND ";
				// The value is looked up by key inside the same iteration, so each parameter
				// always carries the value of the key just written into the text.
				IDataParameter sqlParam = this._newParameter(delParam,primaryKey.NameValuePairs[key]);
				cmd.Parameters.Add(sqlParam);
				counter++;
			}
			cmd.CommandText = delSQL;
			return cmd;
		}

		/// <summary>
		/// Builds a SQL DELETE Command based on table and primary key information suppled
		/// </summary>
		/// <param name="tableName">Name of the table to perform the delete</param>
		/// <param name="primaryKeyFieldName">Name of the primary key of the table</param>
		/// <param name="primaryKeyValue">Value of the primary key to identify record to be deleted</param>
		/// <returns>An IDbCommand that has been initialized as a SqlDelete command</returns>
		public IDbCommand CreateDeleteCommand(string tableName,string primaryKeyFieldName,object primaryKeyValue)
		{
			// Wraps a single key name and value so single-key and composite-key deletes share one
			// builder.
			PrimaryKey primaryKey = new PrimaryKey(primaryKeyFieldName,primaryKeyValue);
			return CreateDeleteCommand(tableName,primaryKey);
		}
		
		/// <summary>
		/// Builds a SQL INSERT Command based upon the table and value information passed.
		/// </summary>
		/// <param name="tableName">Name of the table</param>
		/// <param name="nameValuePairs">
		/// Generic IDictionary (i.e. Hashtable) of name-value pairs that contain the 
		/// Field Names as the Keys and the Values as the values of the insert statement
		/// </param>
		/// <param name="selectScopeIdentity">
		/// If on MSSQL, provides a mechanism to automatically retrieve the ID of the inserted row
		/// </param>
		/// <returns>An IDbCommand that has been initialized as a SqlInsert command</returns>
		public IDbCommand CreateInsertCommand(string tableName,IDictionary nameValuePairs, bool selectScopeIdentity)
		{
			// Both arrays are sized from the dictionary's count, so they always have the same
			// length.
			string[] fieldNames = new string[nameValuePairs.Keys.Count];
			object[] values = new object[nameValuePairs.Values.Count];

			// Relies on Keys and Values enumerating in matching order, as Hashtable does. If they
			// did not, each field would be paired with another field's value.
			nameValuePairs.Keys.CopyTo(fieldNames,0);
			nameValuePairs.Values.CopyTo(values,0);
			return CreateInsertCommand(tableName,fieldNames,values,selectScopeIdentity);
		}

		/// <summary>
		/// Builds a SQL INSERT Command based upon the table and value information passed.
		/// </summary>
		/// <param name="tableName">Name of the table</param>
		/// <param name="fieldNames">Collection of fieldnames</param>
		/// <param name="values">Collection of values</param>
		///<param name="selectScopeIdentity">
		/// If on MSSQL, provides a mechanism to automatically retrieve the ID of the inserted row
		/// </param>
		/// <returns>An IDbCommand that has been initialized as a SqlInsert command</returns>
		public IDbCommand CreateInsertCommand(string tableName, string[] fieldNames, object[] values, bool selectScopeIdentity)
		{
            // Builds the column list and the placeholder list together, in one pass over the
            // fields. On SqlClient, fields A and B give "INSERT INTO [T] ( [A], [B] ) VALUES ( @A,
            // @B ) ".
            IDbCommand cmd = _newCommand();
			string sqlCommand = "INSERT INTO [" + tableName + "] ( " ;
			string sqlFields="";
			string sqlValues="";
			string spacer;
			string parameterName;

			// Loops over fieldNames, so values must have at least as many entries. A shorter
			// values array throws IndexOutOfRangeException. Extra values are ignored.
			for(int i=0;i<fieldNames.Length;i++)
			{
				spacer = "";
				// The separator goes after every element except the last. The same spacer is
				// applied to both lists, so columns and placeholders always stay the same count.
				if(i < (fieldNames.Length-1))
					spacer += ", ";
				sqlFields += "[" + fieldNames[i] + "]" + spacer;
				parameterName = _parameterName(fieldNames[i]);
				sqlValues += parameterName + spacer;
				// Parameters are added in field order, which is the order of the placeholders in
				// VALUES. This matters for OleDb, where "?" binds by position.
				IDataParameter param = _newParameter(parameterName,values[i]);
				cmd.Parameters.Add(param);
			}
			sqlCommand += sqlFields + " ) VALUES ( " + sqlValues + " ) " ;
			// Adds a second statement to the same batch, so running the command as a query returns
			// the new row's identity in a column named id. Scope_Identity is SQL Server syntax, so
			// this flag only makes sense with SqlClient.
			if(selectScopeIdentity)
				sqlCommand += " Select Scope_Identity() as id ";
			cmd.CommandText = sqlCommand;
			return cmd;
		}

		/// <summary>
		/// Builds a SQL SELECT * Command based on the table name supplied.
		/// </summary>
		/// <param name="tableName">Name of the table to select from.</param>
		/// <returns>An IDbCommand that has been initialized as a Select command</returns>
		public IDbCommand CreateSelectCommand(string tableName)
		{
			// Passing null for both key name and value gives a SELECT with no WHERE clause, so
			// every row of the table is returned.
			return CreateSelectCommand(tableName,null,null);
		}

		/// <summary>
		/// Builds a SQL SELECT * Command based on the table name and primary key supplied.
		/// </summary>
		/// <param name="tableName">Name of the table to select from.</param>
		/// <param name="primaryKeyFieldName">Name of the primary key.</param>
		/// <param name="primaryKeyValue">Value of the primary key for the record for select.</param>
		/// <returns>An IDbCommand that has been initialized as a Select command</returns>
		public IDbCommand CreateSelectCommand(string tableName,string primaryKeyFieldName,object primaryKeyValue)
		{
			// A null field list selects all columns with "*".
			return CreateSelectCommand(tableName,primaryKeyFieldName,primaryKeyValue,null);
		}

		/// <summary>
		/// Builds a SQL SELECT * Command based on the table name supplied.
		/// </summary>
		/// <param name="tableName">Name of the table to select from.</param>
		/// <param name="primaryKeyFieldName">Name of the primary key.</param>
		/// <param name="primaryKeyValue">Value of the primary key for the record for select.</param>
		/// <param name="fieldNames">An array of field names to limit the "Select" to specifc columns</param>
		/// <returns>An IDbCommand that has been initialized as a Select command</returns>
		public IDbCommand CreateSelectCommand(string tableName,string primaryKeyFieldName,object primaryKeyValue,string[] fieldNames)
		{
			// Null or empty fieldNames selects "*". Otherwise each name is bracketed and comma
			// separated, so fields A and B give "SELECT [A] , [B]  FROM [T]".
			string sqlCommand = "SELECT ";
			string sqlFields;
			if((fieldNames==null) || (fieldNames.Length==0))
				sqlFields=" * ";
			else
			{
				sqlFields = "";
				for(int i=0;i<fieldNames.Length;i++)
				{
					sqlFields += "[" + fieldNames[i] + "] ";
					if(i < (fieldNames.Length-1))
						sqlFields += ", ";
				}
			}
			sqlCommand += sqlFields;
			sqlCommand +=" FROM [" + tableName +"]" ;
			string sqlWhere;
			// A null or empty key name means no WHERE clause and no parameter. In that case
			// primaryKeyValue is ignored.
			if((primaryKeyFieldName==null) || (primaryKeyFieldName.Length==0))
				sqlWhere="";
			else
				sqlWhere=" WHERE [" + primaryKeyFieldName + "] = " + _parameterName(primaryKeyFieldName);
			sqlCommand +=sqlWhere;
			IDbCommand cmd = _newCommand();
			cmd.CommandText = sqlCommand;
			// This test has to match the one used to build the WHERE clause. The command then has
			// exactly one parameter when it has a placeholder, and none otherwise.
			if((primaryKeyFieldName!=null) && (primaryKeyFieldName.Length>0))
			{
				// A null primaryKeyValue is bound as a null object. Whether the provider sends it
				// as SQL NULL is up to the provider. "= NULL" does not match rows in standard SQL.
				IDataParameter param = _newParameter(_parameterName(primaryKeyFieldName),primaryKeyValue);
				cmd.Parameters.Add(param);
			}
			return cmd;
		}

		/// <summary>
		/// Builds a SQL UPDATE Command based on the information supplied.
		/// </summary>
		/// <param name="tableName">Name of the table to udpate.</param>
		/// <param name="primaryKeyFieldName">Name of the primary key.</param>
		/// <param name="primaryKeyValue">Value of the primary key.</param>
		/// <param name="fieldNames">Array of the field names of the columns to update.</param>
		/// <param name="values">Array of the values to update.</param>
		/// <returns>An IDbCommand that has been initialized as an Update command</returns>
		public IDbCommand CreateUpdateCommand(string tableName,string primaryKeyFieldName,object primaryKeyValue,string[] fieldNames, object[] values)
		{
			// Copies the parallel arrays into a Hashtable so the dictionary overload does the
			// building. Hashtable.Add throws ArgumentException if a field name appears twice.
			// Loops over fieldNames, so a shorter values array throws IndexOutOfRangeException.
			Hashtable nameValuePairs = new Hashtable(); 
			for(int i=0;i<fieldNames.Length;i++)
				nameValuePairs.Add(fieldNames[i],values[i]);
			// Hashtable enumeration order is not the input order. The SET clause therefore may
			// list the fields in a different order than the arrays, but each placeholder still
			// follows its own parameter.
			return CreateUpdateCommand(tableName,primaryKeyFieldName,primaryKeyValue,nameValuePairs);
		}

		/// <summary>
		/// Builds a SQL UPDATE Command based on the information supplied.
		/// </summary>
		/// <param name="tableName">Name of the table to udpate.</param>
		/// <param name="primaryKeyFieldName">Name of the primary key.</param>
		/// <param name="primaryKeyValue">Value of the primary key.</param>
		/// <param name="nameValuePairs">A generic IDictionary (i.e. Such as a Hashtable) that contains the field names as Keys with the values as the Values.</param>
		/// <returns>An IDbCommand that has been initialized as an Update command</returns>
		public IDbCommand CreateUpdateCommand(string tableName,string primaryKeyFieldName,object primaryKeyValue,IDictionary nameValuePairs)
		{
			// Wraps the single key so the composite-key builder can be reused.
			PrimaryKey primaryKey = new PrimaryKey(primaryKeyFieldName,primaryKeyValue);
			return CreateUpdateCommand(tableName,primaryKey,nameValuePairs);
		}

		/// <summary>
		/// Builds a SQL UPDATE Command based on the information supplied.
		/// </summary>
		/// <param name="tableName">Name of the table to udpate.</param>
		/// <param name="primaryKey">PrimaryKey object containing the name-value pair of the primary key(s)</param>
		/// <param name="nameValuePairs">Generic IDictionary (i.e. Such as a Hashtable) that contains the field names as Keys with the values as the Values.</param>
		/// <returns>An IDbCommand that has been initialized as an Update command</returns>
		public IDbCommand CreateUpdateCommand(string tableName,PrimaryKey primaryKey, IDictionary nameValuePairs)
		{
			// The SET parameters must be added before the WHERE parameters, because that is their
			// order in the text. OleDb binds each "?" by position, so swapping the two loops would
			// put update values into the key test.
			IDbCommand cmd = _newCommand();

			// The key names and values are copied into parallel arrays. This relies on Keys and
			// Values of the key's dictionary enumerating in the same order.
			string[] primaryKeyFieldNames = new string[primaryKey.NameValuePairs.Keys.Count];
			object[] primaryKeyValues = new object[primaryKey.NameValuePairs.Values.Count];
			
			primaryKey.NameValuePairs.Keys.CopyTo(primaryKeyFieldNames,0);
			primaryKey.NameValuePairs.Values.CopyTo(primaryKeyValues,0);

			// This relies on the same matching Keys and Values order for the fields being updated.
			string[] fieldNames = new string[nameValuePairs.Keys.Count];
			object[] values = new object[nameValuePairs.Values.Count];

			nameValuePairs.Keys.CopyTo(fieldNames,0);
			nameValuePairs.Values.CopyTo(values,0);

			string sqlCommand = "UPDATE [" + tableName + "] SET " ;
			int counter=0;
			// For fields A and B with key Id on SqlClient, the two loops give "UPDATE [T] SET [A]
			// = @A, [B] = @B WHERE  [Id] = @Id".
			for(counter=0;counter<fieldNames.Length;counter++)
			{
				sqlCommand += "[" + fieldNames[counter] + "] = " + _parameterName(fieldNames[counter]) ;
				// A comma goes between assignments but not after the last one, so the text
				// reaching " WHERE " never has a trailing comma.
				if(counter < (fieldNames.Length-1))
					sqlCommand += ", ";
				// The placeholder name is computed again here. It must equal the one written into
				// the text, which holds because _parameterName depends only on the field name and
				// the provider.
				IDataParameter param = _newParameter(_parameterName(fieldNames[counter]),values[counter]);
				cmd.Parameters.Add(param);
			}
			sqlCommand += " WHERE " ;
			
			// Composite keys are joined with AND, the same way as in CreateDeleteCommand.
			for(counter=0;counter<primaryKeyFieldNames.Length;counter++)
			{
				sqlCommand += " [" + primaryKeyFieldNames[counter] + "] = " + _parameterName(primaryKeyFieldNames[counter]) ;
				if(counter < (primaryKeyFieldNames.Length-1))
					sqlCommand += " AND ";
				// Key parameters come after all the SET parameters, matching their place at the
				// end of the text.
				IDataParameter param = _newParameter(_parameterName(primaryKeyFieldNames[counter]),primaryKeyValues[counter]);
				cmd.Parameters.Add(param);
			}
			cmd.CommandText = sqlCommand;
			return cmd;
		}
		#endregion
		#region ExecuteDataset
		/// <summary>
		/// Execute a SqlCommand (that returns a resultset) against the database specified in the connection string 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(connString, CommandType.StoredProcedure, "PublishOrders", new IDataParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText)
		{
			// Every Execute method forwards to the provider-specific SqlHelper chosen by _type. An
			// unsupported provider is not an error here: DataSet, reader and scalar calls return
			// null, and non-query calls return -1.
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset(connectionString,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset(connectionString,commandType,commandText);

				default:
					return null;
			}
		}


		/// <summary>
		/// Execute a SqlCommand (that returns a resultset) against the database specified in the connection string 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(connString, CommandType.StoredProcedure, "PublishOrders", new IDataParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					// The array is copied into OleDbParameter[] or SqlParameter[], so an array
					// created as IDataParameter[], which is what the compiler makes when separate
					// arguments are passed to params, works too; each element must be of the right
					// type. A null array stays null.
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset(connectionString, commandType, commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset(connectionString, commandType, commandText,_toSqlParameters(commandParameters));

				default:
					return null;
			}
		}

 
		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns a resultset) against the database specified in the connection string 
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(connString, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(string connectionString, string spName,params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					// The values are passed as an object array, so no cast applies here. Matching
					// them to the stored procedure's parameters is left to the provider helper.
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset(connectionString,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset(connectionString,spName,parameterValues);

				default:
					return null;
			}
		}

		
		/// <summary>
		/// Execute a SqlCommand (that returns a resultset) against the specified SqlConnection 
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="connection">A valid open SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(IDbConnection connection, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					// The connection must be the concrete type of the configured provider. An
					// OleDbConnection given to a SqlClient instance, or the other way round,
					// throws InvalidCastException before any database work.
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset((OleDbConnection)connection,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset((SqlConnection)connection,commandType,commandText);

				default:
					return null;
			}
		}


		/// <summary>
		/// Execute a SqlCommand (that returns a resultset) against the specified SqlConnection 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(connString, CommandType.StoredProcedure, "PublishOrders", new IDataParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connection">A valid open SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(IDbConnection connection, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					// The connection and each parameter are cast, and either cast can throw
					// InvalidCastException if it does not match the provider set in the
					// constructor.
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset((OleDbConnection)connection, commandType, commandText, _toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset((SqlConnection)connection, commandType, commandText, _toSqlParameters(commandParameters));

				default:
					return null;
			}
		}

		
		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns a resultset) against the specified SqlConnection 
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(conn, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="connection">A valid open SqlConnection</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(IDbConnection connection, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset((OleDbConnection)connection,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset((SqlConnection)connection,spName,parameterValues);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand (that returns a resultset) against the specified SqlTransaction
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(IDbTransaction transaction, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					// The transaction must be the concrete transaction type of the configured
					// provider, or this cast throws InvalidCastException.
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset((OleDbTransaction)transaction,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset((SqlTransaction)transaction,commandType,commandText);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand (that returns a resultset) against the specified SqlTransaction
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(connString, CommandType.StoredProcedure, "PublishOrders", new IDataParameter("@prodid", 24));
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(IDbTransaction transaction, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset((OleDbTransaction)transaction,commandType,commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset((SqlTransaction)transaction,commandType,commandText,_toSqlParameters(commandParameters));

				default:
					return null;
			}
		}

		
		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns a resultset) against the specified
		/// SqlTransaction using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  DataSet ds = ExecuteDataset(trans, "GetOrders", 24, 36);
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>A dataset containing the resultset generated by the command</returns>
		public DataSet ExecuteDataset(IDbTransaction transaction, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteDataset((OleDbTransaction)transaction,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteDataset((SqlTransaction)transaction,spName,parameterValues);

				default:
					return null;
			}
		}
		#endregion
		#region ExecuteNonQuery
		/// <summary>
		/// Execute a SqlCommand (that returns no resultset) against the database specified in the connection string 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders", new IDataParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery(connectionString, commandType, commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery(connectionString, commandType, commandText);

				default:
					// -1 here means the provider was unsupported, not that a statement ran. The
					// provider helpers return a row count in the other cases.
					return -1;
			}
		}

		/// <summary>
		/// Execute a SqlCommand (that returns no resultset) against the database specified in the connection string 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders", new IDataParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					// The array is copied into the provider's own parameter array type, so each
					// element must be a parameter of that provider.
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery(connectionString, commandType, commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery(connectionString, commandType, commandText,_toSqlParameters(commandParameters));

				default:
					return -1;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns no resultset) against the database specified in the connection string 
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery(connectionString,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery(connectionString,spName,parameterValues);

				default:
					return -1;
			}
		}

		/// <summary>
		/// Execute a SqlCommand (that returns no resultset) against the specified SqlConnection 
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(IDbConnection connection, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery((OleDbConnection)connection,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery((SqlConnection)connection,commandType,commandText);

				default:
					return -1;
			}
		}

		/// <summary>
		/// Execute a SqlCommand (that returns no resultset) against the specified SqlConnection 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders", new IDataParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(IDbConnection connection, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery((OleDbConnection)connection, commandType, commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery((SqlConnection)connection, commandType, commandText,_toSqlParameters(commandParameters));

				default:
					return -1;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns no resultset) against the specified SqlConnection 
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(IDbConnection connection, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery((OleDbConnection)connection,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery((SqlConnection)connection,spName,parameterValues);

				default:
					return -1;
			}
		}

		/// <summary>
		/// Execute a SqlCommand (that returns no resultset) against the specified SqlTransaction
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(IDbTransaction transaction, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery((OleDbTransaction)transaction,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery((SqlTransaction)transaction,commandType,commandText);

				default:
					return -1;
			}
		}

		/// <summary>
		/// Execute a SqlCommand (that returns no resultset) against the specified SqlTransaction
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, CommandType.StoredProcedure, "PublishOrders", new IDataParameter("@prodid", 24));
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(IDbTransaction transaction, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery((OleDbTransaction)transaction,commandType,commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery((SqlTransaction)transaction,commandType,commandText,_toSqlParameters(commandParameters));

				default:
					return -1;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns no resultset) against the specified
		/// SqlTransaction using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  int result = ExecuteNonQuery(connString, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>An int representing the number of rows affected by the command</returns>
		public int ExecuteNonQuery(IDbTransaction transaction, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteNonQuery((OleDbTransaction)transaction,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteNonQuery((SqlTransaction)transaction,spName,parameterValues);

				default:
					return -1;
			}
		}
		#endregion
		#region ExecuteReader
		/// <summary>
		/// Execute a SqlCommand that returns a resultset against the database specified in the connection string 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			
			switch(_type)
			{
				case DataProviderName.OleDb:
					// The reader comes from the provider helper. Its lifetime and what closes its
					// connection are set there, not in this class.
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader(connectionString,commandType,commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader(connectionString,commandType,commandText,_toSqlParameters(commandParameters));

				default:
					return null;
			}

		}

		/// <summary>
		/// Execute a SqlCommand that returns a resultset against the database specified in the connection string 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader(connectionString,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader(connectionString,commandType,commandText);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns a resultset) against the database specified in the connection string 
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(connString, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader(connectionString,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader(connectionString,spName,parameterValues);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand that returns a resultset against the specified SqlConnection 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(conn, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(IDbConnection connection, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader((OleDbConnection)connection, commandType, commandText, _toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader((SqlConnection)connection, commandType, commandText, _toSqlParameters(commandParameters));

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand that returns a resultset against the specified SqlConnection 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(conn, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(IDbConnection connection, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader((OleDbConnection)connection,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader((SqlConnection)connection,commandType,commandText);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns a resultset) against the specified SqlConnection 
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(conn, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(IDbConnection connection, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader((OleDbConnection)connection,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader((SqlConnection)connection,spName,parameterValues);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand that returns a resultset against the specified SqlTransaction 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(conn, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(IDbTransaction transaction, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader((OleDbTransaction)transaction,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader((SqlTransaction)transaction,commandType,commandText);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand that returns a resultset against the specified SqlTransaction
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(trans, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(IDbTransaction transaction, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader((OleDbTransaction)transaction,commandType,commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader((SqlTransaction)transaction,commandType,commandText,_toSqlParameters(commandParameters));

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns a resultset) against the specified
		/// SqlTransaction using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  SqlDataReader r = ExecuteReader(trans, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>A SqlDataReader containing the results</returns>
		public IDataReader ExecuteReader(IDbTransaction transaction, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteReader((OleDbTransaction)transaction,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteReader((SqlTransaction)transaction,spName,parameterValues);

				default:
					return null;
			}
		}
		#endregion
		#region ExecuteScalar
		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against the database specified in the connection string 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					// The result is the provider's scalar value. For a command built by
					// CreateInsertCommand with selectScopeIdentity, this is the place the id
					// column is read back.
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar(connectionString,commandType,commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar(connectionString,commandType,commandText,_toSqlParameters(commandParameters));

				default:
					return null;
			}

		}

		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against the database specified in the connection string
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(string connectionString, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar(connectionString,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar(connectionString,commandType,commandText);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns the first column of the first record) against the database specified in the connection string
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="connectionString">A valid connection string for a SqlConnection</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar(connectionString,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar(connectionString,spName,parameterValues);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against an existing database connection 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(IDbConnection connection, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar((OleDbConnection)connection, commandType, commandText, _toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar((SqlConnection)connection, commandType, commandText, _toSqlParameters(commandParameters));

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against an existing database connection 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(IDbConnection connection, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar((OleDbConnection)connection,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar((SqlConnection)connection,commandType,commandText);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns the first column of the first record) against an existing database connection 
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="connection">A valid SqlConnection</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(IDbConnection connection, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar((OleDbConnection)connection,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar((SqlConnection)connection,spName,parameterValues);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against an existing database connection 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders", new SqlParameter("@prodid", 24));
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <param name="commandParameters">An array of SqlParamters used to execute the command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(IDbTransaction transaction, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar((OleDbTransaction)transaction,commandType,commandText,_toOleDbParameters(commandParameters));

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar((SqlTransaction)transaction,commandType,commandText,_toSqlParameters(commandParameters));

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a SqlCommand that returns the first column of the first record against an existing database connection 
		/// using the provided parameters.
		/// </summary>
		/// <remarks>
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, CommandType.StoredProcedure, "PublishOrders");
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="commandType">The CommandType (stored procedure, text, etc.)</param>
		/// <param name="commandText">The stored procedure name or T-SQL command</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(IDbTransaction transaction, CommandType commandType, string commandText)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar((OleDbTransaction)transaction,commandType,commandText);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar((SqlTransaction)transaction,commandType,commandText);

				default:
					return null;
			}
		}

		/// <summary>
		/// Execute a stored procedure via a SqlCommand (that returns the first column of the first record) against an existing database connection 
		/// using the provided parameter values.  This method will query the database to discover the parameters for the 
		/// stored procedure (the first time each stored procedure is called), and assign the values based on parameter order.
		/// </summary>
		/// <remarks>
		/// This method provides no access to output parameters or the stored procedure's return value parameter.
		/// 
		/// e.g.:  
		///  Object obj = ExecuteScalar(connString, "PublishOrders", 24, 36);
		/// </remarks>
		/// <param name="transaction">A valid SqlTransaction</param>
		/// <param name="spName">The name of the stored procedure</param>
		/// <param name="parameterValues">An array of objects to be assigned as the input values of the stored procedure</param>
		/// <returns>An object that should be converted to the expected type using Convert.To{Type}</returns>
		public object ExecuteScalar(IDbTransaction transaction, string spName, params object[] parameterValues)
		{
			switch(_type)
			{
				case DataProviderName.OleDb:
					return Veldetix.Util.Data.OleDb.SqlHelper.ExecuteScalar((OleDbTransaction)transaction,spName,parameterValues);

				case DataProviderName.SqlClient:
					return Veldetix.Util.Data.SqlClient.SqlHelper.ExecuteScalar((SqlTransaction)transaction,spName,parameterValues);

				default:
					return null;
			}
		}
		#endregion
	}
}
