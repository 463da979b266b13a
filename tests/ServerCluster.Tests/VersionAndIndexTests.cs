/*
 * Checks the order in which a document's versions come back and which documents count as needing
 * indexing. The tests run on a campaign whose root folder each test makes itself.
 */
using System;
using System.Linq;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace ServerCluster.Tests
{
	public class VersionAndIndexTests : DatabaseTest
	{
		private readonly Entity campaign = new Entity(EntityType.Campaign, Guid.NewGuid());

		[Fact]
		public void VersionsComeBackOldestFirst()
		{
			Document document = NewDocument(NewRoot(campaign), campaign).Document;
			Guid firstVersionId = document.LatestVersionId;
			Guid secondVersionId = DocumentOps.CheckOut(access, userId, Guid.NewGuid(), document).VersionId;
			// The check-out makes the second version, and check-in with CreateNewVersion keeps it
			// beside the first.
			DocumentOps.CheckIn(access, userId, new VersionRequest { DocumentId = document.Id, CreateNewVersion = true });

			// The versions come back in creation order.
			Assert.Equal(new[] { firstVersionId, secondVersionId }, DocumentVersionOps.VersionsFromDocumentId(access, document.Id).Select(v => v.Id));
			Assert.Equal(firstVersionId, DocumentOps.GetFirstVersionId(access, document.Id));
			Assert.Equal(secondVersionId, VersionOps.Read(access, secondVersionId).Version.Id);
		}

		[Fact]
		public void DocumentsThatRequireIndexing()
		{
			Guid root = NewRoot(campaign);
			Guid templateId = NewTemplate(root);
			Guid unindexed = NewDocument(root, campaign, templateId).Document.Id;
			Guid current = NewDocument(root, campaign, templateId).Document.Id;
			Guid stale = NewDocument(root, campaign, templateId).Document.Id;
			// This fourth document has no template and is not expected among the results.
			NewDocument(root, campaign);
			foreach ((Guid documentId, int days) in new[] { (current, -1), (stale, 1) })
			{
				Guid indexId = Guid.NewGuid();
				// The current document's index definition is dated a day back and the stale one's
				// a day ahead of now.
				access.ExecuteCommand("INSERT INTO IndexDefinition (Id, DocTemplateId, UsePropertyFormula, ModifiedTime) VALUES (@Id, @DocTemplateId, @UsePropertyFormula, @ModifiedTime)", With("Id", indexId, "DocTemplateId", templateId, "UsePropertyFormula", false, "ModifiedTime", DateTime.UtcNow.AddDays(days)));
				access.ExecuteCommand("INSERT INTO DocumentIndexItem (Id, DocumentId, IndexId) VALUES (@Id, @DocumentId, @IndexId)", With("Id", Guid.NewGuid(), "DocumentId", documentId, "IndexId", indexId));
			}

			// The stale document and the one with no index entry are reported, but the current one
			// is not.
			Assert.Equal(new[] { unindexed, stale }.OrderBy(id => id), DocumentOps.GetAllRequireIndexDocumentIdsQuery(access).OrderBy(id => id));
		}
	}
}
