/*
 * Tests the document category tree, each test on a new database that DatabaseTest opens.
 * NewCategories builds a root "Documents" with "Contracts", "Signed" and "Invoices". The tests
 * then check what ReadAll, ReadRoot and GetFullFolderName return from that tree. SyncFolder is
 * checked by the folders it leaves under each owner's root, and the Reports list catches its
 * progress values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace ServerCluster.Tests
{
	public class CategoryTests : DatabaseTest
	{
		/// <summary>
		/// Keeps every progress value in the order it was reported, so a test can read the last one
		/// after the call returns.
		/// </summary>
		private class Reports : List<AsyncRequestProgress>, IProgress<AsyncRequestProgress>
		{
			public void Report(AsyncRequestProgress value)
			{
				Add(value);
			}
		}

		[Fact]
		public void ReadAllReadRootAndFullFolderName()
		{
			DocumentCategory root = NewCategories();
			// This child is flagged IsRemoved straight in the table, so ReadAll must leave it out
			// and only the four live names are expected.
			Guid removed = EntityDao<DocumentCategory>.Insert(access, new DocumentCategory { ParentId = root.Id, CategoryName = "Old" });
			access.ExecuteCommand("UPDATE DocumentCategory SET IsRemoved = @IsRemoved WHERE Id = @Id", With("Id", removed, "IsRemoved", true));

			IList<DocumentCategory> categories = DocumentCategoryOps.ReadAll(access);
			// Names are sorted before comparing, so the test does not depend on the order ReadAll
			// returns.
			Assert.Equal(new[] { "Contracts", "Documents", "Invoices", "Signed" }, categories.Select(c => c.CategoryName).OrderBy(n => n));
			Assert.Equal(root.Id, DocumentCategoryOps.ReadRoot(access).Id);
			// The test expects the root to be its own parent.
			Assert.Equal(root.Id, root.ParentId);
			IDictionary<Guid, DocumentCategory> byId = categories.ToDictionary(c => c.Id);
			// The full name joins the names below the root down to the category with "/" and
			// leaves out the root itself: Signed under Contracts gives "Contracts/Signed".
			Assert.Equal("Contracts/Signed", DocumentCategoryOps.GetFullFolderName(byId, categories.Single(c => c.CategoryName == "Signed")));
			// For the root itself the full name is null.
			Assert.Null(DocumentCategoryOps.GetFullFolderName(byId, root));
		}

		[Fact]
		public void OnlyOneRoot()
		{
			// With no categories yet, ReadRoot gives null rather than throwing.
			Assert.Null(DocumentCategoryOps.ReadRoot(access));
			DocumentCategoryOps.InsertRoot(access, new DocumentCategory { CategoryName = "Documents" });
			// Assert.Throws matches the exact type, so the second InsertRoot must throw
			// System.Exception itself, not a derived type.
			Assert.Throws<Exception>(() => DocumentCategoryOps.InsertRoot(access, new DocumentCategory { CategoryName = "Other" }));

			DocumentCategory other = new DocumentCategory { CategoryName = "Other" };
			// The insert returns the new id, which then becomes the row's own ParentId through
			// Update, making a second self-parented root without going through InsertRoot.
			other.ParentId = EntityDao<DocumentCategory>.Insert(access, other);
			EntityDao<DocumentCategory>.Update(access, other);
			// With two roots in the table, ReadRoot throws instead of picking one.
			Assert.Throws<Exception>(() => DocumentCategoryOps.ReadRoot(access));
		}

		[Fact]
		public void SyncFolderMakesEachCategoryPathOnceUnderEachRoot()
		{
			NewCategories();
			Entity campaign = new Entity(EntityType.Campaign, Guid.NewGuid());
			Entity member = new Entity(EntityType.Member, Guid.NewGuid());
			Entity lead = new Entity(EntityType.Lead, Guid.NewGuid());
			Guid campaignRoot = NewRoot(campaign);
			// "CONTRACTS" differs from the category "Contracts" only in case, so it tests whether
			// SyncFolder matches names regardless of case.
			Guid contracts = NewFolder(campaign, campaignRoot, "CONTRACTS");
			NewRoot(member);
			NewRoot(lead);
			access.ExecuteCommand("INSERT INTO Campaign (Id, OwnerId, IsActive) VALUES (@Id, @OwnerId, @IsActive)", With("Id", campaign.Id, "OwnerId", Guid.NewGuid(), "IsActive", true));
			access.ExecuteCommand("INSERT INTO Member (Id, OwnerId, IsActive) VALUES (@Id, @OwnerId, @IsActive)", With("Id", member.Id, "OwnerId", Guid.NewGuid(), "IsActive", true));
			// The lead is stored as inactive.
			access.ExecuteCommand("INSERT INTO Lead (Id, OwnerId, IsActive) VALUES (@Id, @OwnerId, @IsActive)", With("Id", lead.Id, "OwnerId", Guid.NewGuid(), "IsActive", false));
			// This launch row has no root folder at all.
			access.ExecuteCommand("INSERT INTO Launch (Id, OwnerId, IsActive) VALUES (@Id, @OwnerId, @IsActive)", With("Id", Guid.NewGuid(), "OwnerId", Guid.NewGuid(), "IsActive", true));

			Reports reports = new Reports();
			DocumentCategoryOps.SyncFolder(reports);
			// A second run, without a progress sink, lets the assertions below also check that no
			// folder is made twice.
			DocumentCategoryOps.SyncFolder();

			// The last reported value is 100 once the run has finished.
			Assert.Equal(100, reports.Last().Current);
			IList<FolderShort> campaignFolders = FolderOps.FoldersFromParentId(access, campaignRoot);
			// The existing "CONTRACTS" stands for the category and keeps its own spelling,
			// "Invoices" is added beside it, and the root category itself gets no folder.
			Assert.Equal(new[] { "CONTRACTS", "Invoices" }, campaignFolders.Select(f => f.Name).OrderBy(n => n));
			Assert.Equal("Signed", FolderOps.FoldersFromParentId(access, contracts).Single().Name);
			Assert.Equal(new[] { "Contracts", "Document", "Invoices", "Signed" }, FolderOps.ReadAll(access, member).Select(f => f.Name).OrderBy(n => n));
			// The inactive lead keeps only its root folder.
			Assert.Single(FolderOps.ReadAll(access, lead));
		}

		[Fact]
		public void SyncFolderThrowsOnACancelledToken()
		{
			// A token that is already cancelled makes SyncFolder throw even with no progress sink.
			Assert.Throws<OperationCanceledException>(() => DocumentCategoryOps.SyncFolder(null, new CancellationToken(true)));
		}
	}
}
