/*
 * Every public overload funnels into one of three private paths: Dataset and Run for results read
 * at once, and Reader for a reader handed back open. All three build the command through Prepare,
 * which opens the connection when it is closed. Run takes the step that executes the command as a
 * delegate (NonQuery, Scalar, or an adapter fill from Dataset), then disposes the command and
 * closes whatever it opened. Overloads that take a connection string make the connection with
 * Connect and dispose it with using, except the reader ones, which leave closing to the reader
 * through CommandBehavior.CloseConnection.
 */
namespace Util.Data
{
	using System;
	using System.Data;
	using System.Data.SqlClient;

	/// <summary>
	/// The static Execute* helpers behind Util.Data.SqlHelper, written once for any ADO.NET provider:
	/// Util.Data.OleDb.SqlHelper and Util.Data.SqlClient.SqlHelper name the provider's types. Each
	/// call runs one command on a connection, a transaction or a connection string: with its text,
	/// with its text and parameters, or as a procedure given by name with the values of its
	/// parameters in order. A closed connection is opened for the call and closed after it; a
	/// connection made from a connection string belongs to the call (for a reader, until the reader
	/// is closed).
	/// </summary>
	public abstract class ProviderSqlHelper<TConnection, TTransaction, TCommand, TParameter, TReader, TAdapter>
		where TConnection : class, IDbConnection, new()
		where TTransaction : class, IDbTransaction
		where TCommand : class, IDbCommand, new()
		where TParameter : class, IDataParameter, new()
		where TReader : class, IDataReader
		where TAdapter : class, IDbDataAdapter, IDisposable, new()
	{
		#region ExecuteDataset

		public static DataSet ExecuteDataset(TConnection connection, CommandType commandType, string commandText)
		{
			// The null literal binds to the params array itself, so Prepare receives no parameters
			// and adds none.
			return ExecuteDataset(connection, commandType, commandText, null);
		}

		public static DataSet ExecuteDataset(TConnection connection, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			return Dataset(connection, null, commandType, commandText, commandParameters);
		}

		public static DataSet ExecuteDataset(TConnection connection, string spName, params object[] parameterValues)
		{
			// A procedure gets its values in parameterValues and no parameter objects; Prepare
			// builds the parameters from the values.
			return Dataset(connection, null, CommandType.StoredProcedure, spName, null, parameterValues);
		}

		public static DataSet ExecuteDataset(TTransaction transaction, CommandType commandType, string commandText)
		{
			return ExecuteDataset(transaction, commandType, commandText, null);
		}

		public static DataSet ExecuteDataset(TTransaction transaction, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			// The command runs on the transaction's own connection. After a commit or rollback,
			// ADO.NET gives that connection as null, and Prepare then throws
			// ArgumentNullException.
			return Dataset(transaction.Connection, transaction, commandType, commandText, commandParameters);
		}

		public static DataSet ExecuteDataset(TTransaction transaction, string spName, params object[] parameterValues)
		{
			return Dataset(transaction.Connection, transaction, CommandType.StoredProcedure, spName, null, parameterValues);
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteDataset(connectionString, commandType, commandText, null);
		}

		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			// Run has already closed the connection it opened here; the using also disposes it,
			// even when the command fails.
			using (IDbConnection connection = Connect(connectionString))
				return Dataset(connection, null, commandType, commandText, commandParameters);
		}

		public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
		{
			using (IDbConnection connection = Connect(connectionString))
				return Dataset(connection, null, CommandType.StoredProcedure, spName, null, parameterValues);
		}

		#endregion

		#region ExecuteNonQuery

		public static int ExecuteNonQuery(TConnection connection, CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(connection, commandType, commandText, null);
		}

		public static int ExecuteNonQuery(TConnection connection, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			// The boxed int from IDbCommand.ExecuteNonQuery is unboxed: for an UPDATE that changes
			// 3 rows this returns 3.
			return (int)Run(connection, null, commandType, commandText, commandParameters, null, NonQuery);
		}

		public static int ExecuteNonQuery(TConnection connection, string spName, params object[] parameterValues)
		{
			return (int)Run(connection, null, CommandType.StoredProcedure, spName, null, parameterValues, NonQuery);
		}

		public static int ExecuteNonQuery(TTransaction transaction, CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(transaction, commandType, commandText, null);
		}

		public static int ExecuteNonQuery(TTransaction transaction, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			return (int)Run(transaction.Connection, transaction, commandType, commandText, commandParameters, null, NonQuery);
		}

