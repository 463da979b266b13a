using System;
using System.Data.Common;

namespace PELDEBEX.ServerCluster.Database
{
	/// <summary>
	/// One open database connection. The calling program sets Factory and ConnectionString once at
	/// its start; every Access then opens its own connection with them.
	/// </summary>
	public class Access : IDisposable
	{
		/// <summary>
		/// The ADO.NET provider that opens the connections.
		/// </summary>
		public static DbProviderFactory Factory { get; set; }

		/// <summary>
		/// The connection string of the database.
		/// </summary>
		public static string ConnectionString { get; set; }

		/// <summary>
		/// The open connection and the reader of the last query.
		/// </summary>
		public Connection Connection { get; private set; }

		private Access()
		{
			DbConnection dbConnection = Factory.CreateConnection();
			dbConnection.ConnectionString = ConnectionString;
			dbConnection.Open();
			Connection = new Connection { DbConnection = dbConnection };
		}

		/// <summary>
		/// Opens a new connection.
		/// </summary>
		public static Access NewAccess(string name)
		{
			return new Access();
		}

		/// <summary>
		/// Runs a query and leaves its reader in Connection.ADOReader.
		/// </summary>
		public void Query(string query, Parameters parameters, int timeout)
		{
			CloseReader();
			DbCommand command = CreateCommand(query, parameters);
			command.CommandTimeout = timeout;
			Connection.ADOReader = command.ExecuteReader();
		}

		/// <summary>
		/// Runs a statement and returns the number of rows it changed.
		/// </summary>
		public int ExecuteCommand(string query, Parameters parameters)
		{
			CloseReader();
			using (DbCommand command = CreateCommand(query, parameters))
			{
				return command.ExecuteNonQuery();
			}
		}

		private DbCommand CreateCommand(string query, Parameters parameters)
		{
			DbCommand command = Connection.DbConnection.CreateCommand();
			command.CommandText = query;
			if (parameters == null)
				return command;
			foreach (var parameter in parameters)
			{
				DbParameter dbParameter = command.CreateParameter();
				dbParameter.ParameterName = "@" + parameter.Key;
				dbParameter.Value = parameter.Value is Enum ? parameter.Value.ToString() : parameter.Value ?? DBNull.Value;
				command.Parameters.Add(dbParameter);
			}
			return command;
		}

		private void CloseReader()
		{
			if (Connection.ADOReader != null)
				Connection.ADOReader.Dispose();
			Connection.ADOReader = null;
		}

		/// <summary>
		/// Closes the reader and the connection.
		/// </summary>
		public void Dispose()
		{
			CloseReader();
			Connection.DbConnection.Dispose();
		}
	}
}
