/*
 * Tests the document operations on a database where a campaign and a lead each get a root folder
 * in the constructor. These operations are insert, folder links, moves, reads, check-out and
 * check-in, update and delete. Links and Relation read back a document's DocumentFolder rows and
 * an owner's ItemRelation, so the tests check the rows stored, not only the return values. Where
 * FindDocumentLink matters, the document gets a template whose folder is the campaign root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using Xunit;
using Version = PELDEBEX.ServerCluster.Document.Version;

namespace ServerCluster.Tests
{
	public class DocumentTests : DatabaseTest
	{
		private readonly Entity campaign = new Entity(EntityType.Campaign, Guid.NewGuid());
		private readonly Entity lead = new Entity(EntityType.Lead, Guid.NewGuid());
		private readonly Guid campaignRoot;
		private readonly Guid leadRoot;

		/// <summary>
		/// xUnit makes a new instance for each test, so every test starts with just these two root
		/// folders in its own database.
		/// </summary>
		public DocumentTests()
		{
			campaignRoot = NewRoot(campaign);
			leadRoot = NewRoot(lead);
		}

		private IList<DocumentFolder> Links(Guid documentId)
		{
			// Reads every DocumentFolder row and keeps those of the document, across both folder
			// trees.
			return EntityDao<DocumentFolder>.LoadAll(access).Where(l => l.DocumentId == documentId).ToList();
		}

		private ItemRelation Relation(Entity owner, Guid documentId)
		{
			// Gives null when the owner has no relation to the document, which the move tests rely
			// on.
			return ItemRelationOps.Load(access, owner.EntityType, owner.Id, ItemType.Document, documentId);
		}

		/// <summary>
		/// The DocumentRelation row that the larger program writes when a user checks a document out.
		/// </summary>
		private void CheckOutRelation(Guid documentId, Guid user)
		{
			// LoadAllCheckedOut and the folder-scoped Delete below read this row back by
			// DocumentId; the user goes in as EntityId.
			access.ExecuteCommand("INSERT INTO DocumentRelation (Id, DocumentId, EntityType, EntityId, RelationType) VALUES (@Id, @DocumentId, @EntityType, @UserId, @RelationType)", With("Id", Guid.NewGuid(), "DocumentId", documentId, "EntityType", EntityType.User, "UserId", user, "RelationType", 0));
		}

		[Fact]
		public void InsertWritesTheDocumentWithItsFirstVersion()
		{
			Guid binaryFileId = Guid.NewGuid();
			Document document = NewDocument(campaignRoot, campaign, binaryFileId: binaryFileId).Document;

			// Insert stores the version with the given binary file as Stable and points the
			// document's LatestVersionId at it, with a VersionCount of 1.
			Version version = EntityDao<Version>.Read(access, document.LatestVersionId);
			Assert.Equal(binaryFileId, version.BinaryFileId);
			Assert.Equal(VersionStatus.Stable, version.Status);
			Assert.Equal(1, EntityDao<Document>.Read(access, document.Id).VersionCount);
			Assert.Equal(campaignRoot, Links(document.Id).Single().FolderId);
			Assert.False(Relation(campaign, document.Id).IsRemoved);
			// Insert also writes a DocumentVersion row that pairs the document with its first
			// version.
			Assert.Contains(EntityDao<DocumentVersion>.LoadAll(access), l => l.DocumentId == document.Id && l.VersionId == version.Id);
		}

		[Fact]
		public void ASecondLinkInOneFolderTreeIsRefused()
		{
			Guid folder = NewFolder(campaign, campaignRoot, "A");
			// The template's folder is the campaign root, so the link there is the one
			// FindDocumentLink sees.
			Document document = NewDocument(campaignRoot, campaign, NewTemplate(campaignRoot)).Document;

			// Folder A lies in the same tree as the link in the campaign root, so a second link
			// there is refused; a link into the lead's separate tree is taken.
			Assert.Throws<ApplicationException>(() => DocumentFolderOps.Insert(access, new DocumentFolder { DocumentId = document.Id, FolderId = folder }));
			DocumentFolderOps.Insert(access, new DocumentFolder { DocumentId = document.Id, FolderId = leadRoot });
			Assert.Equal(2, Links(document.Id).Count);
		}

		[Fact]
		public void InsertFromAnUploadWritesANewDocumentOrOnlyLinks()
		{
			Entity author = new Entity(EntityType.User, userId);
			DocumentLong documentLong = new DocumentLong { Document = new Document { Name = "Scan.png" }, FolderShort = new FolderShort { FolderId = campaignRoot } };
			Guid id = DocumentOps.Insert(access, userId, documentLong, new FileUploadArgs { AuthorEntity = author });

			documentLong.FolderShort = new FolderShort { FolderId = leadRoot };
			// With the same Document object, a second insert into the lead root returns the same
			// id and writes no second document row.
			Assert.Equal(id, DocumentOps.Insert(access, userId, documentLong, new FileUploadArgs { AuthorEntity = author }));
			Assert.Single(EntityDao<Document>.LoadAll(access));
			// Each call adds one folder link.
			Assert.Equal(2, Links(id).Count);
			// Each call adds one author relation, so the uploading user is related twice.
			Assert.Equal(2, ItemRelationOps.LoadAll(access, ItemType.Document, id).Count(r => r.LeftId == userId && r.LeftType == EntityType.User));
		}

		[Fact]
		public void InsertAlongAFolderPathReusesExistingFolders()
		{
			NewFolder(campaign, campaignRoot, "Contracts");
			DocumentLong first = new DocumentLong { Document = new Document { Name = "A" }, FolderShort = new FolderShort { FolderId = campaignRoot } };
			// Path parts match existing folder names regardless of case: "contracts" finds
			// "Contracts", and "2026" is made under it.
			DocumentOps.Insert(access, first, new[] { "contracts", "2026" }, campaign);
			DocumentLong second = new DocumentLong { Document = new Document { Name = "B" }, FolderShort = new FolderShort { FolderId = campaignRoot } };
			// Spelled "CONTRACTS", the path still reuses Contracts and the "2026" folder that the
			// first call made.
			DocumentOps.Insert(access, second, new[] { "CONTRACTS", "2026" }, campaign);

			Assert.Equal("Contracts", FolderOps.FoldersFromParentId(access, campaignRoot).Single().Name);
			Assert.Equal(first.FolderShort.FolderId, second.FolderShort.FolderId);
			// Insert writes the end folder of the path, id and name, back into FolderShort.
			Assert.Equal("2026", second.FolderShort.Name);
			Assert.Equal(second.FolderShort.FolderId, Links(second.Document.Id).Single().FolderId);
			// Root, Contracts and 2026: the two calls together made one new folder.
			Assert.Equal(3, FolderOps.ReadAll(access, campaign).Count);
		}

		[Fact]
		public void LinkMoveAndRemoveFolderLinks()
		{
			Document document = NewDocument(campaignRoot, campaign, NewTemplate(campaignRoot)).Document;
			Guid leadFolder = NewFolder(lead, leadRoot, "A");
			for (int i = 0; i < 2; i++)
				DocumentOps.Link(access, new DocumentLong { Document = document, FolderShort = new FolderShort { FolderId = leadRoot }, ItemRelation = new List<ItemRelation> { new ItemRelation(lead.EntityType, lead.Id, ItemType.Document, Guid.Empty) } });
			// Linking twice into the same lead root adds one link, so the campaign link plus one
			// gives 2.
			Assert.Equal(2, Links(document.Id).Count);
			Assert.NotNull(Relation(lead, document.Id));

			// Move takes the link from leadRoot to leadFolder, so none remains in leadRoot.
			DocumentOps.Move(access, userId, document.Id, leadRoot, leadFolder);
			Assert.Null(DocumentOps.FindDocumentFolder(access, document.Id, leadRoot));
			// MoveDocument takes the source folder before the target and brings the link back to
			// leadRoot; Update, with the same order, takes it to leadFolder again.
			DocumentOps.MoveDocument(access, document.Id, leadFolder, leadRoot);
			DocumentFolderOps.Update(access, document.Id, leadRoot, leadFolder);
			Assert.NotNull(DocumentFolderOps.LoadByDocumentIdAndFolderId(access, document.Id, leadFolder));
			// Though the document is also linked in the lead tree, FindDocumentLink gives only the
			// link in the template's folder.
			Assert.Equal(campaignRoot, DocumentOps.FindDocumentLink(access, document.Id).Single().FolderId);

			// Deleting one link leaves the other in place.
			DocumentFolderOps.Delete(access, document.Id, leadFolder);
			Assert.Equal(campaignRoot, Links(document.Id).Single().FolderId);
		}

		[Fact]
		public void MoveSpecialPassesTheDocumentToAnotherOwner()
		{
			DocumentLong documentLong = NewDocument(campaignRoot, campaign);
			Guid id = documentLong.Document.Id;
			documentLong.FolderShort = new FolderShort { FolderId = leadRoot };
			documentLong.ItemRelation = new List<ItemRelation> { new ItemRelation(lead.EntityType, lead.Id, ItemType.Document, id) };
			// This form takes the old owner and old folder and moves the same document: its link
			// goes to the lead root and the campaign relation is removed outright, not flagged.
			DocumentOps.MoveSpecial(access, documentLong, campaign, new FolderShort { FolderId = campaignRoot });
			Assert.Equal(leadRoot, Links(id).Single().FolderId);
			Assert.Null(Relation(campaign, id));
			Assert.NotNull(Relation(lead, id));

			DocumentLong copy = DocumentOps.Read(access, userId, id, Guid.Empty);
			copy.FolderShort = new FolderShort { FolderId = campaignRoot };
			copy.ItemRelation = new List<ItemRelation> { new ItemRelation(campaign.EntityType, campaign.Id, ItemType.Document, Guid.Empty) };
			// This form takes a read copy and the lead's relation and writes a new document under
			// the campaign, with its own id, link and relation. It drops the lead's relation to
			// the original.
			Guid copyId = DocumentOps.MoveSpecial(access, userId, copy, Relation(lead, id), new VersionRequest { VersionLabel = "1.0" }).Document.Id;
			Assert.NotEqual(id, copyId);
			Assert.Equal(campaignRoot, Links(copyId).Single().FolderId);
			Assert.Null(Relation(lead, id));
			Assert.NotNull(Relation(campaign, copyId));
		}

		[Fact]
		public void ReadGivesTheTaskTheVersionsBinaryFileAndTheRelations()
		{
			Guid binaryFileId = Guid.NewGuid();
			Guid id = NewDocument(campaignRoot, campaign, binaryFileId: binaryFileId).Document.Id;
			Guid taskId = Guid.NewGuid();
			access.ExecuteCommand("INSERT INTO ApplicationTask (Id, DocumentId, State) VALUES (@Id, @DocumentId, @State)", With("Id", taskId, "DocumentId", id, "State", 1));
			// A read by id alone picks up the task row that names the document.
			Assert.Equal(taskId, DocumentOps.Read(access, id).TaskId);

			Guid workingFileId = Guid.NewGuid();
			Document checkedOut = DocumentOps.CheckOut(access, userId, workingFileId, new Document { Id = id });
			// While the document is checked out, the user holding it reads the working file's
			// binary id.
			Assert.Equal(workingFileId, DocumentOps.Read(access, userId, id, Guid.Empty).BinaryFileId);
			// Any other user reads the stable version's file.
			Assert.Equal(binaryFileId, DocumentOps.Read(access, Guid.NewGuid(), id, Guid.Empty).BinaryFileId);
			DocumentLong read = DocumentOps.Read(access, Guid.NewGuid(), id, checkedOut.VersionId);
			// Asking for the working version by id gives its file to any user.
			Assert.Equal(workingFileId, read.BinaryFileId);
			Assert.Equal(campaign.Id, read.ItemRelation.Single().LeftId);

			Assert.Equal("Lease.pdf", DocumentOps.ReadShort(access, id).Name);
			// The stable version's binary id finds the document by both lookups.
			Assert.Equal(id, DocumentOps.ReadDocumentByBinaryFileId(access, binaryFileId).Id);
			Assert.Equal(id, DocumentOps.ReadDocumentShortByBinaryFileId(access, binaryFileId).Id);
		}

		[Fact]
		public void RenameAndUpdate()
		{
			Document document = NewDocument(campaignRoot, campaign).Document;
			// Rename needs no check-out.
			DocumentOps.Rename(access, userId, document.Id, "Renamed.pdf");
			Assert.Equal("Renamed.pdf", EntityDao<Document>.Read(access, document.Id).Name);

			document.Size = 300;
			// Update by a user needs the document checked out by that same user. It is refused
			// first with no check-out and then for another user.
			Assert.Throws<ApplicationException>(() => DocumentOps.Update(access, userId, document));
			DocumentOps.CheckOut(access, userId, Guid.NewGuid(), document);
			Assert.Throws<ApplicationException>(() => DocumentOps.Update(access, Guid.NewGuid(), document));
			DocumentOps.Update(access, userId, document);
			Assert.Equal(300, EntityDao<Document>.Read(access, document.Id).Size);

			// Read back first, so every field this overload writes is the stored one except Size.
			Document read = EntityDao<Document>.Read(access, document.Id);
			read.Size = 400;
			DocumentOps.Update(access, read);
			Assert.Equal(400, EntityDao<Document>.Read(access, document.Id).Size);
		}

		[Fact]
		public void CheckOutCheckInAndUndo()
		{
			Document document = NewDocument(campaignRoot, campaign).Document;
			Document checkedOut = DocumentOps.CheckOut(access, userId, Guid.NewGuid(), document);
			// Check-out makes a new version with status Working.
			Assert.Equal(VersionStatus.Working, EntityDao<Version>.Read(access, checkedOut.VersionId).Status);
			// A document already checked out cannot be checked out again, even by the same user.
			Assert.Throws<ApplicationException>(() => DocumentOps.CheckOut(access, userId, Guid.NewGuid(), document));
			Assert.Throws<ApplicationException>(() => DocumentOps.CheckIn(access, Guid.NewGuid(), new VersionRequest { DocumentId = document.Id }));

			// With CreateNewVersion, check-in keeps the working version as a new one and returns
			// its id.
			Guid secondVersionId = DocumentOps.CheckIn(access, userId, new VersionRequest { DocumentId = document.Id, VersionLabel = "2.0", CreateNewVersion = true });
			Document checkedIn = EntityDao<Document>.Read(access, document.Id);
			Assert.Equal(checkedOut.VersionId, secondVersionId);
			// The count goes to 2, LatestVersionId points at the new version, and the check-out
			// user and date are cleared to Guid.Empty and DateTime.MinValue.
			Assert.Equal((2, secondVersionId, Guid.Empty, DateTime.MinValue), (checkedIn.VersionCount, checkedIn.LatestVersionId, checkedIn.CheckoutUserId, checkedIn.CheckoutDate));
			Assert.Equal("2.0", EntityDao<Version>.Read(access, secondVersionId).Label);

			Guid thirdVersionId = DocumentOps.CheckOut(access, userId, Guid.NewGuid(), document).VersionId;
			// Without CreateNewVersion, the working version replaces the latest one.
			DocumentOps.CheckIn(access, userId, new VersionRequest { DocumentId = document.Id });
			Assert.Equal(VersionStatus.Replaced, EntityDao<Version>.Read(access, secondVersionId).Status);
			Version third = EntityDao<Version>.Read(access, thirdVersionId);
			// The old version becomes Replaced, and the new one becomes Stable under the
			// carried-over label "2.0".
			Assert.Equal(("2.0", VersionStatus.Stable), (third.Label, third.Status));
			// VersionCount stays at 2.
			Assert.Equal(2, EntityDao<Document>.Read(access, document.Id).VersionCount);

			Guid rejectedVersionId = DocumentOps.CheckOut(access, userId, Guid.NewGuid(), document).VersionId;
			Assert.Throws<ApplicationException>(() => DocumentOps.UndoCheckOut(access, Guid.NewGuid(), document.Id));
			DocumentOps.UndoCheckOut(access, userId, document.Id);
			// Undo by the user holding the check-out marks the working version Rejected and clears
			// the document's VersionId.
			Assert.Equal(VersionStatus.Rejected, EntityDao<Version>.Read(access, rejectedVersionId).Status);
			Assert.Equal(Guid.Empty, EntityDao<Document>.Read(access, document.Id).VersionId);
			// With nothing checked out, a second undo is refused.
			Assert.Throws<ApplicationException>(() => DocumentOps.UndoCheckOut(access, userId, document.Id));
		}

		[Fact]
		public void DeleteFlagsTheRelationsAndRemovesTheFolderLinkWithItsViewEntries()
		{
			Guid first = NewDocument(campaignRoot, campaign).Document.Id;
			DocumentOps.Delete(access, first);
			// Deleting a whole document flags the owner relation IsRemoved rather than deleting
			// it, in both overloads.
			Assert.True(Relation(campaign, first).IsRemoved);
			Guid second = NewDocument(campaignRoot, campaign).Document.Id;
			DocumentOps.Delete(access, userId, second);
			Assert.True(Relation(campaign, second).IsRemoved);

			Guid id = NewDocument(campaignRoot, campaign, NewTemplate(campaignRoot)).Document.Id;
			// The document is now linked in both trees and also has a view row and a check-out
			// row.
			DocumentFolderOps.Insert(access, new DocumentFolder { DocumentId = id, FolderId = leadRoot });
			access.ExecuteCommand("INSERT INTO DocumentView (Id, DocumentId) VALUES (@Id, @DocumentId)", With("Id", Guid.NewGuid(), "DocumentId", id));
			CheckOutRelation(id, userId);

			// Deleting from one folder removes only that link, together with the document's
			// DocumentView and DocumentRelation rows.
			DocumentOps.Delete(access, userId, id, leadRoot);
			Assert.Equal(campaignRoot, Links(id).Single().FolderId);
			Assert.Equal(0, Count("SELECT COUNT(*) FROM DocumentView WHERE DocumentId = @DocumentId", "DocumentId", id));
			Assert.Equal(0, Count("SELECT COUNT(*) FROM DocumentRelation WHERE DocumentId = @DocumentId", "DocumentId", id));
			// While a link remains, the owner relation stays live.
			Assert.False(Relation(campaign, id).IsRemoved);

			DocumentOps.Delete(access, userId, id, campaignRoot);
			// Removing the last link also flags the owner relation.
			Assert.Empty(Links(id));
			Assert.True(Relation(campaign, id).IsRemoved);
		}

		[Fact]
		public void LoadAllCheckedOutGivesEachOfTheUsersDocumentsWithItsRelations()
		{
			Guid first = NewDocument(campaignRoot, campaign).Document.Id;
			Guid second = NewDocument(campaignRoot, campaign).Document.Id;
			NewDocument(campaignRoot, campaign);
			Guid otherUser = Guid.NewGuid();
			CheckOutRelation(first, userId);
			CheckOutRelation(second, userId);
			CheckOutRelation(second, otherUser);

			// Only documents with a DocumentRelation row for the user come back, so the third
			// document is left out.
			IDictionary<Guid, IList<ItemRelation>> documents = DocumentOps.LoadAllCheckedOut(access, userId).ToDictionary(d => d.Document.Id, d => d.ItemRelation);
			Assert.Equal(new[] { first, second }.OrderBy(g => g), documents.Keys.OrderBy(g => g));
			ItemRelation relation = documents[first].Single();
			// The relation built from the check-out row has the user on the left and the document
			// on the right.
			Assert.Equal((EntityType.User, userId, first), (relation.LeftType, relation.LeftId, relation.RightId));
			// A document checked out by several users carries a relation for each of them.
			Assert.Equal(new[] { userId, otherUser }.OrderBy(g => g), documents[second].Select(r => r.LeftId).OrderBy(g => g));
			Assert.Empty(DocumentOps.LoadAllCheckedOut(access, Guid.NewGuid()));
		}
	}
}
