using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace PELDEBEX.ServerCluster.Database
{
	/// <summary>
	/// Stores a class in the table of its name: the key is its Id and the columns are its public
	/// properties. Names are quoted in brackets and every value is a parameter.
	/// </summary>
	public class EntityDao<T> where T : class
	{
		private static readonly string Table = $"[{typeof(T).Name}]";

		private static PropertyInfo[] Columns
		{
			get { return typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite).ToArray(); }
		}

		/// <summary>
		/// Reads the row of the id.
		/// </summary>
		/// <exception cref="EntityKeyNullOrEmptyException">The id is empty.</exception>
		/// <exception cref="EntityNotFoundException">No row has the id.</exception>
		public static T Read(Access access, Guid id)
		{
			if (id == Guid.Empty)
				throw new EntityKeyNullOrEmptyException(typeof(T).Name);
			Parameters parameters = new Parameters();
			parameters.Add("Id", id);
			T entity = Load(access, $"SELECT * FROM {Table} WHERE [Id] = @Id", parameters);
			if (entity == null)
				throw new EntityNotFoundException(typeof(T).Name, id);
			return entity;
		}

		/// <summary>
		/// The first row of the query, or null when there is none.
		/// </summary>
		public static T Load(Access access, string query, Parameters parameters)
		{
			return LoadAll(access, query, parameters).FirstOrDefault();
		}

		/// <summary>
		/// The rows of the query, or the whole table when no query is given.
		/// </summary>
		public static IList<T> LoadAll(Access access, string query = null, Parameters parameters = null, int timeout = 30)
		{
			return EntityDao.LoadAll<T>(access, query ?? $"SELECT * FROM {Table}", parameters, timeout);
		}

		/// <summary>
		/// Writes a new row, giving the entity a new Guid as its Id first.
		/// </summary>
		/// <returns>The id of the row.</returns>
		public static Guid Insert(Access access, T entity)
		{
			PropertyInfo key = typeof(T).GetProperty("Id");
			key.SetValue(entity, Guid.NewGuid());
			PropertyInfo[] columns = Columns;
			string names = String.Join(", ", columns.Select(p => $"[{p.Name}]"));
			string values = String.Join(", ", columns.Select(p => $"@{p.Name}"));
			access.ExecuteCommand($"INSERT INTO {Table} ({names}) VALUES ({values})", ParametersOf(entity));
			return (Guid)key.GetValue(entity);
		}

		/// <summary>
		/// Writes every column of the row with the entity's Id.
		/// </summary>
		public static void Update(Access access, T entity)
		{
			string sets = String.Join(", ", Columns.Where(p => p.Name != "Id").Select(p => $"[{p.Name}] = @{p.Name}"));
			access.ExecuteCommand($"UPDATE {Table} SET {sets} WHERE [Id] = @Id", ParametersOf(entity));
		}

		/// <summary>
		/// Deletes the row of the entity.
		/// </summary>
		public static void Delete(Access access, T entity)
		{
			Delete(access, (Guid)typeof(T).GetProperty("Id").GetValue(entity));
		}

		/// <summary>
		/// Deletes the row of the id.
		/// </summary>
		public static void Delete(Access access, Guid id)
		{
			Parameters parameters = new Parameters();
			parameters.Add("Id", id);
			access.ExecuteCommand($"DELETE FROM {Table} WHERE [Id] = @Id", parameters);
		}

		private static Parameters ParametersOf(T entity)
		{
			Parameters parameters = new Parameters();
			foreach (PropertyInfo column in Columns)
				parameters.Add(column.Name, column.GetValue(entity));
			return parameters;
		}
	}

	/// <summary>
	/// Loads the rows of a query as any class, or the first column as a Guid or other simple type.
	/// </summary>
	public class EntityDao
	{
		/// <summary>
		/// The first row of the query, or the default of T when there is none.
		/// </summary>
		public static T Load<T>(Access access, string query, Parameters parameters, int timeout = 30)
		{
			return LoadAll<T>(access, query, parameters, timeout).FirstOrDefault();
		}

		/// <summary>
		/// The rows of the query.
		/// </summary>
		public static IList<T> LoadAll<T>(Access access, string query, Parameters parameters, int timeout = 30)
		{
			access.Query(query, parameters, timeout);
			if (typeof(T).IsClass && typeof(T) != typeof(string))
				return DataBroker.LoadList<T>(access);
			IList<T> list = new List<T>();
			using (IDataReader reader = access.Connection.ADOReader)
			{
				while (reader.Read())
					list.Add((T)DataBroker.GetValue(reader, 0, typeof(T)));
			}
			access.Connection.ADOReader = null;
			return list;
		}
	}
}
