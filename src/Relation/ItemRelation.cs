using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Relation
{
	/// <summary>
	/// Relates an entity (the left side) to an item (the right side).
	/// </summary>
	public class ItemRelation
	{
		public Guid Id { get; set; }
		public EntityType LeftType { get; set; }
		public Guid LeftId { get; set; }
		public ItemType RightType { get; set; }
		public Guid RightId { get; set; }
		public bool IsRemoved { get; set; }

		/// <summary>
		/// A loaded DocumentRelation row's columns: the document is the right side, the entity the left.
		/// </summary>
		public Guid DocumentId { set { RightId = value; } }
		public EntityType EntityType { set { LeftType = value; } }
		public Guid EntityId { set { LeftId = value; } }

		public ItemRelation()
		{
		}

		public ItemRelation(EntityType leftType, Guid leftId, ItemType rightType, Guid rightId)
		{
			LeftType = leftType;
			LeftId = leftId;
			RightType = rightType;
			RightId = rightId;
		}
	}
}
