// Stand-in for System.Data.OleDb.OleDbCommand (Jet): runs its text on the SQLite database behind
// its OleDbConnection. As in OLE DB, parameters bind by position: "?" and "@name" markers alike
// take the parameters in order. SQLite errors come out as OleDbException.
using System.Data;
using System.Data.Common;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbCommand : DbCommand, ICloneable
	{
		private string _commandText = "";
		private OleDbConnection _connection;
		private OleDbTransaction _transaction;
		private OleDbParameterCollection _parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string commandText)
		{
			CommandText = commandText;
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			_connection = connection;
		}

		public OleDbCommand(string commandText, OleDbConnection connection, OleDbTransaction transaction)
			: this(commandText, connection)
		{
			_transaction = transaction;
		}

		public override string CommandText
		{
			get { return _commandText; }
			set { _commandText = value ?? ""; }
		}

		/// <summary>
		/// The timeout is kept but never passed to SQLite, so a command is not stopped once it runs
		/// past it, unlike OleDbCommand.
		/// </summary>
		public override int CommandTimeout { get; set; } = 30;

		public override CommandType CommandType { get; set; } = CommandType.Text;

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		public new OleDbConnection Connection
		{
			get { return _connection; }
			set { _connection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return _connection; }
			set { _connection = (OleDbConnection)value; }
		}

		public new OleDbParameterCollection Parameters
		{
			get { return _parameters; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return _parameters; }
		}

		public new OleDbTransaction Transaction
		{
			get { return _transaction; }
			set { _transaction = value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return _transaction; }
			set { _transaction = (OleDbTransaction)value; }
		}

		/// <summary>
		/// Empty, so a running command goes on, unlike OleDbCommand, which asks the provider to
		/// cancel it.
		/// </summary>
		public override void Cancel()
		{
		}

		/// <summary>
		/// Empty: nothing is prepared on the data source ahead of a run, unlike OleDbCommand.
		/// </summary>
		public override void Prepare()
		{
		}

		public new OleDbParameter CreateParameter()
		{
			return new OleDbParameter();
		}

		protected override DbParameter CreateDbParameter()
		{
			return CreateParameter();
		}

		public override int ExecuteNonQuery()
		{
			return (int)Run("ExecuteNonQuery", delegate(SqliteCommand command) { return command.ExecuteNonQuery(); });
		}

		public override object ExecuteScalar()
		{
			return Run("ExecuteScalar", delegate(SqliteCommand command) { return command.ExecuteScalar(); });
		}

		private object Run(string method, Func<SqliteCommand, object> execute)
		{
			using (SqliteCommand command = Inner(method))
			{
				try
				{
					return execute(command);
				}
				catch (SqliteException e)
				{
					throw new OleDbException(e.Message, e);
				}
			}
		}

		public new OleDbDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			SqliteCommand command = Inner("ExecuteReader");
			try
			{
				return new OleDbDataReader(command.ExecuteReader(behavior & ~CommandBehavior.CloseConnection), command,
					(behavior & CommandBehavior.CloseConnection) != 0 ? _connection : null);
			}
			catch (SqliteException e)
			{
				command.Dispose();
				throw new OleDbException(e.Message, e);
			}
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ExecuteReader(behavior);
		}

		public object Clone()
		{
			// OleDbCommand's Clone also copies CommandTimeout, DesignTimeVisible and
			// UpdatedRowSource; here the copy keeps their defaults.
			OleDbCommand copy = new OleDbCommand(_commandText, _connection, _transaction);
			copy.CommandType = CommandType;
			foreach (OleDbParameter parameter in _parameters)
				copy._parameters.Add((OleDbParameter)parameter.Clone());
			return copy;
		}

		/// <summary>
		/// The SQLite command for this text and these parameters: each "@name" marker outside
		/// quotes and brackets becomes "?", and the parameters are bound in order.
		/// </summary>
		private SqliteCommand Inner(string method)
		{
			if (_connection == null || _connection.State != ConnectionState.Open)
				throw new InvalidOperationException(method + " requires an open and available Connection.");
			StringBuilder text = new StringBuilder();
			char quote = '\0';
			for (int i = 0; i < _commandText.Length; i++)
			{
				char c = _commandText[i];
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
				}
				else if (c == '\'' || c == '"')
					quote = c;
				else if (c == '[')
					quote = ']';
				else if (c == '@')
				{
					while (i + 1 < _commandText.Length && (char.IsLetterOrDigit(_commandText[i + 1]) || _commandText[i + 1] == '_'))
						i++;
					c = '?';
				}
				text.Append(c);
			}
			SqliteCommand command = new SqliteCommand(text.ToString(), _connection.Inner);
			if (_transaction != null)
				command.Transaction = _transaction.Inner;
			foreach (OleDbParameter parameter in _parameters)
			{
				object value = parameter.Value;
				command.Parameters.Add(new SqliteParameter(parameter.DbType, value ?? DBNull.Value));
			}
			return command;
		}
	}
}
