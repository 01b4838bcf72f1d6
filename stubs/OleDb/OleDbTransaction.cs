// Stand-in for System.Data.OleDb.OleDbTransaction (Jet): a transaction of the SQLite connection
// behind an OleDbConnection (see OleDbConnection.cs).
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbTransaction : DbTransaction
	{
		private OleDbConnection _connection;
		private SqliteTransaction _inner;

		internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner)
		{
			_connection = connection;
			_inner = inner;
		}

		internal SqliteTransaction Inner
		{
			get { return _inner; }
		}

		public new OleDbConnection Connection
		{
			get { return _connection; }
		}

		protected override DbConnection DbConnection
		{
			get { return _connection; }
		}

		public override IsolationLevel IsolationLevel
		{
			get { return _inner.IsolationLevel; }
		}

		public override void Commit()
		{
			try
			{
				_inner.Commit();
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e.Message, e);
			}
		}

		public override void Rollback()
		{
			// SQLite errors pass out unwrapped here, unlike Commit, while the real class gives
			// OleDbException.
			_inner.Rollback();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
