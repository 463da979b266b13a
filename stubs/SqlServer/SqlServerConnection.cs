// SQL Server stand-in: a Microsoft.Data.Sqlite connection whose commands take T-SQL.
using Microsoft.Data.Sqlite;

namespace SqlServer
{
	/// <summary>
	/// A SQLite connection that makes SqlServerCommands.
	/// </summary>
	public class SqlServerConnection : SqliteConnection
	{
		public override SqliteCommand CreateCommand()
		{
			return new SqlServerCommand { Connection = this, Transaction = Transaction };
		}
	}
}