		public static int ExecuteNonQuery(TTransaction transaction, string spName, params object[] parameterValues)
		{
			return (int)Run(transaction.Connection, transaction, CommandType.StoredProcedure, spName, null, parameterValues, NonQuery);
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteNonQuery(connectionString, commandType, commandText, null);
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			using (IDbConnection connection = Connect(connectionString))
				return (int)Run(connection, null, commandType, commandText, commandParameters, null, NonQuery);
		}

		public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
		{
			using (IDbConnection connection = Connect(connectionString))
				return (int)Run(connection, null, CommandType.StoredProcedure, spName, null, parameterValues, NonQuery);
		}

		#endregion

		#region ExecuteReader

		public static TReader ExecuteReader(TConnection connection, CommandType commandType, string commandText)
		{
			return ExecuteReader(connection, commandType, commandText, null);
		}

		public static TReader ExecuteReader(TConnection connection, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			// false keeps the caller's connection theirs: it closes with the reader only when it
			// was closed at the call and Prepare opened it.
			return Reader(connection, null, commandType, commandText, commandParameters, null, false);
		}

		public static TReader ExecuteReader(TConnection connection, string spName, params object[] parameterValues)
		{
			return Reader(connection, null, CommandType.StoredProcedure, spName, null, parameterValues, false);
		}

		public static TReader ExecuteReader(TTransaction transaction, CommandType commandType, string commandText)
		{
			return ExecuteReader(transaction, commandType, commandText, null);
		}

		public static TReader ExecuteReader(TTransaction transaction, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			return Reader(transaction.Connection, transaction, commandType, commandText, commandParameters, null, false);
		}

		public static TReader ExecuteReader(TTransaction transaction, string spName, params object[] parameterValues)
		{
			return Reader(transaction.Connection, transaction, CommandType.StoredProcedure, spName, null, parameterValues, false);
		}

		public static TReader ExecuteReader(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteReader(connectionString, commandType, commandText, null);
		}

