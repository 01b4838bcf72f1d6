// Stand-in for System.Data.OleDb.OleDbConnection with the Jet provider (Microsoft.Jet.OLEDB.4.0),
// which this platform lacks. The database named by "Data Source" is a SQLite file, opened through
// Mono.Data.Sqlite; a missing file fails as Jet fails. Compiled into the library, where it takes
// the place of System.Data's own OleDb types.
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : DbConnection, ICloneable
	{
		private string _connectionString = "";
		private SqliteConnection _inner;

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value ?? ""; }
		}

		/// <summary>
		/// The file named by "Data Source" in the connection string.
		/// </summary>
		public override string DataSource
		{
			get
			{
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
				builder.ConnectionString = _connectionString;
				object source;
				return builder.TryGetValue("Data Source", out source) ? (string)source : "";
			}
		}

		public override string Database
		{
			get { return ""; }
		}

		public override string ServerVersion
		{
			// Gives an empty string while closed, where the real class throws
			// InvalidOperationException.
			get { return _inner == null ? "" : _inner.ServerVersion; }
		}

		public override ConnectionState State
		{
			get { return _inner == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		internal SqliteConnection Inner
		{
			get
			{
				if (_inner == null)
					throw new InvalidOperationException("The connection is not open.");
				return _inner;
			}
		}

		public override void Open()
		{
			if (_inner != null)
				throw new InvalidOperationException("The connection is already open.");
			string file = DataSource;
			if (!File.Exists(file))
				throw new OleDbException("Could not find file '" + file + "'.", null);
			SqliteConnection inner = new SqliteConnection("Data Source=" + file + ";Version=3;FailIfMissing=True;");
			try
			{
				inner.Open();
			}
			catch (SqliteException e)
			{
				inner.Dispose();
				throw new OleDbException(e.Message, e);
			}
			_inner = inner;
		}

		public override void Close()
		{
			if (_inner != null)
			{
				_inner.Dispose();
				_inner = null;
			}
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException("A Jet connection has one database.");
		}

		public new OleDbTransaction BeginTransaction()
		{
			return BeginTransaction(IsolationLevel.ReadCommitted);
		}

		public new OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
		{
			return (OleDbTransaction)BeginDbTransaction(isolationLevel);
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			// The isolation level asked for is ignored and the SQLite default holds, where the
			// real class asks the provider for that level.
			return new OleDbTransaction(this, Inner.BeginTransaction());
		}

		public new OleDbCommand CreateCommand()
		{
			return new OleDbCommand(null, this);
		}

		protected override DbCommand CreateDbCommand()
		{
			return CreateCommand();
		}

		public object Clone()
		{
			return new OleDbConnection(_connectionString);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}
	}
}
