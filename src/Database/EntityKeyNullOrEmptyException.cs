using System;

namespace PELDEBEX.ServerCluster.Database
{
	/// <summary>
	/// Thrown when an entity is asked for by an empty key.
	/// </summary>
	public class EntityKeyNullOrEmptyException : Exception
	{
		public EntityKeyNullOrEmptyException(string entityName)
			: base($"The key of {entityName} is empty.")
		{
		}
	}
}
