using System;

namespace PELDEBEX.ServerCluster.Object
{
	/// <summary>
	/// Names one entity of the program by its type and id.
	/// </summary>
	public class Entity
	{
		public EntityType EntityType { get; set; }
		public Guid Id { get; set; }

		public Entity()
		{
		}

		public Entity(EntityType entityType, Guid id)
		{
			EntityType = entityType;
			Id = id;
		}
	}
}
