using System;
using System.Collections;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Database
{
	/// <summary>
	/// The parameters of a statement, by name; a name may be given with or without '@', and a
	/// name given again takes the new value.
	/// </summary>
	public class Parameters : IEnumerable<KeyValuePair<string, object>>
	{
		private readonly IDictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public void Add(string name, object value)
		{
			values[name.TrimStart('@')] = value;
		}

		public void Clear()
		{
			values.Clear();
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
