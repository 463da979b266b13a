using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Relation
{
	/// <summary>
	/// Logic class that contains operations for related object.
	/// </summary>
	public class ItemRelationOps
	{
		private const string ItemCondition = "RightType = @RightType AND RightId = @RightId";
		private const string RelationCondition = "LeftType = @LeftType AND LeftId = @LeftId AND " + ItemCondition;

		public static void Insert(Access access, IEnumerable<ItemRelation> relations)
		{
			foreach (ItemRelation relation in relations)
				EntityDao<ItemRelation>.Insert(access, relation);
		}

		/// <summary>
		/// Every relation whose right side is the item.
		/// </summary>
		public static IList<ItemRelation> LoadAll(Access access, ItemType itemType, Guid itemId)
		{
			return EntityDao<ItemRelation>.LoadAll(access, "SELECT * FROM ItemRelation WHERE " + ItemCondition, ItemParameters(itemType, itemId));
		}

		/// <summary>
		/// The relation of the entity to the item, or null.
		/// </summary>
		public static ItemRelation Load(Access access, EntityType leftType, Guid leftId, ItemType rightType, Guid rightId)
		{
			return EntityDao<ItemRelation>.Load(access, "SELECT * FROM ItemRelation WHERE " + RelationCondition, RelationParameters(leftType, leftId, rightType, rightId));
		}

		/// <summary>
		/// Sets IsRemoved on every relation of the item.
		/// </summary>
		public static void Update(Access access, ItemType itemType, Guid itemId, bool isRemoved)
		{
			Parameters parameters = ItemParameters(itemType, itemId);
			parameters.Add("IsRemoved", isRemoved);
			access.ExecuteCommand("UPDATE ItemRelation SET IsRemoved = @IsRemoved WHERE " + ItemCondition, parameters);
		}

		public static void Delete(Access access, EntityType leftType, Guid leftId, ItemType rightType, Guid rightId)
		{
			access.ExecuteCommand("DELETE FROM ItemRelation WHERE " + RelationCondition, RelationParameters(leftType, leftId, rightType, rightId));
		}

		/// <summary>
		/// For each given relation, the original owner's relation to the same item passes to the
		/// given relation's owner.
		/// </summary>
		public static void MoveSpecial(Access access, IEnumerable<ItemRelation> relations, Object.Entity origOwnerEntity)
		{
			foreach (ItemRelation relation in relations)
			{
				ItemRelation origRelation = Load(access, origOwnerEntity.EntityType, origOwnerEntity.Id, relation.RightType, relation.RightId);
				if (origRelation == null)
					continue;
				origRelation.LeftType = relation.LeftType;
				origRelation.LeftId = relation.LeftId;
				EntityDao<ItemRelation>.Update(access, origRelation);
			}
		}

		private static Parameters ItemParameters(ItemType itemType, Guid itemId)
		{
			Parameters parameters = new Parameters();
			parameters.Add("RightType", itemType);
			parameters.Add("RightId", itemId);
			return parameters;
		}

		private static Parameters RelationParameters(EntityType leftType, Guid leftId, ItemType rightType, Guid rightId)
		{
			Parameters parameters = ItemParameters(rightType, rightId);
			parameters.Add("LeftType", leftType);
			parameters.Add("LeftId", leftId);
			return parameters;
		}
	}
}
