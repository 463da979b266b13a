// SQL Server stand-in: SQL Server can't be had here, so this provider runs the library's T-SQL
// on Microsoft.Data.Sqlite. See SqlServerCommand for the only two rewrites it makes.
using System.Data.Common;

namespace SqlServer
{
	/// <summary>
	/// The provider factory that a caller sets as Access.Factory.
	/// </summary>
	public class SqlServerFactory : DbProviderFactory
	{
		public static readonly SqlServerFactory Instance = new SqlServerFactory();

		public override DbConnection CreateConnection()
		{
			return new SqlServerConnection();
		}
	}
}
