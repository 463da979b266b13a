using System;

namespace PELDEBEX.ServerCluster.Database
{
	/// <summary>
	/// Thrown when no row holds the entity asked for.
	/// </summary>
	public class EntityNotFoundException : Exception
	{
		public EntityNotFoundException(string entityName, Guid id)
			: base($"{entityName} {id} was not found.")
		{
		}
	}
}