		public static TReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			// No using here: the new connection must outlive this call, so Reader gets
			// ownsConnection true and the connection closes when the caller closes the reader.
			return Reader(Connect(connectionString), null, commandType, commandText, commandParameters, null, true);
		}

		public static TReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
		{
			return Reader(Connect(connectionString), null, CommandType.StoredProcedure, spName, null, parameterValues, true);
		}

		#endregion

		#region ExecuteScalar

		public static object ExecuteScalar(TConnection connection, CommandType commandType, string commandText)
		{
			return ExecuteScalar(connection, commandType, commandText, null);
		}

		public static object ExecuteScalar(TConnection connection, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			// The first column of the first row, or null when the command returns no rows.
			return Run(connection, null, commandType, commandText, commandParameters, null, Scalar);
		}

		public static object ExecuteScalar(TConnection connection, string spName, params object[] parameterValues)
		{
			return Run(connection, null, CommandType.StoredProcedure, spName, null, parameterValues, Scalar);
		}

		public static object ExecuteScalar(TTransaction transaction, CommandType commandType, string commandText)
		{
			return ExecuteScalar(transaction, commandType, commandText, null);
		}

		public static object ExecuteScalar(TTransaction transaction, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, null, Scalar);
		}

		public static object ExecuteScalar(TTransaction transaction, string spName, params object[] parameterValues)
		{
			return Run(transaction.Connection, transaction, CommandType.StoredProcedure, spName, null, parameterValues, Scalar);
		}

		public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText)
		{
			return ExecuteScalar(connectionString, commandType, commandText, null);
		}

		public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params TParameter[] commandParameters)
		{
			using (IDbConnection connection = Connect(connectionString))
				return Run(connection, null, commandType, commandText, commandParameters, null, Scalar);
		}

		public static object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
		{
			using (IDbConnection connection = Connect(connectionString))
				return Run(connection, null, CommandType.StoredProcedure, spName, null, parameterValues, Scalar);
		}

		#endregion

		#region The steps every call shares

		private static IDbConnection Connect(string connectionString)
		{
			// The connection is made unopened; Prepare opens it, because its State is not Open.
			TConnection connection = new TConnection();
			connection.ConnectionString = connectionString;
			return connection;
		}

		private static object NonQuery(IDbCommand command)
		{
			return command.ExecuteNonQuery();
		}

		private static object Scalar(IDbCommand command)
		{
			return command.ExecuteScalar();
		}

		/// <summary>
		/// Sets up the command on connection (opened here when closed: mustCloseConnection then
		/// says so) and transaction. A procedure's values are bound in order: SQL Server's are
		/// named after the procedure's own parameters, OLE DB binds them by position.
		/// </summary>
		private static IDbCommand Prepare(IDbConnection connection, IDbTransaction transaction, CommandType commandType,
			string commandText, IDataParameter[] commandParameters, object[] parameterValues, out bool mustCloseConnection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			// An open connection is left open after the call, and one that was closed is closed
			// again, so the caller finds it as it gave it.
			mustCloseConnection = connection.State != ConnectionState.Open;
			if (mustCloseConnection)
				connection.Open();
			IDbCommand command = new TCommand();
			command.Connection = connection;
			// transaction may be null, and the command then runs outside any transaction.
			command.Transaction = transaction;
			command.CommandType = commandType;
			command.CommandText = commandText;
			if (commandParameters != null)
			{
				foreach (IDataParameter parameter in commandParameters)
				{
					// Null entries in the array are skipped rather than added.
					if (parameter != null)
						command.Parameters.Add(parameter);
				}
			}
			// An empty values array is handled the same as none at all.
			if (parameterValues != null && parameterValues.Length > 0)
			{
				if (command is SqlCommand)
				{
					// DeriveParameters asks the server for the procedure's parameters, which costs
					// one extra round trip per call and needs the connection opened above. Its
					// list includes the return value, which the loop skips.
					SqlCommandBuilder.DeriveParameters((SqlCommand)command);
					int i = 0;
					foreach (SqlParameter parameter in ((SqlCommand)command).Parameters)
					{
						// Values go in order to the derived parameters. For a procedure with @a
						// and @b, given the values {1, null}, @a gets 1 and @b gets DBNull. Values
						// beyond the last parameter are ignored, and parameters beyond the last
						// value keep no value.
						if (parameter.Direction != ParameterDirection.ReturnValue && i < parameterValues.Length)
							parameter.Value = parameterValues[i++] ?? DBNull.Value;
					}
				}
				else
				{
					// OLE DB parameters are made unnamed, one per value, and are matched by their
					// position in the collection.
					foreach (object value in parameterValues)
					{
						TParameter parameter = new TParameter();
						parameter.Value = value ?? DBNull.Value;
						command.Parameters.Add(parameter);
					}
				}
			}
			return command;
		}

		private static object Run(IDbConnection connection, IDbTransaction transaction, CommandType commandType,
			string commandText, IDataParameter[] commandParameters, object[] parameterValues, Func<IDbCommand, object> execute)
		{
			bool mustCloseConnection;
			IDbCommand command = Prepare(connection, transaction, commandType, commandText, commandParameters, parameterValues, out mustCloseConnection);
			try
			{
				object result = execute(command);
				// Clearing lets the caller's parameter objects be added to another command, since
				// ADO.NET does not let one parameter belong to two collections at once.
				command.Parameters.Clear();
				return result;
			}
			finally
			{
				// This runs whether or not execute throws, so a failed command still releases the
				// command and the connection the call opened.
				command.Dispose();
				if (mustCloseConnection)
					connection.Close();
			}
		}

		private static DataSet Dataset(IDbConnection connection, IDbTransaction transaction, CommandType commandType,
			string commandText, IDataParameter[] commandParameters, object[] parameterValues = null)
		{
			return (DataSet)Run(connection, transaction, commandType, commandText, commandParameters, parameterValues,
				delegate(IDbCommand command)
				{
					// The connection is already open, so Fill uses it as it stands; the adapter is
					// disposed once the set is filled.
					using (TAdapter adapter = new TAdapter())
					{
						adapter.SelectCommand = command;
						DataSet ds = new DataSet();
						adapter.Fill(ds);
						return ds;
					}
				});
		}

		/// <summary>
		/// A reader on a connection that this call opened, or that belongs to it (ownsConnection),
		/// closes that connection when the reader is closed.
		/// </summary>
		private static TReader Reader(IDbConnection connection, IDbTransaction transaction, CommandType commandType,
			string commandText, IDataParameter[] commandParameters, object[] parameterValues, bool ownsConnection)
		{
			// This starts false because a null connection makes Prepare throw before setting it,
			// and then nothing here is closed.
			bool mustCloseConnection = false;
			try
			{
				IDbCommand command = Prepare(connection, transaction, commandType, commandText, commandParameters, parameterValues, out mustCloseConnection);
				// CloseConnection hands the connection to the reader: closing the reader closes
				// the connection that this call opened or made.
				IDataReader reader = command.ExecuteReader(mustCloseConnection || ownsConnection
					? CommandBehavior.CloseConnection : CommandBehavior.Default);
				// Clearing the parameters frees the caller's objects for reuse while the reader
				// stays open.
				command.Parameters.Clear();
				// The provider's command gives back the provider's own reader type, so the cast to
				// TReader holds.
				return (TReader)reader;
			}
			catch
			{
				// When the call fails, no reader exists to take the connection over, so a
				// connection that this call opened or made is closed here before the exception
				// goes on.
				if (mustCloseConnection || ownsConnection)
					connection.Close();
				throw;
			}
		}

		#endregion
	}
}
