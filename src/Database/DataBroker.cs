using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace PELDEBEX.ServerCluster.Database
{
	/// <summary>
	/// Maps the rows of the reader that Access.Query left open to objects.
	/// </summary>
	public class DataBroker
	{
		/// <summary>
		/// Reads every row into a new T, setting each public property from the column of its name,
		/// ignoring case; columns without a property and null values are passed over.
		/// </summary>
		public static IList<T> LoadList<T>(Access access)
		{
			IList<T> list = new List<T>();
			using (IDataReader reader = access.Connection.ADOReader)
			{
				PropertyInfo[] properties = new PropertyInfo[reader.FieldCount];
				for (int i = 0; i < reader.FieldCount; i++)
					properties[i] = typeof(T).GetProperties().FirstOrDefault(p => p.CanWrite && String.Equals(p.Name, reader.GetName(i), StringComparison.OrdinalIgnoreCase));
				while (reader.Read())
				{
					T item = Activator.CreateInstance<T>();
					for (int i = 0; i < reader.FieldCount; i++)
					{
						if (properties[i] != null && reader.IsDBNull(i) == false)
							properties[i].SetValue(item, GetValue(reader, i, properties[i].PropertyType));
					}
					list.Add(item);
				}
			}
			access.Connection.ADOReader = null;
			return list;
		}

		/// <summary>
		/// Reads one column by the type that it is wanted as; an enum is read from its name.
		/// </summary>
		internal static object GetValue(IDataReader reader, int i, Type type)
		{
			if (type.IsEnum)
				return Enum.Parse(type, reader.GetString(i));
			if (type == typeof(Guid))
				return reader.GetGuid(i);
			if (type == typeof(DateTime))
				return reader.GetDateTime(i);
			if (type == typeof(bool))
				return reader.GetBoolean(i);
			if (type == typeof(int))
				return reader.GetInt32(i);
			if (type == typeof(long))
				return reader.GetInt64(i);
			if (type == typeof(double))
				return reader.GetDouble(i);
			return reader.GetString(i);
		}
	}
}
