using System.Data;
using System.Data.Common;

namespace PELDEBEX.ServerCluster.Database
{
	/// <summary>
	/// The open connection of an Access, with the reader of its last query.
	/// </summary>
	public class Connection
	{
		/// <summary>
		/// The open ADO.NET connection.
		/// </summary>
		public DbConnection DbConnection { get; set; }

		/// <summary>
		/// The reader that the last Access.Query left open.
		/// </summary>
		public IDataReader ADOReader { get; set; }
	}
}
