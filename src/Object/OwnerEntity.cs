using System;

namespace PELDEBEX.ServerCluster.Object
{
	/// <summary>
	/// An entity with the id of its owner.
	/// </summary>
	public class OwnerEntity
	{
		public Guid Id { get; set; }
		public Guid OwnerId { get; set; }
	}
}
