/*
 * Tests folder trees per owner entity, where each test starts with a campaign root made in the
 * constructor. The first test shows which owners get the category tree copied when their root is
 * made, and which get a plain root. The others add, read, rename, move and delete folders through
 * FolderOps. They check child counts, related entities, and what Delete does to child folders and
 * relations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using Xunit;

namespace ServerCluster.Tests
{
	public class FolderTests : DatabaseTest
	{
		private readonly Entity campaign = new Entity(EntityType.Campaign, Guid.NewGuid());
		private readonly Guid root;

		public FolderTests()
		{
			root = NewRoot(campaign);
		}

		[Fact]
		public void InsertRootFolderCopiesTheCategoriesForWorkgroupAndSystemOwners()
		{
			NewCategories();
			Guid contactId = Guid.NewGuid();
			Entity workgroup = new Entity(EntityType.Workgroup, Guid.NewGuid());
			// This row ties the workgroup to a contact; the owner below is given as a Workgroup
			// entity with that contact id.
			access.ExecuteCommand("INSERT INTO Workgroup (Id, ContactId) VALUES (@Id, @ContactId)", With("Id", workgroup.Id, "ContactId", contactId));
			Guid rootId = FolderOps.InsertRootFolder(access, new Entity(EntityType.Workgroup, contactId), workgroup);

			FolderShort root = FolderOps.FolderRoot(access, workgroup);
			Assert.Equal(rootId, root.FolderId);
			Assert.Equal("Documents", root.Name);
			// The root takes the root category's name, and only the top categories become its
			// direct children.
			Assert.Equal(new[] { "Contracts", "Invoices" }, FolderOps.FoldersFromParentId(access, rootId).Select(f => f.Name).OrderBy(n => n));

			Guid systemContactId = Guid.NewGuid();
			// A stored User whose contact is this one makes the System owner below get the copy
			// too.
			EntityDao<PELDEBEX.ServerCluster.Entity.User>.Insert(access, new PELDEBEX.ServerCluster.Entity.User { ContactId = systemContactId });
			Entity launch = new Entity(EntityType.Launch, Guid.NewGuid());
			FolderOps.InsertRootFolder(access, new Entity(EntityType.System, systemContactId), launch);
			// Root, Contracts, Signed and Invoices make four.
			Assert.Equal(4, FolderOps.ReadAll(access, launch).Count);

			Entity lead = new Entity(EntityType.Lead, Guid.NewGuid());
			// A System owner with an unknown contact gets no copy.
			FolderOps.InsertRootFolder(access, new Entity(EntityType.System, Guid.NewGuid()), lead);
			Folder leadRoot = FolderOps.ReadAll(access, lead).Single();
			Assert.Equal("Document", leadRoot.Name);
			Assert.Equal(leadRoot.Id, leadRoot.ParentId);
			// This plain "Document" root is its own parent, yet FolderRoot gives null for it.
			Assert.Null(FolderOps.FolderRoot(access, lead));
		}

		[Fact]
		public void InsertReadRenameAndMoveFolders()
		{
			Guid a = NewFolder(campaign, root, "A");
			Guid b = NewFolder(campaign, root, "B");
			Guid c = NewFolder(campaign, a, "C");

			Assert.Equal(4, FolderOps.ReadAll(access, campaign).Count);
			// The raw query is run to read the ChildCount column; the reader is then taken from
			// the connection and disposed here.
			access.Query(Queries.Folder.ReadAllQuery, With("EntityType", campaign.EntityType, "EntityId", campaign.Id), 30);
			var childCounts = new Dictionary<Guid, long>();
			using (IDataReader reader = access.Connection.ADOReader)
				while (reader.Read())
					childCounts[reader.GetGuid(0)] = reader.GetInt64(reader.GetOrdinal("ChildCount"));
			// ChildCount counts direct children only: the root has A and B but not C, and C has
			// none.
			Assert.Equal((2L, 1L, 0L), (childCounts[root], childCounts[a], childCounts[c]));
			// Asked from a nested folder, the related entities still give the campaign that owns
			// the tree.
			Assert.Equal(campaign.Id, FolderOps.LoadAllRelatedEntities(access, c).Single().Id);
			FolderOps.Rename(access, a, "A2");
			Assert.Equal(new[] { "A2", "B" }, FolderOps.FoldersFromParentId(access, root).Select(f => f.Name).OrderBy(n => n));

			FolderOps.Move(access, b, a);
			Assert.Equal(new[] { b, c }.OrderBy(id => id), FolderOps.FoldersFromParentId(access, a).Select(f => f.FolderId).OrderBy(id => id));
			// All of A's children, B and C, go to the root, which then holds A2, B and C.
			FolderOps.MoveChildFolders(access, a, root);
			Assert.Empty(FolderOps.FoldersFromParentId(access, a));
			Assert.Equal(3, FolderOps.FoldersFromParentId(access, root).Count);

			// A folder cannot be moved into itself.
			Assert.Throws<ApplicationException>(() => FolderOps.Move(access, a, a));
		}

		[Fact]
		public void DeleteMovesTheChildrenUpAndFlagsTheRelation()
		{
			Guid a = NewFolder(campaign, root, "A");
			Guid c = NewFolder(campaign, a, "C");

			// A folder with child folders is refused with CONTAINS_FOLDERS, so the root with A
			// below it cannot be deleted.
			CoreException exception = Assert.Throws<CoreException>(() => FolderOps.Delete(access, root, campaign));
			Assert.Equal(ErrorCode.CONTAINS_FOLDERS, exception.ErrorCode);

			FolderOps.Delete(access, a, campaign);
			// Deleting A moves its child C up to A's parent.
			Assert.Equal(root, EntityDao<Folder>.Read(access, c).ParentId);
			Assert.True(ItemRelationOps.Load(access, EntityType.Campaign, campaign.Id, ItemType.Folder, a).IsRemoved);
			// A's relation is flagged removed, while C keeps its live relation.
			Assert.False(ItemRelationOps.Load(access, EntityType.Campaign, campaign.Id, ItemType.Folder, c).IsRemoved);
		}
	}
}
